/*
 * Copies the static arcadeNyawa and arcadeTiket values from arcadeEmailManager into two Text
 * fields once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class arcadeDataManager : MonoBehaviour
{
    public Text nyawaText;
    public Text tiketText;

	void Start ()
	{
        nyawaText.text = string.Empty + arcadeEmailManager.arcadeNyawa;
        tiketText.text = string.Empty + arcadeEmailManager.arcadeTiket;
    }
}
