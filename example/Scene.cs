/*
 * Builds the level game's scene in code and then drives it from standard input. The scene holds a
 * manager carrying ads and analytics, a branding bar, a camera, a menu root with its screens and
 * buttons, a motorcycle prefab and twenty level objects. Main starts a run through Load, runs one
 * frame, then passes each input line to Run until input ends or a frame asks to quit, and finally
 * sends the quit messages. Load must call Engine.NewRun before Build creates any object, because
 * NewRun sets up the object list that each new GameObject joins. Run turns each command into
 * engine or host calls, such as button taps, queued clicks, key presses and ad closes, and then
 * advances a frame. Show prints the active hierarchy without running a frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays Unity's part: builds the game's scene as its scene file would, then runs frames and takes a
/// player's input, one line at a time, from standard input.
/// </summary>
public class Scene
{
	public Global Manager;
	public BrandingBar Bar;
	public MenuManager Menu;

	public static void Main(string[] args)
	{
		// With no argument, saved data goes under the user's application-data folder.
		string dataPath = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "Example Studio", "LevelGame");
		Scene scene = Load(dataPath);
		// This first frame runs Start on every active behaviour and the first GUI draw pass before
		// any command is read.
		Engine.Frame();
		string line;
		// The loop ends at end of input (a null line) or when Run reports that a frame requested a
		// quit.
		while ((line = Console.ReadLine()) != null && scene.Run(line)) { }
		Engine.Quit();
		Console.WriteLine("Quit");
	}

	/// <summary>A new run of the player with its saved data under dataPath, the scene loaded and no frame run yet.</summary>
	public static Scene Load(string dataPath)
	{
		Engine.NewRun(dataPath);
		Scene scene = new Scene();
		// Build runs while the engine is loading, so Awake and OnEnable come only after the whole
		// scene exists. References set in Build, such as Menu._MainMenu, are therefore in place
		// before any Awake reads them.
		Engine.Load(scene.Build);
		return scene;
	}

	void Build()
	{
		GameObject manager = new GameObject("Global");
		Manager = manager.AddComponent<Global>();
		Manager.Game = "LevelGame";
		Manager.GooglePlayAdmob = "ca-app-pub-0000000000000000/0000000000"; // placeholder key for the example's Android device
		Manager.defaultAd = Image("DefaultAd", 512, 256);
		Manager.webAds = new[] { Manager.defaultAd, Image("WebAd", 512, 256) };
		// The border is the ad plus 15 pixels on each side: 512 + 30 = 542 and 256 + 30 = 286.
		Manager.adBorder = Image("AdBorder", 542, 286);
		Analytics analytics = manager.AddComponent<Analytics>();
		analytics.trackingID = "UA-00000000-1";
		analytics.appName = "LevelGame";
		analytics.appVersion = "1.0";

		Bar = new GameObject("BrandingBar").AddComponent<BrandingBar>();
		// The field names must match private fields exactly, or Serialize throws.
		Serialize(Bar, "showAndroid", true);
		Serialize(Bar, "googleMoreGames", Global.APPSTORE_GOOGLE);
		Serialize(Bar, "showAmazon", true);
		Serialize(Bar, "amazonMoreGames", Global.APPSTORE_AMAZON);

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		GameObject root = new GameObject("UI Root");
		Menu = root.AddComponent<MenuManager>();
		// Only the main menu starts active; the other screens are built inactive and hidden from
		// GameObject.Find.
		Menu._MainMenu = Child(root, "MainMenu", true);
		Bind(Child(Menu._MainMenu, "Play", true), Menu.OnPlay);
		MoreGamesBtn moreGames = Child(Menu._MainMenu, "More Games", true).AddComponent<MoreGamesBtn>();
		Bind(moreGames.gameObject, moreGames.OnClick);
		MoreGamesButton store = Child(Menu._MainMenu, "Store", true).AddComponent<MoreGamesButton>();
		store.Platform = MoreGamesButton.Platforms.GooglePlay;
		Bind(store.gameObject, store.OpenStore);
		IHASquare square = Child(Menu._MainMenu, "Ad Square", true).AddComponent<IHASquare>();
		square.AdvertTexture = Child(square.gameObject, "Advert", true);
		square.AdvertTexture.AddComponent<UITexture>();
		Bind(square.gameObject, square.visitStore);

		Menu._LevelSelect = Child(root, "LevelSelect", false);
		// The twenty levels are split 1–7, 8–14 and 15–20, and only page 1 starts active.
		Menu.LevelPage1 = Page(1, 1, 7);
		Menu.LevelPage2 = Page(2, 8, 14);
		Menu.LevelPage3 = Page(3, 15, 20);
		Bind(Child(Menu._LevelSelect, "Back", true), Menu.LastPage);
		Bind(Child(Menu._LevelSelect, "Next", true), Menu.NextPage);
		Menu._LoadScreen = Child(root, "LoadScreen", false);
		Menu._GameOverScreen = Child(root, "GameOverScreen", false);
		Bind(Child(Menu._GameOverScreen, "Retry", true), Menu.Restart);
		Bind(Child(Menu._GameOverScreen, "Game Over Levels", true), Menu.LoadLevelSelect);
		Menu._WinScreen = Child(root, "WinScreen", false);
		// Bind returns the button's object, so _NextLevel holds the NextLevel GameObject.
		Menu._NextLevel = Bind(Child(Menu._WinScreen, "NextLevel", true), Menu.LoadNextLevel);
		Bind(Child(Menu._WinScreen, "Win Levels", true), Menu.LoadLevelSelect);

		GameObject bike = new GameObject("Motorcycle");
		bike.tag = "Player";
		LevelSelectButtonPress inGameGUI = Child(bike, "InGameGUI", true).AddComponent<LevelSelectButtonPress>();
		Child(inGameGUI.gameObject, "Level Label", true).AddComponent<UILabel>();
		Bind(Child(inGameGUI.gameObject, "Menu", true), inGameGUI.ButtonPress);
		Bind(Child(inGameGUI.gameObject, "Restart", true), inGameGUI.RestartPress);
		// The bike and its children leave the scene list, so they get no messages and no lookups.
		// Engine.Copy points the copied buttons' handlers at the copied components, so each
		// spawned bike's Menu and Restart taps reach their own LevelSelectButtonPress.
		Menu._MotorCyclePrefab = Engine.Prefab(bike);

		for (int n = 1; n <= 20; n++)
		{
			GameObject level = new GameObject("Level" + n);
			level.tag = "Level";
			Child(level, "StartPosition", true).transform.position = new Vector3(-6, 1, 0);
			// Only level 1 gets the tutorial and a crate with a Rigidbody, which Show prints with
			// its position.
			if (n == 1)
			{
				Tutorial tutorial = Child(level, "Tutorial", true).AddComponent<Tutorial>();
				tutorial.tutorial = new[] { "Tap to ride", "Tilt to balance", "Reach the flag" };
				tutorial.initialDelay = 1;
				tutorial.labelStyle.fontSize = 24;
				tutorial.labelStyle.normal.textColor = Color.white;
				GameObject crate = Child(level, "Crate", true);
				crate.transform.position = new Vector3(3, 0.5f, 0);
				crate.AddComponent<Rigidbody>();
				crate.AddComponent<ResetDynamicObject>();
			}
			Resources.Add("Level" + n, level);
		}
	}

	/// <summary>
	/// Uses Menu._LevelSelect, so it must run after that field is set. Each button "Level n" gets
	/// LevelName n, a label child and a tap bound to LoadLevel.
	/// </summary>
	GameObject Page(int page, int first, int last)
	{
		GameObject group = Child(Menu._LevelSelect, "LevelPage" + page, page == 1);
		for (int n = first; n <= last; n++)
		{
			GameObject button = Child(group, "Level " + n, true);
			button.AddComponent<UI2DSprite>();
			LevelButtonScript script = button.AddComponent<LevelButtonScript>();
			script.LevelName = n;
			script.Label = Child(button, "Label", true);
			script.Label.AddComponent<UILabel>();
			Bind(button, script.LoadLevel);
		}
		return group;
	}

	static GameObject Child(GameObject parent, string name, bool active)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		// The parent is set before SetActive, so activeInHierarchy already accounts for it.
		child.SetActive(active);
		return child;
	}

	static GameObject Bind(GameObject button, Action onClick)
	{
		button.AddComponent<UIButton>().onClick = onClick;
		return button;
	}

	static Texture2D Image(string name, int width, int height)
	{
		Texture2D image = new Texture2D(width, height);
		image.name = name;
		return image;
	}

	/// <summary>Sets a private [SerializeField] field, as Unity's scene loading does.</summary>
	public static void Serialize(object target, string field, object value)
	{
		// GetField with these flags finds no private field declared in a base class. A missing
		// field yields null, and SetValue then throws NullReferenceException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	/// <summary>Takes one line of a player's input and runs the frames it takes; false once the game quits.</summary>
	public bool Run(string line)
	{
		// A count of 2 keeps the rest of the line as the argument, so "tap More Games" gives "tap"
		// and "More Games".
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		// Only active objects are searched, so the prefab bike is never found, only a spawned
		// copy.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		switch (words.Length > 0 ? words[0] : string.Empty)
		{
			case "":
				return true;
			case "tap":
				// Finds the first active object with exactly this name, so buttons on hidden
				// screens count as not on screen.
				GameObject target = GameObject.Find(arg);
				UIButton button = target ? target.GetComponent<UIButton>() : null;
				if (!button) Console.WriteLine("no button named '" + arg + "' on screen");
				else if (!button.Tap()) Console.WriteLine(arg + " is disabled");
				break;
			case "click":
				string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				// The invariant culture makes "1.5" parse the same on any locale.
				if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
				{
					Console.WriteLine("usage: click X Y");
					return true;
				}
				// The click is only queued; the next frame delivers it to OnGUI as a MouseDown
				// before the draw pass.
				Engine.Click(x, y);
				break;
			case "escape":
				Engine.Press(KeyCode.Escape);
				break;
			case "wait":
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
				{
					Console.WriteLine("usage: wait SECONDS");
					return true;
				}
				// Runs ceil(seconds / 0.02) frames: 1 gives 50, 0.01 gives 1 and 0 gives none. It
				// returns without the extra frame below.
				Engine.Frames(seconds);
				return !Engine.quitRequested;
			case "crash":
			case "finish":
				if (!player)
				{
					Console.WriteLine("no level is being played");
					return true;
				}
				if (words[0] == "finish") Menu.Finished();
				else
				{
					// The position goes to OnDie before Crashed is called.
					Menu.OnDie(player.transform.position);
					Menu.Crashed();
				}
				break;
			case "ad":
				if (arg != "close" && arg != "tap")
				{
					Console.WriteLine("usage: ad close | ad tap");
					return true;
				}
				if (!(arg == "close" ? AdmobAd.Instance().Close() : AdmobAd.Instance().Tap())) Console.WriteLine("no ad is showing");
				break;
			case "pause":
				// Behaviours see the pause for one frame, then the resume, and the frame below
				// runs as well.
				Engine.Pause(true);
				Engine.Frame();
				Engine.Pause(false);
				break;
			case "show":
				// Returns before Engine.Frame so that looking changes nothing.
				Show();
				return true;
			default:
				Console.WriteLine("unknown command '" + line.Trim() + "': tap NAME, click X Y, escape, wait SECONDS, crash, finish, ad close, ad tap, pause, show");
				return true;
		}
		// Each handled command except wait, show and the usage errors ends with one frame, so its
		// effect is processed.
		Engine.Frame();
		return !Engine.quitRequested;
	}

	/// <summary>The active objects with their widgets' state, then what the last frame's GUI drew.</summary>
	public void Show()
	{
		foreach (GameObject g in Engine.Scene().Where(g => g.activeInHierarchy))
		{
			List<string> parts = new List<string>();
			// Each ancestor adds one part, and the join adds a space between parts, so the indent
			// is two spaces a level: depth 2 gives four spaces.
			for (Transform t = g.transform.parent; t; t = t.parent) parts.Add(" ");
			parts.Add(g.name);
			if (g.GetComponent<UILabel>()) parts.Add("\"" + g.GetComponent<UILabel>().text + "\"");
			if (g.GetComponent<UI2DSprite>()) parts.Add("alpha " + g.GetComponent<UI2DSprite>().alpha.ToString(CultureInfo.InvariantCulture));
			if (g.GetComponent<UIButton>()) parts.Add(g.GetComponent<UIButton>().enabled ? "[on]" : "[off]");
			if (g.GetComponent<UITexture>()) parts.Add("texture " + g.GetComponent<UITexture>().mainTexture);
			if (g.rigidbody) parts.Add("at " + g.transform.position);
			Console.WriteLine(string.Join(" ", parts));
		}
		// levelMax reads 1 when nothing is saved.
		Console.WriteLine("time " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + (Time.timeScale == 0 ? " (stopped)" : string.Empty) + (AdmobAd.Instance().showing ? ", interstitial ad showing" : string.Empty) + ", levelMax " + PlayerPrefs.GetInt("levelMax", 1));
		// Only the last frame's draw pass is kept, because Frame replaces GUI.drawn before
		// drawing.
		foreach (GUI.Drawn d in GUI.drawn) Console.WriteLine("GUI " + d.what + " " + d.rect);
	}
}
