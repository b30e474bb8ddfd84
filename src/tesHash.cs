using UnityEngine;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class tesHash : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Logs the shared helper's hash next to the local one for comparison.
		ObscuredString gen = mHashManager.Md5Sum ("YOUR_TEST_SECRET");
		ObscuredString gen2 = Md5Sum ("YOUR_TEST_SECRET");
		Debug.Log (gen);
		Debug.Log (gen2);
	}
	
	public string Md5Sum(string input)
	{
		// Use input string to calculate MD5 hash
		MD5 md5 = System.Security.Cryptography.MD5.Create();
		// ASCII encoding turns non-ASCII characters into '?' before hashing.
		byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
		byte[] hashBytes = md5.ComputeHash(inputBytes);

		// Convert the byte array to hexadecimal string
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Two lowercase hex digits per byte, 32 characters in all for MD5.
			sb.Append(hashBytes[i].ToString("x2"));
		}
		return sb.ToString();
	}

	// Update is called once per frame
	void Update () {
		
	}
}
