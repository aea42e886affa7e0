// Stand-in for Unity's Android bridge and the game's Android activity: every Call is printed as
// `android: method args`. Billing answers as the store does for an unpaid user; only a test's own
// call (AnswerPaid, SetPrices) makes it answer otherwise.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		public AndroidJavaClass(string className) { }
		public T GetStatic<T>(string fieldName) where T : class
		{
			return fieldName == "currentActivity" ? AndroidJavaObject.activity as T : null;
		}
	}

	public class AndroidJavaObject
	{
		internal static readonly AndroidJavaObject activity = new AndroidJavaObject();
		static bool s_paid;
		static string s_prices;

		/// <summary>Every call the activity received, as printed.</summary>
		public static readonly List<string> calls = new List<string>();

		/// <summary>For a test: the next purchases answer paid.</summary>
		public static void AnswerPaid() { s_paid = true; }
		/// <summary>For a test: the store's price list, as GetBillingInfo answers it.</summary>
		public static void SetPrices(string prices) { s_prices = prices; }
		internal static void Reset() { s_paid = false; s_prices = null; calls.Clear(); }

		public void Call(string methodName, params object[] args)
		{
			string line = methodName + (args.Length > 0 ? " " + string.Join(" ", args) : "");
			calls.Add(line);
			Engine.Output("android: " + line);
			// The activity answers purchases through UnitySendMessage(object, method, value).
			// The game's receiving object is fixed on the native side: here, whichever has the method.
			if (methodName == "DoBilling")
				Engine.Broadcast("GetResult", s_paid ? "0" : "1");
			else if (methodName == "GetBillingInfo" && s_prices != null)
				Engine.Broadcast("GetBillingPriceInfo", s_prices);
		}
	}
}
