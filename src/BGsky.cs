/*
 * Picks a sky sprite by game1.stage and moves it 49 units (2 × 24.5) right whenever no camera
 * renders it.
 */
using UnityEngine;

public class BGsky : MonoBehaviour {

    public Sprite[] mySprite;

    void Start () {
        gameObject.GetComponent<SpriteRenderer>().sprite = mySprite[game1.stage];
    }

    void OnBecameInvisible (){
        transform.position += new Vector3 (2 * 24.5f,0,0);
    }
}
