using UnityEngine;

/// <summary>
/// Scrolls the runner's camera right by speed every frame; DrasariaGameController sets speed to
/// the distance of one frame.
/// </summary>
public class DrasariaCameraScroller : MonoBehaviour {
	public static DrasariaCameraScroller instance;
	public float speed;

	void Awake () {
		instance = this;
	}

	void Update () {
		transform.position += new Vector3 (speed, 0f, 0f);
	}
}
