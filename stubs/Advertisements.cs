// Plain stand-in for the rewarded ad service: no ad is shown; a ready ad finishes at once.
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isSupported = true;
		public static bool allowPrecache;
		internal static bool ready;

		public static void Initialize(string appId, bool testMode) { ready = true; }

		public static bool isReady(string zoneId) { return ready; }

		public static void Show(string zoneId, ShowOptions options) { options.resultCallback(ShowResult.Finished); }
	}

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public enum ShowResult { Failed, Skipped, Finished }
}
