using System;
using UnityEngine;

[Serializable]
public class SavedResult
{


	/// <summary>
	/// Five slots per field; medals default to 3, meaning no medal won.
	/// </summary>
	public float[] times = new float[5]{ 0, 0, 0, 0, 0 };
	public int[] medals = new int[5]{ 3, 3, 3, 3, 3 };
	public float[] topTimes = new float[5]{ 0, 0, 0, 0, 0 };
	public string[] topNames = new string[5]{ string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
	public int[] topCars = new int[5]{ 0, 0, 0, 0, 0 };
	
	public SavedResult ()
	{}
}

[Serializable]
public class CurrentHighScore 
{
	/// <summary>
	/// Marks a new high score waiting for handling.
	/// </summary>
	public bool isPending = false;
	public int levelId = 0;
	public int position = 0;
}

/// <summary>
/// Saved progress of the active level list, one SavedResult per level id, kept in PlayerPrefs.
/// </summary>
[Serializable]
public class HighScores
{
	public static SavedResult[] results;
	/// <summary>
	/// The Top 5 entry of the last result, waiting for the name typed on the result screen.
	/// </summary>
	public static CurrentHighScore currentHighScore = new CurrentHighScore();

	public static void start ()
	{
		results = new SavedResult[GameData.getLevels().Length];
		for (int id = 0; id < results.Length; id++)
		{
			SavedResult r = new SavedResult();
			string key = "LEVEL" + id + "_";
			for (int i = 0; i < 5; i++)
			{
				r.times[i] = PlayerPrefs.GetFloat(key + "TIME" + i, 0);
				r.medals[i] = PlayerPrefs.GetInt(key + "MEDAL" + i, 3);
				r.topTimes[i] = PlayerPrefs.GetFloat(key + "TOPTIME" + i, 0);
				r.topNames[i] = PlayerPrefs.GetString(key + "TOPNAME" + i, string.Empty);
				r.topCars[i] = PlayerPrefs.GetInt(key + "TOPCAR" + i, 0);
			}
			results[id] = r;
		}
	}

	public static void save ()
	{
		for (int id = 0; id < results.Length; id++)
		{
			SavedResult r = results[id];
			string key = "LEVEL" + id + "_";
			for (int i = 0; i < 5; i++)
			{
				PlayerPrefs.SetFloat(key + "TIME" + i, r.times[i]);
				PlayerPrefs.SetInt(key + "MEDAL" + i, r.medals[i]);
				PlayerPrefs.SetFloat(key + "TOPTIME" + i, r.topTimes[i]);
				PlayerPrefs.SetString(key + "TOPNAME" + i, r.topNames[i]);
				PlayerPrefs.SetInt(key + "TOPCAR" + i, r.topCars[i]);
			}
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Keeps the better time and medal for the car and places the time in the Top 5, pending a
	/// name. Returns true when this result opened the next level.
	/// </summary>
	public static bool newSavedResult (int levelId, int car, float time, int medal, bool nextLevelWasOpen)
	{
		SavedResult r = results[levelId];
		if (r.times[car] <= 0 || time < r.times[car])
			r.times[car] = time;
		if (medal < r.medals[car])
			r.medals[car] = medal;

		currentHighScore = new CurrentHighScore();
		int pos = 0;
		// An empty slot holds 0, so the time goes before the first slower or empty one.
		while (pos < 5 && r.topTimes[pos] > 0 && r.topTimes[pos] <= time)
			pos++;
		if (pos < 5)
		{
			for (int i = 4; i > pos; i--)
			{
				r.topTimes[i] = r.topTimes[i - 1];
				r.topNames[i] = r.topNames[i - 1];
				r.topCars[i] = r.topCars[i - 1];
			}
			r.topTimes[pos] = time;
			r.topNames[pos] = string.Empty;
			r.topCars[pos] = car;
			currentHighScore.isPending = true;
			currentHighScore.levelId = levelId;
			currentHighScore.position = pos;
		}
		save();
		return !nextLevelWasOpen && medal < 3;
	}

	/// <summary>
	/// Gives the pending Top 5 entry its name; does nothing when the last time made no Top 5.
	/// </summary>
	public static void setCurrentHighScoreName (string name)
	{
		if (!currentHighScore.isPending)
			return;
		results[currentHighScore.levelId].topNames[currentHighScore.position] = name;
		save();
	}

	public static float getBestTime (int levelId)
	{
		float best = 0;
		foreach (float t in results[levelId].times)
		{
			if (t > 0 && (best == 0 || t < best))
				best = t;
		}
		return best;
	}

	public static int getBestMedal (int levelId)
	{
		return Mathf.Min(results[levelId].medals);
	}

	public static string getBestResultAsString (int levelId)
	{
		float best = getBestTime(levelId);
		if (best <= 0)
			return null;
		return GameStateScript.getTimeAsString(best);
	}

	public static string[] getHighScoreNames (int levelId)
	{
		return results[levelId].topNames;
	}

	public static float[] getHighScoreTimes (int levelId)
	{
		return results[levelId].topTimes;
	}

	public static int[] getHighScoreCars (int levelId)
	{
		return results[levelId].topCars;
	}

	public static bool isPreviousLevelUnlocked (int levelId)
	{
		return PlayerPrefs.GetInt("ALL_LEVELS_UNLOCKED", 0) == 1 || getBestMedal(levelId - 1) < 3;
	}

	public static void unlockAllLevels ()
	{
		PlayerPrefs.SetInt("ALL_LEVELS_UNLOCKED", 1);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Gives the first truck gold on every level; the caller saves.
	/// </summary>
	public static void makeAllLevelsGold ()
	{
		foreach (SavedResult r in results)
			r.medals[0] = 0;
	}
}
