// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): no ad is fetched or shown.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
		public bool pause;
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }
		public static bool allowPrecache { get; set; }
		/// <summary>What the next video answers; a test may set Skipped or Failed.</summary>
		public static ShowResult next_result = ShowResult.Finished;

		public static void Initialize(string appId, bool testMode) { isInitialized = true; }
		public static bool isReady(string zoneId) { return isInitialized; }
		public static void Show(string zoneId, ShowOptions options)
		{
			Console.WriteLine("ad: video " + zoneId);
			ShowResult result = next_result;
			next_result = ShowResult.Finished;
			options.resultCallback(result);
		}

		public static class Banner
		{
			/// <summary>The placement shown; one banner shows at a time, a new one takes its place.</summary>
			public static string shown_placement { get; private set; }
			public static void Show(string placementId) { shown_placement = placementId; Console.WriteLine("ad: banner " + placementId + " shown"); }
		}
	}
}
