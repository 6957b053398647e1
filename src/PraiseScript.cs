using UnityEngine;

/// <summary>
/// Holds the race camera, which GameScript hands over at the start.
/// </summary>
[System.Serializable]
public class PraiseScript : MonoBehaviour {
	public Camera cam;
}
