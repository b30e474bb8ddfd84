// Stand-in for Google Analytics V4: hits are recorded, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	/// <summary>The hits logged, in order, and whether they were dispatched.</summary>
	public readonly List<string> hits = new List<string>();
	public bool dispatched;
	public void StartSession() => hits.Add("session start");
	public void LogScreen(string title) => hits.Add("screen " + title);
	public void DispatchHits() => dispatched = true;
}
