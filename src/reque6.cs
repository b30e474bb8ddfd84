/*
 * Recycles an object that no camera sees by passing it to the spawner6 on its root, which moves it
 * further down.
 */
using UnityEngine;

public class reque6 : MonoBehaviour {

	spawner6 myParScript;
	// Use this for initialization
	void Start () {
	
		myParScript = transform.root.GetComponent<spawner6>();
	}

	void OnBecameInvisible()
    {
        if(myParScript)
        {
        	myParScript.reQue(transform);
        }
        else
        {
        	Debug.Log("Parent not found");
        }
    }
}
