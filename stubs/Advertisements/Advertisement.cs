// Stand-in for Unity Ads (UnityEngine.Advertisements): ready once initialized; a video shown answers Finished through resultCallback on the next frame.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static bool isSupported { get { return true; } }

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
			Engine.Out.WriteLine("[ads] Unity Ads initialized: " + gameId + (testMode ? " (test)" : ""));
		}

		public static bool isReady(string zoneId = null) { return initialized; }

		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			if (!initialized)
			{
				Engine.Out.WriteLine("[ads] video " + zoneId + " not ready");
				return;
			}
			Engine.Out.WriteLine("[ads] video shown: " + zoneId);
			if (options != null && options.resultCallback != null)
				new GameObject("UnityAdsVideo").AddComponent<VideoEnd>().Set(options.resultCallback);
		}
	}

	/// <summary>Answers the video's end one frame after Show, then removes itself.</summary>
	internal class VideoEnd : MonoBehaviour
	{
		Action<ShowResult> callback;
		bool armed;

		internal void Set(Action<ShowResult> c) { callback = c; }

		void Update()
		{
			if (!armed)
				return;
			Action<ShowResult> c = callback;
			callback = null;
			armed = false;
			Destroy(gameObject);
			c(ShowResult.Finished);
		}

		void LateUpdate() { armed = callback != null; }
	}
}
