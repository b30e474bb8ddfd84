/*
 * Sends a POST whose form keys and header names are mHashManager.Md5Sum hashes of fixed labels. A
 * token header hashes the hashed secret, the current Unix time and a fixed label, and the reply is
 * logged.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class tesTime : MonoBehaviour {

	DateTime mDate;
	// Use this for initialization
	IEnumerator Start () {

		string myUrl = "https://ralratra.example/dalvaren/click.php?";

		string mxcode = mHashManager.Md5Sum ("x-code");
		string mxads = mHashManager.Md5Sum ("x-ads");
		string mxsecret = mHashManager.Md5Sum ("x-secret");
		string msecret = mHashManager.Md5Sum ("YOUR_API_SECRET");
		// Whole seconds since the Unix epoch, truncated by the int cast, so 90.7 seconds becomes
		// 90.
		int unixTimestamp = (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
		string timeStr = unixTimestamp.ToString ();
		string mxtime = mHashManager.Md5Sum ("x-time");
		string mxtoken = mHashManager.Md5Sum ("x-token");
		string mtoken = mHashManager.Md5Sum (msecret+timeStr+"vungle");
		Debug.Log (unixTimestamp);

		WWWForm myWWWForm = new WWWForm ();
		myWWWForm.AddField (mxcode, "YOUR_PARTNER_CODE");
		myWWWForm.AddField (mxads, "vungle");
		myWWWForm.AddField (mxsecret, msecret);
		

		Dictionary<string, string> mHeader = new Dictionary<string, string>();
		mHeader.Add (mxtime, timeStr);
		mHeader.Add (mxtoken, mtoken);

		// Passing the form's raw data with the dictionary sends the form body with the two custom
		// headers.
		WWW myWWW = new WWW(myUrl, myWWWForm.data, mHeader);

		yield return myWWW;
		Debug.Log (myWWW.text.ToString ());

	}
}
