// Stand-in for the Google Universal Analytics plugin: it builds each hit as a Measurement Protocol
// line and, having no network, appends it to the offline queue file it was given; with none the hit
// is dropped, and nothing is sent while analytics are disabled.
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class Analytics : MonoBehaviour {
	public static GoogleUniversalAnalytics gua;
	public string trackingID = string.Empty;
	public string appName = string.Empty;
	public string appVersion = string.Empty;
	public string newLevelAnalyticsEventPrefix = string.Empty;
	public bool useHTTPS = true;
	public bool useOfflineCache = true;
}

public class GoogleUniversalAnalytics {
	public enum HitType { Pageview, Screenview, Event }

	private static GoogleUniversalAnalytics instance;
	public bool analyticsDisabled;
	public bool internetReachable;
	string common = string.Empty, offlineQueue = string.Empty;
	StringBuilder hit;

	public void initialize(Analytics analytics, string trackingID, string clientID, string appName, string appVersion, bool useHTTPS, string offlineCachePath) {
		common = "v=1&tid=" + Uri.EscapeDataString(trackingID) + "&cid=" + Uri.EscapeDataString(clientID) + "&an=" + Uri.EscapeDataString(appName) + "&av=" + Uri.EscapeDataString(appVersion);
		offlineQueue = offlineCachePath ?? string.Empty;
	}

	public void beginHit(HitType type) { hit = new StringBuilder(common).Append("&t=").Append(type.ToString().ToLowerInvariant()); }
	void add(string key, string value) { hit.Append('&').Append(key).Append('=').Append(Uri.EscapeDataString(value)); }
	public void addScreenResolution(int width, int height) { add("sr", width + "x" + height); }
	public void addScreenName(string name) { add("cd", name); }

	public void sendHit() {
		if(hit != null && !analyticsDisabled && offlineQueue != string.Empty) {
			Directory.CreateDirectory(Path.GetDirectoryName(offlineQueue));
			File.AppendAllText(offlineQueue, hit + "\n");
		}
		hit = null;
	}

	/// <summary>A null label and a negative value are left out of the hit.</summary>
	public void sendEventHit(string category, string action, string label = null, int value = -1) {
		beginHit(HitType.Event);
		add("ec", category);
		add("ea", action);
		if(label != null) add("el", label);
		if(value >= 0) add("ev", value.ToString());
		sendHit();
	}
}
