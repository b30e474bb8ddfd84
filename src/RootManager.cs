/*
 * Holds server URLs and user credentials behind a static instance, copying the email and password
 * from emailManager when it awakens.
 */
using UnityEngine;

public class RootManager : MonoBehaviour {
    public static RootManager instance;
    public string mUrl;
    public string mUrl2;
    public string imageUrl;

    //user
    public string userEmail;
    public string userPassword;

	// Use this for initialization
	void Awake () {
        instance = this;
        userEmail = (string)emailManager.mEmail;
        userPassword = (string)emailManager.mPass;
    }
}
