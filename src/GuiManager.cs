/*
 * Draws one editable immediate-mode text field on each GUI pass, at half the screen width measured
 * once at startup.
 */
using UnityEngine;

public class GuiManager : MonoBehaviour {
	public GUIStyle myStyle;

	//GUI
	float w;
	float h1;
	float h2;
	float h3;
	float h4;
	float h5;

	public string stringToEdit = "Hello World";


	void  Start (){
		w = Screen.width/2;
	}

	void OnGUI () {
		stringToEdit = GUI.TextField (new Rect (w, 100, 200, 20), stringToEdit, 25);
	}
}
