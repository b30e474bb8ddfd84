/*
 * Picks a background sprite by game1.stage and moves the object 28.6 units right whenever no
 * camera renders it.
 */
using UnityEngine;

public class BG1 : MonoBehaviour {

    public Sprite[] mySprite;

    void Start () {
        gameObject.GetComponent<SpriteRenderer>().sprite = mySprite[game1.stage];
    }

    void OnBecameInvisible (){
        transform.position += new Vector3 (2 * 14.3f,0,0);
    }
}
