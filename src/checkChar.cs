/*
 * Check removes one trailing apostrophe from the name field, and Awake publishes the most recently
 * awakened instance through the static field.
 */
using UnityEngine;
using UnityEngine.UI;

public class checkChar : MonoBehaviour {
	
	public static checkChar instance;
	
	public InputField namaField;

	void Awake(){
		instance = this;
	}

	void Start ()
	{
	}

	public void Check(){
		string text = namaField.text;
		if (string.IsNullOrEmpty (text)) {
			return;
		}
		string lastChar = text.Substring(text.Length - 1, 1);
		print (lastChar);
		if (lastChar == "'") {
			text = text.Substring (0, text.Length - 1);
			namaField.text = text;
		}
	}





}
