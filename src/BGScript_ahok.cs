/*
 * Leapfrogs a background piece forward by (25,0,10) once no camera renders it.
 */
using UnityEngine;

public class BGScript_ahok : MonoBehaviour {

    public void OnBecameInvisible() {
		transform.position += new Vector3(25,0,10);
    }
}
