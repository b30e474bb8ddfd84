// Stand-in for the OneSignal push service: the device gets one push id once the service has started,
// and notifications are recorded and answered with success.
using System;
using System.Collections.Generic;
using UnityEngine;

public class OneSignal
{
	public delegate void OnPostNotificationSuccess(Dictionary<string, object> response);
	public delegate void OnPostNotificationFailure(Dictionary<string, object> response);
	public delegate void IdsAvailableCallback(string playerID, string pushToken);
	/// <summary>This device's push id.</summary>
	public static readonly string playerId = Guid.NewGuid().ToString();
	/// <summary>Every notification the scripts posted.</summary>
	public static readonly List<Dictionary<string, object>> posted = new List<Dictionary<string, object>>();
	static bool started;

	public class UnityBuilder
	{
		public void EndInit() => started = true;
	}
	public static UnityBuilder StartInit(string appID, string googleProjectNumber = null) => new UnityBuilder();
	/// <summary>Hands the push id over on a later frame, once the service has started.</summary>
	public static void IdsAvailable(IdsAvailableCallback callback) => Loop.Later(() =>
	{
		if (started) callback(playerId, "token-" + playerId);
	});
	public static void PostNotification(Dictionary<string, object> data, OnPostNotificationSuccess onSuccess, OnPostNotificationFailure onFailure)
	{
		posted.Add(data);
		onSuccess?.Invoke(new Dictionary<string, object> { { "id", posted.Count.ToString() } });
	}
}
