// Stand-in for the Android plugin's ads (Adskit): banner views shown and hidden with a height, interstitials that load and close.
using System.Collections.Generic;
using UnityEngine;

namespace AndroidPlugin
{
	public static class Adskit
	{
		public enum AdProvider { AdMob, Apps4Android }

		class Banner { public string id; public bool tablet, shown; }

		static List<Banner> banners = new List<Banner>();
		static List<string> interstitials = new List<string>();
		static HashSet<int> loaded = new HashSet<int>();

		public static void addAdView(string id, AdProvider provider, bool tablet, object position)
		{
			banners.Add(new Banner { id = id, tablet = tablet });
			Core.Print("ads: banner " + (banners.Count - 1) + " added: " + id + " " + provider + (tablet ? " tablet " : " ") + position);
		}

		public static void setKeywords(int index, string keywords) { Core.Print("ads: banner " + index + " keywords " + keywords); }

		public static void showAds(int index) { setShown(index, true); }

		/// <summary>An index that names no banner hides them all.</summary>
		public static void hideAds(int index) { setShown(index, false); }

		static void setShown(int index, bool shown)
		{
			for (int i = 0; i < banners.Count; i++)
				if (i == index || (!shown && (index < 0 || index >= banners.Count)))
				{
					banners[i].shown = shown;
					Core.Print("ads: banner " + i + (shown ? " shown, height " + getAdHeight(i) : " hidden"));
				}
		}

		/// <summary>Height in pixels of a shown banner (50 dp, 90 dp on tablets), 0 when hidden or absent.</summary>
		public static int getAdHeight(int index)
		{
			if (index < 0 || index >= banners.Count || !banners[index].shown)
				return 0;
			return Mathf.CeilToInt((banners[index].tablet ? 90f : 50f) * (Screen.dpi > 0 ? Screen.dpi : 160f) / 160f);
		}

		public static void addInterstitialAd(string id)
		{
			interstitials.Add(id);
			Core.Print("ads: interstitial " + (interstitials.Count - 1) + " added: " + id);
		}

		public static void preloadInterstitialAd(int index)
		{
			Core.Print("ads: interstitial " + index + " loading");
			Core.Later(h => { loaded.Add(index); h.Adskit_onInterstitialAdLoaded(index); });
		}

		public static void showInterstitialAd(int index)
		{
			if (!loaded.Remove(index))
			{
				Core.Print("ads: interstitial " + index + " not loaded");
				return;
			}
			Core.Print("ads: interstitial " + index + " shown");
			Core.Later(h => h.Adskit_onInterstitialAdClosed(index));
		}

		internal static void Reset()
		{
			banners.Clear();
			interstitials.Clear();
			loaded.Clear();
		}
	}
}
