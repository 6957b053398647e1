/*
 * Holds the game's fixed configuration as static data: release-type and level-type codes, the full
 * and demo level lists, the car unlock list and external page addresses. The release type decides
 * which level list callers get, because getLevels, getLevelAmount and getNextLevel read
 * gameReleaseType on every call. Level ids are positions in the active list, and other code uses
 * them to index per-level data.
 */
using System;
using UnityEngine;

[Serializable]
public class GameData
{
	public static float VERSION=1.2f;
	public static string WEB_UPDATE_URL="http://updates.example/update.html";
	public static string WEB_VERSION_URL="http://updates.example/version";
	public static string PRESS_RUN_CHECK_URL="http://updates.example/press";
	
	public static string FULL_GAME_STORE_URL="http://updates.example/redirects/buyfullgame.html";
	public static string OPEN_AFTER_DEMO_URL="http://updates.example/redirects/afterdemo.html";
	public static int GAME_RELEASE_TYPE_CONSUMER=0;
	public static int GAME_RELEASE_TYPE_PRESS=1;
	public static int GAME_RELEASE_TYPE_DEMO=2;
	/// <summary>
	/// These are mutable statics, so code elsewhere can change the release type at runtime, and the
	/// active level list changes with it on the next getLevels call.
	/// </summary>
	public static int gameReleaseType=GAME_RELEASE_TYPE_DEMO;
	
	public static int LEVEL_TYPE_TIMETRIAL=0;
	public static int LEVEL_TYPE_LONGJUMP=1;
	public static int LEVEL_TYPE_CARCRASH=2;
	public static int LEVEL_TYPE_UNKNOWN=999;

	/// <summary>
	/// Each entry's first argument equals its array index, which getNextLevel relies on when it
	/// steps from an id to id+1.
	/// </summary>
	private static LevelData[] levels = new LevelData[]{	new LevelData(0,"DisertRally","Desert Rally",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(1,"FlyAndCrash","Fly And Crash",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(2,"BumpyWay","Bumpy Way",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(3,"Explosions","Explosions",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(4,"ThePits","The Pits",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(5,"GapTrack","Gap Track",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(6,"CarChase","Car Chase",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(7,"CliffHanger","Cliff Hanger",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(8,"Bungee","Bungee",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(9,"Freestyle","Freestyle",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(10,"Islands","Islands",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(11,"MountainClimb","Mountain Climb",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(12,"DuneRaceway","Dune Raceway",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(13,"Ninja","Ninjas Night Out",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(14,"OilCrisis","Oil Crisis",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(15,"UnderConstruction","Construction Yard",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(16,"PuddleSprint","Puddle Sprint",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(17,"TheLoop","The Loop",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(18,"Woods","Woods",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(19,"Ramp-o","Ramp-o",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(20,"Kangoroo","Kangaroo",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(21,"Nitro","Nitromus Oxidous",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(22,"Falling","Grey Circus",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(23,"Aerodynamics","Aerodynamics",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(24,"Dropper","Dropper",LEVEL_TYPE_TIMETRIAL,false),
														};
	
	/// <summary>
	/// The demo list numbers its levels from 0 again, so a demo id is not the id of the same level
	/// in the full list: Bumpy Way is 0 here but 2 above.
	/// </summary>
	private static LevelData[] demolevels = new LevelData[]{	new LevelData(0,"BumpyWay","Bumpy Way",LEVEL_TYPE_TIMETRIAL,false),
															new LevelData(1,"Explosions","Explosions",LEVEL_TYPE_TIMETRIAL,false)
														};
														
	/// <summary>
	/// Counts the active list, giving 2 in a demo release and 25 otherwise.
	/// </summary>
	public static double getLevelAmount()
	{
		return getLevels().Length;
	}
	
	/// <summary>
	/// HighScores.start sizes its saved results from whichever list this returns when it runs.
	/// </summary>
	public static LevelData[] getLevels()
	{
		if(GameData.gameReleaseType == GameData.GAME_RELEASE_TYPE_DEMO)
			return GameData.demolevels;
		return GameData.levels;
	}
	
	/// <summary>
	/// Each code equals the index of its entry in unlocks.
	/// </summary>
	public static int UNLOCK_TYPE_NEWCAR_1 = 0;
	public static int UNLOCK_TYPE_NEWCAR_2 = 1;
	public static int UNLOCK_TYPE_NEWCAR_3 = 2;
	
	/// <summary>
	/// GameStateScript builds a PlayerPrefs key from each unlock's type code, so two unlocks with
	/// the same code would share one saved flag.
	/// </summary>
	public static UnlockData[] unlocks=new UnlockData[]{	new UnlockData(GameData.UNLOCK_TYPE_NEWCAR_1,"Extra Car - Schoolbus","yellowmonster"),
															new UnlockData(GameData.UNLOCK_TYPE_NEWCAR_2,"Extra Car - Piggy","piggyride"),
															new UnlockData(GameData.UNLOCK_TYPE_NEWCAR_3,"Extra Car - Formula Monster","devhosenauto")
														};
	public static double	getUnlockAmount()
	{
		return unlocks.Length;
	}

	/// <summary>
	/// Returns null past the end. In a demo release, id 1 gives next 2, which is not below the
	/// length 2, so the result is null.
	/// </summary>
	public static LevelData getNextLevel(int levelId)
	{
		int next =levelId+1;
		if(next < GameData.getLevels().Length )
			return 	GameData.getLevels()[next];
			
		return null;
	}
	
	public static bool isConsumerRelease()
	{
		return GameData.gameReleaseType == GAME_RELEASE_TYPE_CONSUMER;
	}
	
	public static bool isPressRelease()
	{
		return GameData.gameReleaseType == GAME_RELEASE_TYPE_PRESS;
	}
	
	public static bool isDemoRelease()
	{
		return GameData.gameReleaseType == GAME_RELEASE_TYPE_DEMO;
	}
	
	public static void openBuyGamePage()
	{
		// Leaves full-screen mode before handing the address to Application.OpenURL;
		// openAfterDemoPage does the same.
		Screen.fullScreen = false;
		Application.OpenURL(GameData.FULL_GAME_STORE_URL);
	}
	public static void openAfterDemoPage()
	{
		Screen.fullScreen = false;
		Application.OpenURL(GameData.OPEN_AFTER_DEMO_URL);
	}	
}
