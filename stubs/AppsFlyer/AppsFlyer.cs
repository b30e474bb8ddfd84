// Stand-in for the AppsFlyer analytics service: events are recorded, nothing is sent.
using System.Collections.Generic;

public class AppsFlyer
{
	/// <summary>The event names tracked, in order.</summary>
	public static readonly List<string> events = new List<string>();
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) => events.Add(eventName);
}
