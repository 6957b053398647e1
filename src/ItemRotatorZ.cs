/*
 * Spins its object about its local up axis at 200 degrees per second.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemRotatorZ : MonoBehaviour {
	public void FixedUpdate(){ transform.Rotate(Vector3.up * Time.fixedDeltaTime * 200); } //200 = rotation speed
}
