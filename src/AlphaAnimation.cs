/*
 * After two seconds, makes the image fully opaque, then fades it to 0.1 alpha almost instantly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AlphaAnimation : MonoBehaviour {

	IEnumerator Start () {
		yield return new WaitForSeconds(2);
		Image image = GetComponent <Image>();
		image.GetComponent<CanvasRenderer>().SetAlpha(1.0f);
		image.CrossFadeAlpha(0.1f, 0.0000005f, true);
	}

	void Update () {
	}
}
