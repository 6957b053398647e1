using UnityEngine;

/// <summary>
/// An extra feature opened by typing its code in the setup menu; type keys its PlayerPrefs entry.
/// </summary>
[System.Serializable]
public class UnlockData {
	public int type;
	public string name;
	public string code;

	public UnlockData (int type, string name, string code) {
		this.type = type;
		this.name = name;
		this.code = code;
	}
}
