/*
 * Records which of four discount entries was chosen by setting one matching flag on the game
 * manager, then loads the purchase scene. The static instance is assigned on wake so other scripts
 * can reach this component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class diskonSakti : MonoBehaviour
{
    public static diskonSakti instance;
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Values outside 1 to 4 set no flag, but the purchase scene still loads.
    /// </summary>
    public void GoDiskon(int num)
    {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }

        if (num == 1)
        {
            mGameManager.instance.fromDiskon1 = true;
        }
        else if (num == 2)
        {
            mGameManager.instance.fromDiskon2 = true;
        }
        else if (num == 3)
        {
            mGameManager.instance.fromDiskon3 = true;
        }
        else if (num == 4)
        {
            mGameManager.instance.fromDiskon4 = true;
        }
        SceneManager.LoadScene("beliscene");
    }
}
