using UnityEngine;

/// <summary>
/// Keeps the player's nitro burning for the whole level; GameScript hands it the player.
/// </summary>
[System.Serializable]
public class ContinuousNitro : MonoBehaviour {
	public Transform worldPlayer;

	public void Update () {
		CarScript2D car = (CarScript2D) worldPlayer.GetComponent(typeof(CarScript2D));
		car.nitroValue = 1;
	}
}
