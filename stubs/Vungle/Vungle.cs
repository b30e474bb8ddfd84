// Stand-in for the Vungle video ad service: no ad is available unless a test makes one so, and the
// playable event follows that; a played ad starts and finishes at once, raising the events the scripts listen to.
using System;

public class AdFinishedEventArgs
{
	public bool IsCompletedView { get; set; }
}

public class Vungle
{
	static bool ready;
	/// <summary>Whether an ad is ready; a test sets it, and the SDK tells its listeners when it changes.</summary>
	public static bool available
	{
		get => ready;
		set
		{
			if (ready != value) adPlayableEvent?.Invoke(value);
			ready = value;
		}
	}
	/// <summary>How many ads were played.</summary>
	public static int played;
	public static event Action onAdStartedEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
	public static event Action<bool> adPlayableEvent;
	public static event Action<string> onLogEvent;
	public static void init(string androidAppId, string iosAppId, string windowsAppId = "") => UnityEngine.Loop.Later(() => adPlayableEvent?.Invoke(available));
	public static bool isAdvertAvailable() => available;
	public static void playAd(bool incentivized = false, string user = "", int orientation = 6)
	{
		if (!available) return;
		played++;
		onAdStartedEvent?.Invoke();
		onLogEvent?.Invoke("played");
		onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = true });
	}
	public static void Reset()
	{
		ready = false;
		played = 0;
		onAdStartedEvent = null;
		onAdFinishedEvent = null;
		adPlayableEvent = null;
		onLogEvent = null;
	}
}
