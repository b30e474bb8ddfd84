using UnityEngine;

/// <summary>
/// A taken coin, made a child of the coin counter: it flies to the counter and, when it arrives,
/// adds one to the run's coins and goes away.
/// </summary>
public class DrasariaCoinFlyingController : MonoBehaviour {
	public bool fly;
	public float flyTime = 0.5f;
	Vector3 from;
	float time;

	void Update () {
		if (!fly) {
			return;
		}
		if (time == 0f) {
			from = transform.localPosition;
		}
		time += Time.deltaTime;
		transform.localPosition = Vector3.Lerp (from, Vector3.zero, time / flyTime);
		if (time >= flyTime) {
			fly = false;
			DrasariaGameController.instance.coin++;
			DrasariaGameController.instance.coinText.text = "" + DrasariaGameController.instance.coin;
			Destroy (gameObject);
		}
	}
}
