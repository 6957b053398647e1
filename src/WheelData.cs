/*
 * Plain per-wheel data; lastSkidMark starts at -1, meaning no skid strip is open.
 */
using UnityEngine;

[System.Serializable]
public class WheelData
{
    public float rotation = 0.0f;
    public Transform graphic;
    public float maxSteerAngle = 0.0f;
    public int lastSkidMark = -1;
    public bool powered = false;
    public bool handbraked = false;
    public Quaternion originalRotation;
}
