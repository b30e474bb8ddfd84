/*
 * Sets this sprite at start only when topiSakti is on: sprite1 if replayBonus is set, otherwise
 * sprite2. With topiSakti off, the existing sprite stays.
 */
using UnityEngine;

public class touchGame : MonoBehaviour {

	public Sprite sprite1;
	public Sprite sprite2;
	// Use this for initialization
	void Start () {
		if(mGameManager.topiSakti)
		{
			
			if(mGameManager.replayBonus)
			{
				GetComponent<SpriteRenderer>().sprite= sprite1;
			}
			else
			{
				GetComponent<SpriteRenderer>().sprite= sprite2;
			}
		}
	}
	
	
}
