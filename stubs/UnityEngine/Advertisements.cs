// Stand-in for Unity Ads: no ad is ready unless a test makes one so.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		/// <summary>Whether the placements are ready; a test sets it.</summary>
		public static bool ready;
		public static bool IsReady(string placementId) => ready;
	}
}
