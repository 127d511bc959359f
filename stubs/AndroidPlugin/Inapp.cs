// Stand-in for the Android plugin's billing (Inapp): here no purchase is ever paid, so every purchase answers Inapp_onItemPurchaseNOK; only a test's own call to PayNextPurchaseForTest makes the next one answer Inapp_onItemPurchaseOK.
using System.Collections.Generic;

namespace AndroidPlugin
{
	public static class Inapp
	{
		static Dictionary<string, string> fakeItems = new Dictionary<string, string>();
		static bool payNext;

		public static void addFakeItem(string itemId, string price)
		{
			fakeItems[itemId] = price;
			Core.Print("billing: fake item " + itemId + " at " + price);
		}

		public static void requestPurchase(string itemId)
		{
			bool paid = payNext;
			payNext = false;
			Core.Print("billing: purchase " + itemId + (fakeItems.ContainsKey(itemId) ? " (" + fakeItems[itemId] + ")" : "") + (paid ? " paid" : " not paid"));
			if (paid)
				Core.Later(h => h.Inapp_onItemPurchaseOK(itemId));
			else
				Core.Later(h => h.Inapp_onItemPurchaseNOK(itemId));
		}

		public static void requestRestoreTransactions()
		{
			Core.Print("billing: restore, nothing to restore");
		}

		/// <summary>For tests only: the next purchase is paid.</summary>
		public static void PayNextPurchaseForTest() { payNext = true; }

		internal static void Reset()
		{
			fakeItems.Clear();
			payNext = false;
		}
	}
}
