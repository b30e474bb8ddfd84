/*
 * Gives the tab buttons a radio-style look: pressedBtn sets every allBtn entry to the normal
 * sprite, then sets only the passed button to the pressed sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class tabPanelBtnPressed : MonoBehaviour {

	public Sprite normalBtnSpr;
	public Sprite pressedBtnSpr;
	public Button[] allBtn;

	public void disableAll ()
	{
		for (int i = 0; i < allBtn.Length; i++) {
			allBtn [i].image.sprite = normalBtnSpr;
		}
	}

	public void pressedBtn(Button meBtn)
	{
		disableAll ();
		meBtn.image.sprite = pressedBtnSpr;
	}
}
