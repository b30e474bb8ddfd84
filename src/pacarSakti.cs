/*
 * Registers itself as the static instance on Awake and switches off dataManager effects on Start.
 */
using UnityEngine;

public class pacarSakti : MonoBehaviour
{
	public static pacarSakti instance;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		dataManager.instance.DeactiveEffect();
	}
}
