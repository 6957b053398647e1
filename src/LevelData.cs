using UnityEngine;

/// <summary>
/// One entry of GameData's level lists; id is the level's index in its list.
/// </summary>
[System.Serializable]
public class LevelData {
	public int id;
	public string scene;
	public string printableName;
	public int type;
	public bool isMinigame;

	public LevelData (int id, string scene, string printableName, int type, bool isMinigame) {
		this.id = id;
		this.scene = scene;
		this.printableName = printableName;
		this.type = type;
		this.isMinigame = isMinigame;
	}
}
