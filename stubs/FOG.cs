// Plain stand-in for the portal's API and its sign-in service: no server. Initialise succeeds when an
// id and a key are given and signs in a guest; the links open in the stand-in's browser.
using System;
using UnityEngine;

public enum APIMode { Live, Sandbox }

namespace FOG {
	public static class API {
		public const string PortalURL = "http://www.games-portal.example/";
		public static APIMode apiMode;
		public static double customID;
		public static bool customDebug;
		public static FOGUser user;
		static string gameName = string.Empty;

		public static void Initialise(string applicationID, string applicationKey, string gameId, Action<bool> callback) {
			bool success = !string.IsNullOrEmpty(applicationID) && !string.IsNullOrEmpty(applicationKey);
			if(success) user = new FOGUser { userName = "Guest" };
			callback(success);
		}

		public static void setGameName(string name) { gameName = name; }

		public static void GetUser(double userId, Action<FOGUser> callback) {
			callback(new FOGUser { userId = userId });
		}

		public static void GoToURL(string url) { Application.OpenURL(url); }
		public static void GoToExternalURL(string url) { Application.OpenURL(url); }
		public static void GoToFog() { Application.OpenURL(PortalURL); }
	}
}
