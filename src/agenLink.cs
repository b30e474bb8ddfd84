/*
 * Acts as a clickable link. A mouse press plays the button sound and enlarges the object to 1.1.
 * After 0.1 s a coroutine restores the scale and opens an external page. The page query carries
 * emailManager.mCode and the result of mHashManager.Md5Sum over the user id, code, email and
 * password.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class agenLink : MonoBehaviour
{
    IEnumerator goNormal()
    {
        yield return new WaitForSeconds(0.1f);
        transform.localScale = new Vector3(1f, 1f, 1f);

        ObscuredString secure = mHashManager.Md5Sum(emailManager.mUserID + emailManager.mCode + emailManager.mEmail + emailManager.mPass);
        ObscuredString myUrl = "https://agent-portal.example/agent/?aid=direct&code=" + emailManager.mCode + "&secret=" + secure;

        Application.OpenURL(myUrl);
    }

    void OnMouseDown()
    {
        if (!soundBtn.mute)
        {
            AudioManager.instance.SFX_Btn();
        }

        transform.localScale = new Vector3(1.1f, 1.1f, 1f);
        StartCoroutine(goNormal());
    }
}
