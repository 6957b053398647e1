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
