// Stand-in for the ad service (UnityEngine.Advertisements): no ad is ever ready, so the game takes
// its "no ad" path. Only a test's own call (MakeReady) makes one ready and sets what Show answers.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool ready;
		static ShowResult result;

		/// <summary>For tests only: the next ad is ready and ends with the given result.</summary>
		public static void MakeReady(ShowResult showResult) { ready = true; result = showResult; }

		public static bool IsReady() => ready;
		public static bool IsReady(string placementId) => ready;
		public static void Show(string placementId, ShowOptions options)
		{
			if (!ready) { options?.resultCallback?.Invoke(ShowResult.Failed); return; }
			ready = false;
			options?.resultCallback?.Invoke(result);
		}
	}
}
