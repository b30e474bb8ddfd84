/*
 * Copies the name and point strings into their two UI Text fields when Classement is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class classementBox : MonoBehaviour {

    public Text nameText;
    public Text pointText;

    public string name;
    public string point;

    public void Classement()
    {
        nameText.text = name;
        pointText.text = point;
    }
}
