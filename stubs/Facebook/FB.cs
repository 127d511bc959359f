// Stands in for the Facebook SDK for Unity: FB, FBResult, HttpMethod, FacebookDelegate. There is no network:
// the local Graph (IFacebook.Graph, see its settings) answers every call, one simulated second later, through
// a coroutine on the SDK's own object, as an answer from the servers would come. The start settles once none is pending.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IFacebook;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }

	public delegate void FacebookDelegate(FBResult result);

	public class FBResult
	{
		public string Text { get; private set; }
		public string Error { get; private set; }
		public FBResult(string text, string error = null) { Text = text; Error = error; }
	}

	public class FB
	{
		public static bool IsLoggedIn { get { return UserId != null; } }
		public static string UserId { get { return runner == null ? null : runner.userId; } }
		public static string AppId { get { return Graph.AppId; } }
		static FBRunner runner;
		static int pending;
		static FB() { Engine.busy.Add(() => pending > 0 && runner != null); }

		public static void Login(string scope, FacebookDelegate callback = null)
		{
			Answer(() => {
				string text, id = Graph.Login(scope, out text);
				if (id != null) runner.userId = id;
				return new FBResult(text);
			}, callback);
		}

		public static void Logout() { if (runner != null) runner.userId = null; }

		public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
		{
			Answer(() => IsLoggedIn ? Graph.API(UserId, query, method, formData) : new FBResult(null, "An active access token must be used"), callback);
		}

		/// <summary>A form's files are uploaded first: the Graph keeps each as the URL of a file beside it.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
		{
			Dictionary<string, string> form = new Dictionary<string, string>(formData.fields);
			foreach (KeyValuePair<string, byte[]> f in formData.files) form[f.Key] = Graph.Upload(f.Value);
			API(query, method, callback, form);
		}

		public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
		{
			Answer(() => IsLoggedIn ? new FBResult(Graph.AppRequest(UserId, message, to, excludeIds, maxRecipients, data, title)) : new FBResult(null, "Not logged in"), callback);
		}

		/// <summary>The feed dialog posts the story to the feed of toId, or of the player.</summary>
		public static void Feed(string toId = "", string link = "", string name = "", string caption = "", string description = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", FacebookDelegate callback = null)
		{
			Dictionary<string, string> story = new Dictionary<string, string> { { "link", link }, { "name", name }, { "caption", caption }, { "description", description }, { "picture", picture }, { "source", mediaSource }, { "action_name", actionName }, { "action_link", actionLink }, { "ref", reference } };
			API((string.IsNullOrEmpty(toId) ? "me" : toId) + "/feed", HttpMethod.POST, callback, story);
		}

		public static void GetDeepLink(FacebookDelegate callback)
		{
			Answer(() => new FBResult(Graph.DeepLink(UserId)), callback);
		}

		static void Answer(Func<FBResult> call, FacebookDelegate callback)
		{
			if (runner == null)
			{
				GameObject go = new GameObject("UnityFacebookSDKPlugin");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<FBRunner>();
				pending = 0;
			}
			pending++;
			runner.StartCoroutine(Later(call, callback));
		}

		static IEnumerator Later(Func<FBResult> call, FacebookDelegate callback)
		{
			yield return new WaitForSeconds(1f);
			FBResult result = call();
			pending--;
			if (callback != null)
				callback(result);
		}
	}

	/// <summary>The SDK's own object: it keeps the session, and answers arrive on it.</summary>
	public class FBRunner : MonoBehaviour
	{
		public string userId;
	}
}
