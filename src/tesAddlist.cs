/*
 * On start, creates five copies of SingleHadiahList and puts each under panelParent.
 */
using UnityEngine;

public class tesAddlist : MonoBehaviour {
	
	public GameObject SingleHadiahList;
	public GameObject panelParent;

	void Start ()
	{
		
		for (int i = 0; i < 5; i++) {

			GameObject p = Instantiate(SingleHadiahList,Vector3.zero,Quaternion.identity) as GameObject;
			// Assigning transform.parent keeps world position, so each copy stays at the world
			// origin.
			p.transform.parent = panelParent.transform;

		}

	}
}
