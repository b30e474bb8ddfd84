/*
 * Wraps a native Android offerwall plugin object created for a named wallet element.
 */
using UnityEngine;

public class Offerwall : MonoBehaviour {

	AndroidJavaObject aObj;


	public Offerwall (string walletElementName){
		aObj = new AndroidJavaObject ("com.vmax.unity.plugin.android.OfferwallPlugin", walletElementName);
	}
}
