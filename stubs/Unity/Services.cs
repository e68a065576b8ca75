// Stand-in for Unity's services: time, screen, input, the application, logging, device info, saved
// preferences and resources. The device is the example's: an Android phone with a 1280x720 screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine {
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public struct Resolution {
		public int width, height;
	}

	public static class Screen {
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static float dpi = 320;
		public static Resolution currentResolution = new Resolution { width = 1280, height = 720 };
		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Input {
		/// <summary>True in the frame after the host pressed the key.</summary>
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
	}

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int loadedLevel { get { return 0; } }
		public static string loadedLevelName { get { return "Game"; } }
		public static string persistentDataPath { get; internal set; }
		/// <summary>The stand-in's browser: the address goes to standard output.</summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		public static void Quit() { Engine.quitRequested = true; }
	}

	/// <summary>Appends to Player.log in persistentDataPath, as Unity's player does.</summary>
	public static class Debug {
		public static void Log(object message) {
			Directory.CreateDirectory(Application.persistentDataPath);
			File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"), message + Environment.NewLine);
		}
		public static void LogException(Exception e) { Log(e); }
	}

	/// <summary>This machine's values where .NET has them; it has no graphics device or sensors.</summary>
	public static class SystemInfo {
		public static string deviceModel = "Example Phone";
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string graphicsDeviceName = "Null Device";
		public static string graphicsDeviceVendor = "None";
		public static string graphicsDeviceVersion = "NULL 1.0";
		public static int graphicsMemorySize, graphicsDeviceID, graphicsDeviceVendorID, graphicsShaderLevel, graphicsPixelFillrate, supportedRenderTargetCount;
		public static int maxTextureSize = 4096;
		public static NPOTSupport npotSupport = NPOTSupport.Full;
		public static bool supports3DTextures, supportsComputeShaders, supportsInstancing, supportsShadows, supportsRenderTextures;
		public static bool supportsAccelerometer, supportsGyroscope, supportsLocationService, supportsVibration, supportsImageEffects;
	}

	/// <summary>Kept in PlayerPrefs.json under persistentDataPath; written by Save and at quit.</summary>
	public static class PlayerPrefs {
		class Stored {
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static Stored prefs;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Stored Prefs {
			get {
				if(prefs == null) prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Stored>(File.ReadAllText(FilePath)) : new Stored();
				return prefs;
			}
		}

		public static bool HasKey(string key) { return Prefs.ints.ContainsKey(key) || Prefs.strings.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return Prefs.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Prefs.strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetInt(string key, int value) {
			Prefs.strings.Remove(key);
			Prefs.ints[key] = value;
		}
		public static void SetString(string key, string value) {
			Prefs.ints.Remove(key);
			Prefs.strings[key] = value;
		}
		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}
	}

	public static class Resources {
		internal static Dictionary<string, Object> assets;

		/// <summary>Host side: registers an asset, a prefab GameObject taken out of the scene.</summary>
		public static void Add(string name, Object asset) {
			if(asset is GameObject g) Engine.Prefab(g);
			asset.name = name;
			assets[name] = asset;
		}

		/// <summary>A registered asset, else the placeholder Resources/name.png as a texture of its size, else null.</summary>
		public static Object Load(string path) {
			if(assets.TryGetValue(path, out Object asset)) return asset;
			string png = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if(!File.Exists(png)) return null;
			byte[] header = new byte[24];
			using(var f = File.OpenRead(png)) f.ReadExactly(header);
			var texture = new Texture2D(BigEndian(header, 16), BigEndian(header, 20));
			texture.name = path;
			return assets[path] = texture;
		}

		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
	}
}
