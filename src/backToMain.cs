/*
 * On click, plays the button sound unless muted, enlarges the button by 10% and loads homescene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class backToMain : MonoBehaviour {

    void OnMouseDown()
    {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }

        transform.localScale = new Vector3(1.1f, 1.1f, 1f);

        SceneManager.LoadScene("homescene");
    }
}
