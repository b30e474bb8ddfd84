/*
 * On start, posts a fixed email, a device id and status zero to a partner-update endpoint, then
 * prints the response text and error.
 */
using UnityEngine;
using System.Collections;
using System;

public class tes : MonoBehaviour {

	DateTime currentDate ;
	DateTime oldDate;
	// Use this for initialization
	void Start () {
		StartCoroutine ("UpdatePartner");
	}
	
	IEnumerator UpdatePartner() {
		string email = "partner.user@mail.example";
		string deviceId = "111";
		int status = 0;

		string myUrl = "https://www.ralratra.example/webserv/api/update_partner.php";
		WWWForm myForm = new WWWForm();

		myForm.AddField ("email", email);
		myForm.AddField ("device", deviceId);
		myForm.AddField ("status", status);
		
		WWW myWWW = new WWW(myUrl, myForm);//proses downloadnya
		// The coroutine resumes only after the request has finished, so both prints see the final
		// result.
		yield return myWWW;//tunggu sampai proses download selesai
		print (myWWW.text);
		print (myWWW.error);
	}
}
