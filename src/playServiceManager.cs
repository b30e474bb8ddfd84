/*
 * Keeps one persistent component that signs the player in to Google Play Games and tracks
 * achievements. Start subscribes to the plugin's connection and achievement events. It then either
 * treats an existing connection as connected or connects, if the stored "login_google" flag allows
 * it. A connection loads the achievement list, which saves each achievement's id under its name in
 * PlayerPrefs, and checkAchievementState reads that mapping back. The flag is cleared when the
 * player cancels sign-in or disconnects, and set again on a successful connection.
 */
using UnityEngine;

public class playServiceManager : MonoBehaviour
{

	/// <summary>
	/// Assigned in Awake, so a later instance's Awake overwrites it.
	/// </summary>
	public static playServiceManager instance;
	// Use this for initialization
	void Awake ()
	{
		instance = this;
		DontDestroyOnLoad (gameObject);
	}
	
	void Start ()
	{
		GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisConnected;
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;

		// The connected event has already passed if the plugin is connected, so the handler is
		// called directly.
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			OnPlayerConnected ();
		} else {
			// Defaults to 1, so the first launch tries to sign in automatically.
			if (PlayerPrefs.GetInt ("login_google", 1) == 1) {
				Connect ();
			}
		}
	}

	void OnDestroy ()
	{

		if (!SA_Singleton<GooglePlayConnection>.IsDestroyed) {
			GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
			GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		}

		if (!SA_Singleton<GooglePlayManager>.IsDestroyed) {
			GooglePlayManager.ActionAchievementUpdated -= OnAchievementUpdated;
		}
	}
	public void Connect ()
	{
		Debug.Log ("GooglePlayManager State  -> " + GooglePlayConnection.State.ToString ());
		if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED) {
			SA_StatusBar.text = "Connecting to Play Service...";
			GooglePlayConnection.Instance.Connect ();
		}
	}
	
	//---------------------------------------
	// DISCONNECT
	//---------------------------------------
	public void Disconnect ()
	{
		Debug.Log ("GooglePlayManager State  -> " + GooglePlayConnection.State.ToString ());
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			SA_StatusBar.text = "Disonnecting to Play Service...";
			GooglePlayConnection.Instance.Disconnect ();
		}
	}
	
	
	
	//---------------------------------------
	// Achievements
	//---------------------------------------	
	public void showAchievementsUI ()
	{
		SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI ();
		SA_StatusBar.text = "Showing Achievements UI";
	}


	public void loadAchievements(){
		// The handler removes itself after one result, so repeated calls do not stack
		// subscriptions.
		GooglePlayManager.ActionAchievementsLoaded += OnAchievementsLoaded;
		SA_Singleton<GooglePlayManager>.Instance.LoadAchievements ();
		SA_StatusBar.text = "Loading Achievements Data...";
	}
	
	public void reportAchievement (string achievement)
	{
		SA_Singleton<GooglePlayManager>.Instance.UnlockAchievement (achievement);
		SA_StatusBar.text = "Reporting achievement_prime...";
	}

	void OnAchievementsLoaded (GooglePlayResult result)
	{
		GooglePlayManager.ActionAchievementsLoaded -= OnAchievementsLoaded;
		
		if (result.IsSucceeded) {
			foreach (GPAchievement a in GooglePlayManager.Instance.Achievements) {
				// Name-to-id mapping read by checkAchievementState, e.g. key "First Win" holds
				// that achievement's id.
				PlayerPrefs.SetString (a.Name, a.Id);
				PlayerPrefs.Save ();
			}
		} else {

		}
	}

	public bool checkAchievementState (string name)
	{
		// Depends on OnAchievementsLoaded having stored the id for this name.
		GPAchievement a = SA_Singleton<GooglePlayManager>.Instance.GetAchievement (PlayerPrefs.GetString (name));
		// look achievement by id
		// if achievement is unlocked then state is GPAchievementState.STATE_UNLOCKED
		if (a.State == GPAchievementState.STATE_UNLOCKED) {
			return true;
		} else
			return false;
	}
	
	
	
	void OnAchievementUpdated (GP_AchievementResult result)
	{
	}

	
	void OnPlayerConnected ()
	{
		SA_StatusBar.text = "Player Connected";
		loadAchievements ();
	}
	
	
	void ActionConnectionResultReceived (GooglePlayConnectionResult result)
	{
		if (result.IsSuccess) {
			Debug.Log ("Connected!");
			PlayerPrefs.SetInt ("login_google", 1);
			OnPlayerConnected ();
		} else {
			Debug.Log ("Connection failed with code: " + result.code.ToString ());
			// The result code is matched by its text name.
			if (result.code.ToString () == "CANCELED") {
				PlayerPrefs.SetInt ("login_google", 0);
			}
		}
		SA_StatusBar.text = "ConnectionResult:  " + result.code.ToString ();
	}
	
	
	void OnPlayerDisConnected ()
	{
		// Stops the automatic connect in the next Start.
		PlayerPrefs.SetInt ("login_google", 0);

	}

}
