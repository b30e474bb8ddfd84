/*
 * Forces the attached camera to a 9:16 portrait aspect ratio (0.5625) at start.
 */
using UnityEngine;

public class cameraRatio : MonoBehaviour {

    void Start()
    {
        GetComponent<Camera>().aspect = 0.5625f;
    }
}
