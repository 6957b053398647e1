using UnityEngine;

/// <summary>
/// Base of every menu; MenuManager enables the active one and calls onShow and onHide by name.
/// </summary>
[System.Serializable]
public class AbstractMenuHandler : MonoBehaviour {
	public virtual void Awake () {
	}

	public virtual void onShow () {
	}

	public virtual void onHide () {
	}
}
