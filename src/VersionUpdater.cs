/*
 * Checks once per run, on the first Awake, whether a newer version exists by fetching a version
 * number from the web. The answer is stored in a static flag that isUpdateAvailable reports. The
 * request runs as a coroutine so Awake does not block, and no update is reported until it
 * finishes.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class VersionUpdater : MonoBehaviour {
	private static bool isUpdateDone = false;
	private static bool needsUpdate = false;

	public void Awake () {
		if (!isUpdateDone) {
			isUpdateDone = true;
			this.checkUpdateAsync();
		}
	}

	public bool isUpdateAvailable () {
		return needsUpdate;
	}

	public void openWebUpdate () {
		Application.OpenURL(
		        GameData.WEB_UPDATE_URL
		        + "?version="
		        + GameData.VERSION.ToString(CultureInfo.InvariantCulture)
		);
	}

	public void checkUpdateAsync () {
		Debug.Log("Checking for udpates");
		StartCoroutine("checkUpdate");
	}
	
	public IEnumerator checkUpdate () {
		string url = GameData.WEB_VERSION_URL
		        + "?version="
		        + GameData.VERSION.ToString(CultureInfo.InvariantCulture);
		WWW www = new WWW(url);
		yield return www;
		// A network error or any '<' in the body counts as no update; otherwise the body is parsed
		// as a number using the invariant culture.
		if (www.error != null || www.data.IndexOf("<") != -1) {
			Debug.LogError("Update server did not respond correctly, assuming there is not update...");
		} else {
			float latestVersion = float.Parse(www.data, CultureInfo.InvariantCulture);
			if (latestVersion > GameData.VERSION) {
				needsUpdate = true;
			}

			Debug.Log(
				"APP version: "
			          + GameData.VERSION
			          + " Server version = "
			          + latestVersion
			);
		}
		yield return null;
	}
}
