// Stand-in for the FlyMob ad network: no ad is ready unless a test makes one so; a shown ad closes at once.
using System;

public static class FlyMob
{
	/// <summary>Whether an ad is ready; a test sets it.</summary>
	public static bool ready;
	/// <summary>How many ads were shown.</summary>
	public static int shown;
	public static event Action onAdClosed;
	public static bool isAdReady() => ready;
	public static void showAd()
	{
		if (!ready) return;
		shown++;
		onAdClosed?.Invoke();
	}
}
