/*
 * Puts back the last non-empty text on submit when the field was emptied within 0.05 seconds of
 * the latest change event.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputBugFixer : MonoBehaviour {
	public InputField inputField;
	string backUpString;
	float lastBackupStringTime;

	public void OnChangeValue()
	{
		if(!string.IsNullOrEmpty( inputField.text))
		{
			backUpString= inputField.text;
		}
		lastBackupStringTime = Time.realtimeSinceStartup;
	}
	public void OnSubmitMessage()
	{
		if(string.IsNullOrEmpty( inputField.text))
		{
			// The window links the restore to an edit just before submit; an older empty value
			// stays empty and the method returns without logging.
			if(Time.realtimeSinceStartup - lastBackupStringTime < 0.05f)
			{
				Debug.Log("Value Restored : " + backUpString);
				inputField.text = backUpString;
			}
		}
		if(string.IsNullOrEmpty( inputField.text))
		{
			return;
		}
		Debug.Log(inputField.text);
	}
}
