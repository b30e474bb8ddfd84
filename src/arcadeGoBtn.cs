/*
 * Lets a player into arcade mode. The change handlers copy each input field's text into a field,
 * and onGoClick then checks the email and the access code; on a match it grants 10 lives and
 * stores the email.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class arcadeGoBtn : MonoBehaviour {

	string arcadeEmail;
	string arcadeCode;

	public InputField emailField;
	public InputField codeField;

	public Text notifText;

	public void onEmailChange()
	{
		string s = emailField.text;
		arcadeEmail = s;
	}

	public void onCodeChange()
	{
		string s = codeField.text;
		arcadeCode = s;
	}

	public void onGoClick()
	{
		print ("email " + arcadeEmail);
		print ("code " + arcadeCode);

		// Lowercasing makes the code check case-insensitive; a code that was never typed stays
		// null and gets the mismatch message.
		if (arcadeCode != null) {
			arcadeCode = arcadeCode.ToLower ();
		}

		if (arcadeEmail == string.Empty || arcadeEmail == null) {
			notifText.text = "emailnya diisi dulu yah";
		} else if (arcadeCode == string.Empty) {
			notifText.text = "codenya diisi dulu, cuma10000";
		} else if (arcadeCode != "cuma10000") {
			notifText.text = "codenya cuma10000";
		} else if (arcadeCode == "cuma10000" && arcadeEmail != string.Empty) {
			Debug.Log ("verified");

			arcadeEmailManager.arcadeNyawa = 10;
			arcadeEmailManager.arcadeEmail = arcadeEmail;

			emailManager.mEmail = "arcade.guest@mail.example";

		} else {
			notifText.text = "codenya cuma10000";
		}


	}

}
