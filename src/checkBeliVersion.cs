using UnityEngine;

public class checkBeliVersion : MonoBehaviour {


	/// <summary>
	/// Static, so it keeps its value across scene loads.
	/// </summary>
	public static int beliVersion;
	// Use this for initialization
	void Start () {
		// Set only in Start, so it reads 0 until this component has run.
		beliVersion = 1;	
	}
	

}
