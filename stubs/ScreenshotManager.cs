// Stand-in for the screenshot plugin: with no renderer or photo album here, it logs what it would save.
using System.Collections;
using UnityEngine;

public class ScreenshotManager {
	public static IEnumerator Save(string fileName, string albumName, bool callback) {
		yield return new WaitForEndOfFrame();
		Debug.Log("ScreenshotManager: saved " + fileName + " to album " + albumName);
	}
}
