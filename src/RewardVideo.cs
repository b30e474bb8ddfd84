/*
 * Wraps a native Android reward-video plugin object created for a wallet element name, and
 * forwards each setter as a Java method call of the same name with its argument.
 */
using UnityEngine;

public class RewardVideo : MonoBehaviour {

	AndroidJavaObject aObj;

	public RewardVideo(string walletElementName){
		aObj = new AndroidJavaObject("com.vmax.unity.plugin.android.RewardVideoPlugin", walletElementName);
	}

	/// <summary>
	/// Each call dereferences aObj, so the constructor must have created the plugin object first.
	/// </summary>
	public void setDelegate(){
		aObj.Call ("setDelegate");
	}
	
	public void setCallbackHandlerName(string callbackHandlerName){   
		aObj.Call ("setCallbackHandlerName", callbackHandlerName);
	}

	public void setPrePopupEnabled(bool enabled) {
		aObj.Call ("setPrePopupEnabled", enabled);
	}

	public void setPostPopupEnabled(bool enabled) {
		aObj.Call ("setPostPopupEnabled", enabled);
	}
	
	public void setNoFillPopupEnabled(bool enabled) {	
		aObj.Call ("setNoFillPopupEnabled", enabled);
	}
	
	public void setImpressionCapPopupEnabled(bool enabled) {	
		aObj.Call ("setImpressionCapPopupEnabled", enabled);
	}
	
	public void setAdInterruptedPopup(bool enabled) {
		aObj.Call ("setAdInterruptedPopup", enabled);
	}
}
