// Stand-in for Unity Ads: no ad is ready unless a test makes one so; a shown ad finishes at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		/// <summary>Whether the placements are ready; a test sets it.</summary>
		public static bool ready;
		/// <summary>How many ads were shown.</summary>
		public static int shown;
		public static bool IsReady(string placementId) => ready;
		public static void Show(string placementId, ShowOptions options)
		{
			if (ready) shown++;
			options?.resultCallback?.Invoke(ready ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}
