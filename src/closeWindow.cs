/*
 * Closes a panel on a button press. While emailManager.mRate is 0, it loads ratescene instead.
 * Otherwise it hides myPar and, if goWindow is set, replays its score, coin and ticket animations.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class closeWindow : MonoBehaviour {

	public GameObject myPar;
	public GameObject penghalang;

	//only for gameover window
	public GameObject goWindow;

	public void closePanel()
	{
		penghalang.SetActive(false);

		if(!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		if(emailManager.mRate == 0)
		{
			SceneManager.LoadScene("ratescene");
		}
		else
		{
			myPar.SetActive(false);

			if(goWindow)
			{
				goWindow.GetComponent<gameoverWindow>().goReanimateScore();
				goWindow.GetComponent<gameoverWindow>().goReanimateCoin();
				goWindow.GetComponent<gameoverWindow>().goReanimateTiketTepok();
			}
		}
	}
}
