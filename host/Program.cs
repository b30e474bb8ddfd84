// The start: plays the Unity host for the first scene. It starts the server stand-in with the
// replies in replies/, points every request at it, creates the splash scene's objects and the
// persistent managers, and runs frames until the game loads its next scene or quits.
using System;
using System.IO;
using AndroidNative;
using UnityEngine;
using UnityEngine.SceneManagement;

class Program
{
	static int Main()
	{
		using (var server = new GameServer.Server(Path.Combine(AppContext.BaseDirectory, "replies")))
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.url);
			Loop.Reset("splashscene");
			PermissionsManager.granted.Add(AN_ManifestPermission.WRITE_EXTERNAL_STORAGE);

			new GameObject("mGameManager", typeof(mGameManager));
			new GameObject("emailManager", typeof(emailManager));
			var audio = new GameObject("AudioManager", typeof(AudioSource));
			audio.SetActive(false);
			audio.AddComponent<AudioManager>().allAudio = new AudioClip[9];
			audio.SetActive(true);
			var checkVersion = new GameObject("checkVersion");
			checkVersion.SetActive(false);
			checkVersion.AddComponent<updateManager>();
			var splashObject = new GameObject("splash");
			splashObject.SetActive(false);
			splashObject.AddComponent<splash>().checkVersion = checkVersion;
			splashObject.SetActive(true);

			bool moved = Loop.RunUntil(() => SceneManager.GetActiveScene().name != "splashscene" || Application.quitCount > 0, 30f);
			Console.WriteLine(moved ? "scene: " + SceneManager.GetActiveScene().name : "still on the splash after 30 s");
			return moved ? 0 : 1;
		}
	}
}
