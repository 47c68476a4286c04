// The start: plays the engine's part for the built game. It registers the scene table (each scene with
// its root manager, as the scene files hold it), loads the launcher scene, enters the boot and runs the frame loop.
using System;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>Each scene of SceneList with the manager component at its root.</summary>
	static readonly string[,] Scenes =
	{
		{ "SceneBoot", "BootManager" }, { "SceneTitle", "TitleManager" }, { "SceneHome", "HomeManager" },
		{ "SceneUnit", "UnitPageManager" }, { "SceneUnitDetail", "UnitDetailPageManager" }, { "SceneUnitMenu", "UnitMenuPageManager" },
		{ "SceneMix", "MixPageManager" }, { "SceneEvolve", "EvolvePageManager" }, { "SceneGacha", "GashaPageManager" },
		{ "SceneGachaResult", "GashaResultPageManager" }, { "SceneGashaView", "GashaViewPageManager" }, { "SceneMission", "MissionPageManager" },
		{ "SceneLocation", "LocationPageManager" }, { "SceneBattleLoader", "BattleLoaderPageManager" }, { "SceneBattle", "BattlePageManager" },
		{ "SceneBattleResult", "BattleResultPageManager" }, { "SceneArena", "ArenaPageManager" }, { "SceneFriend", "FriendPageManager" },
		{ "SceneFriendMenu", "FriendMenuPageManager" }, { "SceneShop", "ShopPageManager" }, { "SceneMailBox", "MailBoxPageManager" },
		{ "ScenePresentBox", "PresentBoxPageManager" }, { "SceneOtherMenu", "OtherMenuPageManager" }, { "SceneNotes", "NotesPageManager" },
		{ "SceneDownLoader", "DownLoaderPageManager" }, { "SceneConnect", "ConnectPageManager" }, { "SceneStoryPlayer", "StoryPageManager" },
		{ "SceneDebugAPI", "DebugAPIPageManager" },
	};

	static int Main(string[] args)
	{
		int frames = args.Length > 1 && args[0] == "--frames" ? int.Parse(args[1]) : 300;
		RegisterScenes();
		Start();
		int ran = EngineLoop.Run(frames);
		Console.WriteLine("Ran " + ran + " frames, " + Time.time.ToString("F2") + " s of game time");
		return 0;
	}

	/// <summary>The scene table: the launcher (no manager of its own in these scripts) and each scene with its root manager.</summary>
	public static void RegisterScenes()
	{
		EngineLoop.RegisterScene(SceneList.SceneLauncher.ToString());
		Assembly game = Assembly.Load("Assembly-CSharp");
		for (int i = 0; i < Scenes.GetLength(0); i++)
		{
			Type manager = game.GetType(Scenes[i, 1]);
			if (manager == null)
			{
				Console.WriteLine("Scene " + Scenes[i, 0] + ": " + Scenes[i, 1] + " is not in the build yet");
				continue;
			}
			EngineLoop.RegisterScene(Scenes[i, 0], manager);
			Console.WriteLine("Scene " + Scenes[i, 0] + ": " + Scenes[i, 1]);
		}
	}

	/// <summary>The engine's and the launcher's part: the launcher is the first scene and stays the active one (the managers made at run time live in it); the boot is entered through the game's SceneManager.</summary>
	public static void Start()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(SceneList.SceneLauncher.ToString());
		EngineLoop.Step();
		SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
	}
}
