// Stand-in for the OneSignal push service: notifications are recorded and answered with success.
using System.Collections.Generic;

public class OneSignal
{
	public delegate void OnPostNotificationSuccess(Dictionary<string, object> response);
	public delegate void OnPostNotificationFailure(Dictionary<string, object> response);
	/// <summary>Every notification the scripts posted.</summary>
	public static readonly List<Dictionary<string, object>> posted = new List<Dictionary<string, object>>();
	public static void PostNotification(Dictionary<string, object> data, OnPostNotificationSuccess onSuccess, OnPostNotificationFailure onFailure)
	{
		posted.Add(data);
		onSuccess?.Invoke(new Dictionary<string, object> { { "id", posted.Count.ToString() } });
	}
}
