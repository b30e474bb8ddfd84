/*
 * On start, sends fixed ticket, life and achievement values for one email to an update endpoint,
 * together with a secure field hashed by mHashManager.Md5Sum from the email followed directly by
 * the achievement, then prints the reply.
 */
using UnityEngine;
using System.Collections;

public class tesSecure : MonoBehaviour {

	string email="test.player@mail.example";
	string tiket="500";
	string nyawa="1";
	string achievement="lompat_sakti_30x";
	// Use this for initialization
	void Start () {
		StartCoroutine(TambahTiket());
	}
	
	IEnumerator TambahTiket() {
		print ("update");
		string myUrl = "https://ralratra.example/webserv/api/update_tiket_achievement.php";
		string secure= mHashManager.Md5Sum(email+achievement);
		WWWForm myForm = new WWWForm();
		myForm.AddField("email", email);
		myForm.AddField("tiket", tiket);
		myForm.AddField("nyawa", nyawa);
		myForm.AddField("achievement", achievement);
		myForm.AddField("secure", secure);
		

		WWW myWWW = new WWW(myUrl,myForm);//proses downloadnya
		yield return myWWW;//tunggu sampai proses download selesai
		print (myWWW.text);
	}

}
