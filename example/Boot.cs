/*
 * Prepares and starts the game host. It can seed Unity's random generator from an environment
 * variable, then pairs each of five scene names with the method that builds that scene. It passes
 * KeptObjects to Engine.Build and loads the first scene by name. KeptObjects creates one root
 * object, "Main", marked DontDestroyOnLoad, and makes every kept object a child of it, so they all
 * stay across scene loads.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GameHost
{
	/// <summary>
	/// The engine's part of starting the game: the objects kept across scenes, the scenes, and the
	/// first scene.
	/// </summary>
	public static class Boot
	{
		public const string FirstScene = "StageSelect000";

		public static void Start(string firstScene = FirstScene)
		{
			// When GAME_RANDOM_SEED is set, runs repeat; a value such as "12a" makes int.Parse
			// throw before any scene is registered.
			string seed = Environment.GetEnvironmentVariable("GAME_RANDOM_SEED");
			if (!string.IsNullOrEmpty(seed))
			{
				UnityEngine.Random.InitState(int.Parse(seed));
			}
			Engine.RegisterScene("StageSelect000", StageSelectScene.Build);
			Engine.RegisterScene("NewStage", NewStageScene.Build);
			Engine.RegisterScene("CreateStage", CreateStageScene.Build);
			Engine.RegisterScene("VideoPoker", VideoPokerScene.Build);
			Engine.RegisterScene("Cage", CageScene.Build);
			Engine.Build(KeptObjects);
			Application.LoadLevel(firstScene);
		}

		static void KeptObjects()
		{
			var main = Kit.Obj("Main", null);
			Object.DontDestroyOnLoad(main);
			var mainManager = Kit.Add<MainManager>("MainManager", main.transform);
			// Makes one AudioSource per SoundType value in enum order, named "Sound" plus the
			// value, so an index into seList follows the enum's order; the music sources below
			// work the same way.
			foreach (MainManager.SoundType sound in Enum.GetValues(typeof(MainManager.SoundType)))
			{
				mainManager.seList.Add(Kit.Add<AudioSource>("Sound" + sound, mainManager.transform));
			}
			foreach (MainManager.BgmType bgm in Enum.GetValues(typeof(MainManager.BgmType)))
			{
				mainManager.bgmList.Add(Kit.Add<AudioSource>("Music" + bgm, mainManager.transform));
			}
			mainManager.catFlag = true;
			Kit.Add<SaveData>("SaveData", main.transform);
			Kit.Add<SaveData2>("SaveData2", main.transform);
			Kit.Add<SceneManager2>("SceneManager2", main.transform);
			// Fill makes a child object for each unset object field of Loading, so root and the
			// four parts exist before they are moved.
			Loading loading = Kit.Fill(Kit.Add<Loading>("Loading", main.transform));
			// The overlay's parts stand under its root, so that they are hidden with it.
			Transform overlay = ((GameObject)Kit.Field(loading, "root")).transform;
			foreach (string part in new[] { "panel", "tweener", "loadingSprite", "backgroundSprite" })
			{
				((Component)Kit.Field(loading, part)).transform.SetParent(overlay, false);
			}
			// Hides the overlay only after its parts are under the root.
			Loading.Off();
			Kit.Add<Cross.GooglePlayGamesInitialize>("GooglePlayGamesInitialize", main.transform);
		}
	}
}
