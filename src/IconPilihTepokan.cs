using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// One item's icon in the tepokan picker: it shows the item's icon, and a tap picks the item.
/// </summary>
public class IconPilihTepokan : MonoBehaviour {

	public int id;
	public RawImage icon;

	IEnumerator Start () {
		GetComponent<Button> ().onClick.AddListener (Pilih);
		WWW myWWW = new WWW (TepokanManager.instance.tepokanIcon [id]);
		yield return myWWW;
		if (myWWW.error == null) {
			icon.texture = myWWW.texture;
		}
	}

	public void Pilih () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		TepokanManager.instance.CheckUserTepokan (id);
	}
}
