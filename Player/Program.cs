// The start: plays the engine's part for the built game. It registers the scene table (each scene with
// its root manager, as the scene files hold it), loads SceneBoot and runs the frame loop.
using System;
using System.Reflection;
using UnityEngine;

static class Program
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
		if (EngineLoop.RegisteredScenes.Contains("SceneBoot")) UnityEngine.SceneManagement.SceneManager.LoadScene("SceneBoot");
		else Console.WriteLine("SceneBoot has no root manager in the build: running the frame loop empty");
		int ran = EngineLoop.Run(frames);
		Console.WriteLine("Ran " + ran + " frames, " + Time.time.ToString("F2") + " s of game time");
		return 0;
	}
}
