/*
 * Empty component with no fields or behavior.
 */
using UnityEngine;
[System.Serializable]
public class TodoUI : MonoBehaviour {
}
