/*
 * Reports each wheel segment it touches; each segment object's name must parse as its integer
 * number.
 */
using UnityEngine;

public class fortuneTrigger : MonoBehaviour {
    
    void OnTriggerEnter2D(Collider2D coll)
    {
        print("trigger masuk");

        fortuneManager.instance.isTriggered = true;
        fortuneManager.instance.hit = int.Parse(coll.gameObject.name);
    }
}
