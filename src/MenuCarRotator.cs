/*
 * Sways the object's local rotation each physics step by a sine of time scaled by dir.
 */
using UnityEngine;
[System.Serializable]
public class MenuCarRotator : MonoBehaviour {
	public float dir = 0.0f;
	public void FixedUpdate () {
		transform.localRotation = new Quaternion(0,Mathf.Sin(Time.time) * 2 * dir + 2.0f,0,1);
	}
}
