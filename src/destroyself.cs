/*
 * Destroys its game object as soon as no camera renders it any longer.
 */
using UnityEngine;

public class destroyself : MonoBehaviour {
    
    void OnBecameInvisible (){
        Destroy (gameObject);
    }
}
