/*
 * Keeps one persistent game-wide object that scales GUI text to the screen, rotates fallback web
 * ads, takes periodic screenshots and routes ad and analytics events. Start makes the first
 * instance the static myInstance, keeps it across scene loads and subscribes the static ad
 * handlers, so helpers that read myInstance need Start to have run. LoadInterstitial requests ads,
 * OnInterstitialReceived sets hasInterstitial, ShowInterstitial consumes it, and the present and
 * dismiss handlers pause and resume time before OnAdExit runs. Analytics events go through
 * Analytics.gua, which analyticsReawake creates when a configured Analytics component sits on the
 * same object.
 */
using UnityEngine;
using MG.Events;
using MG.Utils;

public class Global : MonoBehaviour {
	/// <summary>
	/// Set in Start as the larger of the width and height ratios to the design size; a 2048x1536
	/// screen over 1024x640 gives max(2.0, 2.4) = 2.4.
	/// </summary>
	public static float aspect = 1.0f; //THE MOST IMPORTANT WEAPON AGAINST HI-RES DISCRIMINATION
	public static string APPSTORE_GOOGLE = "https://play.google.com/store/apps/developer?id=Example+Studio";
	public static string APPSTORE_ITUNES = "http://appstore.com/examplestudio";
	public static string APPSTORE_AMAZON = "amzn://apps/android?s=Example%20Studio";
	public static string APPSTORE_WINDOWS = "http://www.windowsphone.com/en-GB/store/publishers?publisherId=Example Studio";

	public int originalWidth = 1024;
	public int originalHeight = 640;

	/// <summary>
	/// When not empty, event categories get it as a prefix, e.g. "Runner" turns "ExternalAds" into
	/// "(Runner) ExternalAds".
	/// </summary>
	public string Game = string.Empty;

	//enter the apple keys
	public string AppleAdmob = string.Empty;
	public string AppleAnalyticsID = string.Empty;
	public string AppleAnalyticsApp = string.Empty;
	public string AppleVersion = "1.0";

	//enter the GooglePlay keys
	public string GooglePlayAdmob = string.Empty;
	public string GooglePlayAnalyticsID = string.Empty;
	public string GooglePlayAnalyticsApp = string.Empty;
	public string AndroidVersion = "1.0";

	//enter the Amazon keys
	public string AmazonAdmob = string.Empty;
	public string AmazonAnalyticsID = string.Empty;
	public string AmazonAnalyticsApp = string.Empty;
	public string AmazonVersion = "1.0";

	//enter the Windows keys
	public string WindowsAdmob = string.Empty;
	public string WindowsAnalyticsID = string.Empty;
	public string WindowsAnalyticsApp = string.Empty;
	public string WindowsVersion = "1.0";

	//if there are external ads, how often to refresh them please
	public float changeWebAdEvery = 30; //in seconds

	//if there are external ads, define your border size please
	public int adBorderThickness = 15; //in HQ pixels please

	public bool takesScreenshots;
	public float screenshotsEvery = 10; //in seconds
	private float screenshotTimer;
	private float adTime;
	
	public const int MAX_SLOTS = 8;
	public bool isAmazon = false;
	public Texture2D defaultAd;
	/// <summary>
	/// Fallback ad textures that Update cycles through; webAd indexes them and wraps to 0, so the
	/// array needs at least one entry before Update or the draw helpers run.
	/// </summary>
	public Texture2D[] webAds = null;
	public int webAd = 0;
	protected float webAdTimer = 0;
	/// <summary>
	/// Optional frame around drawn ads; when unset no border is drawn, and when set defaultAd is
	/// needed to size it.
	/// </summary>
	public Texture2D adBorder;
	/// <summary>
	/// The surviving instance that the static handlers and drawing helpers dereference.
	/// </summary>
	public static Global myInstance = null;
	protected Analytics myAnalytics;
	/// <summary>
	/// Set when the ad network reports a loaded interstitial and cleared when ShowInterstitial
	/// shows it.
	/// </summary>
	public static bool hasInterstitial = false;
	/// <summary>
	/// Filled together with adInfo by OnInHouseReceived; the newest banner replaces any earlier
	/// one.
	/// </summary>
	public static bool hasInHouseAd = false;
	protected static EventBannerArgs adInfo = null;

	/// <summary>
	/// Values of 0 or more are sent as the event value; below 0 the loaded scene index is sent
	/// instead.
	/// </summary>
	public static int level = -1; //so a screen can say which level it wants analytics to have sent back...

    #region CallbackArrowTown
    /// <summary>
    /// Runs when the ad flow ends, either after an interstitial is dismissed or at once when none
    /// was ready, so callers resume from one place.
    /// </summary>
    public delegate void AdExit();
    public AdExit OnAdExit = null;
    #endregion CallbackArrowTown

	public static EventBannerArgs getAdInfo() {
		return Global.adInfo;
	}

	void Start () {
		// A later copy destroys itself before touching shared state, so the first instance
		// survives and the static handlers below are subscribed only once.
		if(Global.myInstance) {
			DestroyImmediate(this.gameObject);
			DestroyImmediate(this);
			return;
		}
		webAd = 0;
		Global.myInstance = this;
		DontDestroyOnLoad(this.gameObject);
		Global.aspect = Mathf.Max((float)Screen.width / originalWidth, (float)Screen.height / originalHeight);
		try { //are we using analytics?
			setAnalytics();
		} catch(System.Exception e) { //run without analytics...
			print("Analytix error!!!: " + e);
		}
		AdmobAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial += OnPresentInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial += OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnReceiveAdInterstitial += OnInterstitialReceived;

		MoreGamers.OnBannerReceived += new System.EventHandler<EventBannerArgs>(Global.OnInHouseReceived);
		screenshotTimer = Time.time;
	}

	public static string platform() {
		// The device-model check runs before the runtime switch, so a matching device reports
		// "amazon" whatever its runtime platform; editors report "development" and unlisted
		// platforms throw.
		if(SystemInfo.deviceModel.Contains("Amazon")) return "amazon";
		switch(Application.platform) {
			case RuntimePlatform.Android: return "android";
			case RuntimePlatform.IPhonePlayer: return "ios";
			case RuntimePlatform.BB10Player: return "blackberry";
			case RuntimePlatform.WP8Player: return "windows";
			case RuntimePlatform.WindowsEditor:
			case RuntimePlatform.OSXEditor: return "development";
			default: throw new UnityException("MoreGamers: Platform Not Supported");
		}
	}

	/// <summary>
	/// "development" and "blackberry" fall to the default and give an empty ID, which
	/// LoadInterstitial treats as no external ads.
	/// </summary>
	public string AdmobID() {
		switch(platform()) {
			case "ios": return AppleAdmob;
			case "android": return GooglePlayAdmob;
			case "amazon": return AmazonAdmob;
			case "windows": return WindowsAdmob;
			default: return string.Empty;
		}
	}

	/// <summary>
	/// Needs an Analytics component on this GameObject with trackingID and appName both filled;
	/// otherwise no tracker is created here.
	/// </summary>
	public void setAnalytics() {
		this.myAnalytics = this.gameObject.GetComponent<Analytics>();
		if(!this.myAnalytics) return;
		if(this.myAnalytics.trackingID == string.Empty || this.myAnalytics.appName == string.Empty) return;
		analyticsReawake();
	}

	void Update() {
		// Every changeWebAdEvery seconds the index advances; with 3 ads, index 2 becomes 3 and
		// wraps to 0.
		if(Time.time - webAdTimer > changeWebAdEvery) {
			webAdTimer = Time.time;
			webAd ++;
			if(webAd >= webAds.Length) webAd = 0;
		}

		if(takesScreenshots) if(Time.time - screenshotTimer > screenshotsEvery) {
			screenshotTimer = Time.time;
            StartCoroutine(ScreenshotManager.Save("Screenshot", "MyScreenshots", false));
		}
	}

	/// <summary>
	/// Outlines text: four copies in borderColour with the rect's left or top edge moved in and out
	/// by the scaled thickness, then the label in its own colour on top. Thickness 2 at aspect 1.5
	/// moves edges by ceil(3.0) = 3 pixels.
	/// </summary>
	public static void borderLabel(Rect labelRect, string label, Color borderColour, uint borderThickness = 2, GUIStyle style = null) {
		// The default is the shared skin style, changed in place, which is why colour and size are
		// restored.
		if(style == null) style = GUI.skin.label;
		Color oldTextColour = style.normal.textColor;
		style.normal.textColor = borderColour;
		int oldTextSize = style.fontSize;
		// Size 20 at aspect 1.5 becomes 30; the centre copy is drawn at this size too, before it
		// is restored.
		style.fontSize = Mathf.CeilToInt(style.fontSize * aspect); //match fontSize to aspect (for lower-res)
		int borderPixelThickness = Mathf.CeilToInt(borderThickness * aspect);
		Rect borderLocation;
		borderLocation = new Rect(labelRect);
		borderLocation.xMin += borderPixelThickness;
		GUI.Label(borderLocation, label, style);
		borderLocation = new Rect(labelRect);
		borderLocation.xMin -= borderPixelThickness;
		GUI.Label(borderLocation, label, style);

		borderLocation = new Rect(labelRect);
		borderLocation.yMin += borderPixelThickness;
		GUI.Label(borderLocation, label, style);
		borderLocation = new Rect(labelRect);
		borderLocation.yMin -= borderPixelThickness;
		GUI.Label(borderLocation, label, style);
		
		style.normal.textColor = oldTextColour;
		GUI.Label(labelRect, label, style);
		style.fontSize = oldTextSize;
	}
	
	public static void moreGames() {
		FOG.API.GoToFog ();
		string url = string.Empty;
		if(url == null || url == string.Empty) return;
		Analytics.gua.sendEventHit((myInstance.Game!=string.Empty?"("+myInstance.Game+") ":string.Empty)+"MoreGames", "Clicked", url, level < 0 ? Application.loadedLevel : level);
		Application.OpenURL(url);
	}

	/// <summary>
	/// Draws the current rotating fallback ad with an invisible button over it that calls
	/// moreGames, then the optional border.
	/// </summary>
	private static void drawDefaultAd(Rect r) {
		GUI.DrawTexture(r, myInstance.webAds[myInstance.webAd]);
		if(GUI.Button(r, string.Empty, GUIStyle.none)) moreGames();
		if(myInstance.adBorder) {
			// Border follows the drawn size relative to defaultAd: a 1024-wide default drawn 512
			// wide gives s = 0.5, so thickness 15 becomes 7 pixels per side.
			float s = r.width / myInstance.defaultAd.width;
			int borderThickness = (int)(myInstance.adBorderThickness * s);
			Rect border = new Rect(r.xMin - borderThickness, r.yMin - borderThickness, r.width + 2 * borderThickness, r.height + 2 * borderThickness);
			GUI.DrawTexture(border, myInstance.adBorder);
		}
	}

	/// <summary>
	/// Falls back to the default ad when no banner arrived or it lacks a click URL, returning the
	/// flag unchanged. Callers keep the returned flag and pass it back on each GUI pass, so
	/// "AdShown" is sent once rather than every frame.
	/// </summary>
	public static bool drawInHouseAd(Rect r, bool hasBeenShownBefore) {
		if(!hasInHouseAd || adInfo == null || adInfo.ClickURL == string.Empty) {
			drawDefaultAd(r);
			return hasBeenShownBefore;
		}
		GUI.DrawTexture(r, adInfo.Image);
		if(myInstance.adBorder) {
			float s = r.width / myInstance.defaultAd.width;
			int borderThickness = (int)(myInstance.adBorderThickness * s);
			Rect border = new Rect(r.xMin - borderThickness, r.yMin - borderThickness, r.width + 2 * borderThickness, r.height + 2 * borderThickness);
			GUI.DrawTexture(border, myInstance.adBorder);
		}
		if(!hasBeenShownBefore) {
			Analytics.gua.sendEventHit((myInstance.Game!=string.Empty?"("+myInstance.Game+") ":string.Empty)+"InternalAds", "AdShown", adInfo.ClickURL, level < 0 ? Application.loadedLevel : level);
			hasBeenShownBefore = true;
		}
		if(GUI.Button(r, string.Empty, GUIStyle.none)) {
			Analytics.gua.sendEventHit((myInstance.Game!=string.Empty?"("+myInstance.Game+") ":string.Empty)+"InternalAds", "AdClicked", adInfo.ClickURL, level < 0 ? Application.loadedLevel : level);
			Application.OpenURL(adInfo.ClickURL);
		}
		return hasBeenShownBefore;
	}

	/// <summary>
	/// Slot 1 asks for a square banner; any other value asks for a wide one.
	/// </summary>
	public static void LoadInHouse(int slot = 1) {
		Singleton<MoreGamers>.Instance.banner(slot == 1 ? MG.Enums.BannerSize.Square : MG.Enums.BannerSize.Banner);
	}

	/// <summary>
	/// The in-house request goes first, so it still happens when the platform has no external ad
	/// key; exceptions from both requests, including platform() throwing, are swallowed.
	/// </summary>
	public static void LoadInterstitial(int slot = 1) {
		try {
			Global.LoadInHouse(slot);
			if(myInstance.AdmobID() == string.Empty) return;
			AdmobAd.Instance().Init(myInstance.AdmobID());
			AdmobAd.Instance().LoadInterstitialAd(true);
		} catch { /* THIS HAS BEEN UP AND ALIVE, DON'T TOUCH IT! */ }
	}

	/// <summary>
	/// A ready interstitial is shown once and OnAdExit later follows from the dismiss handler; with
	/// none ready OnAdExit runs at once, so callers continue either way.
	/// </summary>
	public static void ShowInterstitial() {
		if(Global.hasInterstitial) {
			AdmobAd.Instance().ShowInterstitialAd();
			Global.hasInterstitial = false;
		} else {
            if(myInstance.OnAdExit != null)
                myInstance.OnAdExit();
		}
	}

	public static void OnPresentInterstitial() {
		if(Analytics.gua != null) Analytics.gua.sendEventHit((myInstance.Game!=string.Empty?"("+myInstance.Game+") ":string.Empty)+"ExternalAds", "AdShown", Time.time.ToString("F2"), level < 0 ? Application.loadedLevel : level);
		myInstance.adTime = Time.time;
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Restores normal time, reports the ad's on-screen time to two decimals, then hands control
	/// back through OnAdExit.
	/// </summary>
	public static void OnDismissScreenInterstitial() {
		if(Analytics.gua != null) Analytics.gua.sendEventHit((myInstance.Game!=string.Empty?"("+myInstance.Game+") ":string.Empty)+"ExternalAds", "AdDismissed", (Time.time - myInstance.adTime).ToString("F2"), level < 0 ? Application.loadedLevel : level);
        Time.timeScale = 1;

        if(myInstance.OnAdExit != null)
            myInstance.OnAdExit();
	}

	public static void OnLeaveApplicationInterstitial() {
		if(Analytics.gua != null) Analytics.gua.sendEventHit((myInstance.Game!=string.Empty?"("+myInstance.Game+") ":string.Empty)+"ExternalAds", "AdClicked", null, level < 0 ? Application.loadedLevel : level);
	}

	public static void OnPlayerFailed(Vector3 where) {
		if(Analytics.gua != null) Analytics.gua.sendEventHit((myInstance.Game!=string.Empty?"("+myInstance.Game+") ":string.Empty)+"Player", "Failed", where.ToString(), level < 0 ? Application.loadedLevel : level);
	}

	/// <summary>
	/// Quit and pause events carry the scene name as label and -1 as value rather than the level.
	/// </summary>
	public void OnApplicationQuit() {
		if(Analytics.gua != null) Analytics.gua.sendEventHit((myInstance.Game!=string.Empty?"("+myInstance.Game+") ":string.Empty)+"Player", "QuitsApp", Application.loadedLevelName, -1);
	}

	public void OnApplicationPause(bool paused) {
		if(paused) if(Analytics.gua != null) Analytics.gua.sendEventHit((myInstance.Game!=string.Empty?"("+myInstance.Game+") ":string.Empty)+"Player", "PausesApp", Application.loadedLevelName, -1);
	}
	
	public static void OnInHouseReceived(object sender, EventBannerArgs args) {
		print ("Global says In House Received");
		Global.hasInHouseAd = true;
		Global.adInfo = args;
	}

	public static void OnInterstitialReceived() {
		Global.hasInterstitial = true;
	}

	//Reawaking for the next level, but continue with the original tracking code.
	protected void analyticsReawake() {
		string clientID = string.Empty;
		if(PlayerPrefs.HasKey("GoogleUniversalAnalytics_clientID")) clientID = PlayerPrefs.GetString("GoogleUniversalAnalytics_clientID");
		// A missing or shorter-than-8 ID is rebuilt from 8 hex digits each of Unix seconds, a
		// random int and an XOR of hashes of device strings, 24 characters in all, and saved.
		if(clientID.Length < 8 || !PlayerPrefs.HasKey("GoogleUniversalAnalytics_clientID")) {
			int uniqueDeviceFingerprint = SystemInfo.graphicsDeviceName.GetHashCode() ^ SystemInfo.graphicsDeviceVersion.GetHashCode() ^ SystemInfo.operatingSystem.GetHashCode() ^ SystemInfo.processorType.GetHashCode();
			clientID = ((int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds).ToString("X8") + UnityEngine.Random.Range(0, int.MaxValue).ToString("x8") + uniqueDeviceFingerprint.ToString("X8");
			PlayerPrefs.SetString("GoogleUniversalAnalytics_clientID", clientID);
			PlayerPrefs.Save();
		}
		string offlineCachePath = string.Empty;
		string offlineCacheFilename = "GUA-offline-queue.dat";
		// The offline queue file is placed in the persistent data folder only when useOfflineCache
		// is on; otherwise the path stays empty.
		if(myAnalytics.useOfflineCache && offlineCacheFilename != null && offlineCacheFilename.Length > 0) {
			offlineCachePath = Application.persistentDataPath + '/' + offlineCacheFilename;
		}
		// Built directly, then written by reflection into the library's private static instance
		// field so code using that static field reaches this tracker.
		Analytics.gua = new GoogleUniversalAnalytics(); //created without a GameObject
		System.Reflection.FieldInfo inst = typeof(GoogleUniversalAnalytics).GetField("instance",
                                        System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		inst.SetValue(null, Analytics.gua);
		try {
			Analytics.gua.initialize(myAnalytics, myAnalytics.trackingID, clientID, myAnalytics.appName, myAnalytics.appVersion, myAnalytics.useHTTPS, offlineCachePath);
		} catch(System.Exception e) { //this must be bad...
			print("Analytix initialization error: " + e);
		}
		if(PlayerPrefs.HasKey("GoogleUniversalAnalytics_optOut")) Analytics.gua.analyticsDisabled = PlayerPrefs.GetInt("GoogleUniversalAnalytics_optOut", 0) != 0;
		if(!Analytics.gua.analyticsDisabled) {
			Analytics.gua.beginHit(GoogleUniversalAnalytics.HitType.Screenview);
			Analytics.gua.addScreenResolution(Screen.currentResolution.width, Screen.currentResolution.height);
			Analytics.gua.addScreenName(myAnalytics.newLevelAnalyticsEventPrefix + Application.loadedLevelName);
			Analytics.gua.sendHit();
			// When hits can neither be queued offline nor sent, the guard pref stays unset and a
			// later call tries the batch again.
			if(myAnalytics.useOfflineCache || Analytics.gua.internetReachable) {
				// This pref holds the Unix time of the batch and stops it from being sent again
				// while it exists.
				if(!PlayerPrefs.HasKey("GoogleUniversalAnalytics_SystemInfo_since_v001")) {
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "ScreenDPI", ((int)Screen.dpi).ToString(), (int)Screen.dpi);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "ScreenResolution", "" + Screen.currentResolution.width + "x" + Screen.currentResolution.height, -1);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "ViewportSize", "" + Screen.width + "x" + Screen.height, -1);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "operatingSystem", SystemInfo.operatingSystem, -1);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "processorType", SystemInfo.processorType, -1);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "processorCount", SystemInfo.processorCount.ToString(), SystemInfo.processorCount);
					// Labels round sizes down to steps while the value keeps the exact number:
					// memory 3000 gives 23*128 = 2944, graphics memory 1000 gives 62*16 = 992.
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "systemMemorySize", (128*(SystemInfo.systemMemorySize / 128)).ToString(), SystemInfo.systemMemorySize);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "graphicsMemorySize", (16*(SystemInfo.graphicsMemorySize / 16)).ToString(), SystemInfo.graphicsMemorySize);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "graphicsDeviceName", SystemInfo.graphicsDeviceName, -1);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "graphicsDeviceVendor", SystemInfo.graphicsDeviceVendor, -1);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "graphicsDeviceID", SystemInfo.graphicsDeviceID.ToString(), SystemInfo.graphicsDeviceID);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "graphicsDeviceVendorID", SystemInfo.graphicsDeviceVendorID.ToString(), SystemInfo.graphicsDeviceVendorID);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "graphicsDeviceVersion", SystemInfo.graphicsDeviceVersion, -1);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "graphicsShaderLevel", SystemInfo.graphicsShaderLevel.ToString(), SystemInfo.graphicsShaderLevel);
					// The step is picked by size, checks running largest to smallest so the last
					// match wins: 3700 passes the 40000, 10000 and 4000 checks, giving step 500
					// and label 7*500 = 3500.
					int pixelFillrateFactor = 5000;
					if(SystemInfo.graphicsPixelFillrate < 40000) pixelFillrateFactor = 2000;
					if(SystemInfo.graphicsPixelFillrate < 10000) pixelFillrateFactor = 1000;
					if(SystemInfo.graphicsPixelFillrate < 4000) pixelFillrateFactor = 500;
					if(SystemInfo.graphicsPixelFillrate < 1300) pixelFillrateFactor = 100;
					if(SystemInfo.graphicsPixelFillrate < 200) pixelFillrateFactor = 20;
					if(SystemInfo.graphicsPixelFillrate < 100) pixelFillrateFactor = 10;
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "graphicsPixelFillrate", (pixelFillrateFactor*(SystemInfo.graphicsPixelFillrate/pixelFillrateFactor)).ToString(), SystemInfo.graphicsPixelFillrate);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "deviceType", SystemInfo.deviceType.ToString(), -1);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "maxTextureSize", (512*(SystemInfo.maxTextureSize/512)).ToString(), SystemInfo.maxTextureSize);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "supports3DTextures", SystemInfo.supports3DTextures ? "yes" : "no", SystemInfo.supports3DTextures ? 1 : 0);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "supportsComputeShaders", SystemInfo.supportsComputeShaders ? "yes" : "no", SystemInfo.supportsComputeShaders ? 1 : 0);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "supportsInstancing", SystemInfo.supportsInstancing ? "yes" : "no", SystemInfo.supportsInstancing ? 1 : 0);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "npotSupport", SystemInfo.npotSupport.ToString(), -1);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "supportsShadows", SystemInfo.supportsShadows ? "yes" : "no", SystemInfo.supportsShadows ? 1 : 0);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "supportsRenderTextures", SystemInfo.supportsRenderTextures ? "yes" : "no", SystemInfo.supportsRenderTextures ? 1 : 0);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "supportedRenderTargetCount", SystemInfo.supportedRenderTargetCount.ToString(), SystemInfo.supportedRenderTargetCount);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "deviceModel", SystemInfo.deviceModel, -1);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "supportsAccelerometer", SystemInfo.supportsAccelerometer ? "yes" : "no", SystemInfo.supportsAccelerometer ? 1 : 0);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "supportsGyroscope", SystemInfo.supportsGyroscope ? "yes" : "no", SystemInfo.supportsGyroscope ? 1 : 0);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "supportsLocationService", SystemInfo.supportsLocationService ? "yes" : "no", SystemInfo.supportsLocationService ? 1 : 0);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "supportsVibration", SystemInfo.supportsVibration ? "yes" : "no", SystemInfo.supportsVibration ? 1 : 0);
					Analytics.gua.sendEventHit("SystemInfo_since_v001", "supportsImageEffects", SystemInfo.supportsImageEffects ? "yes" : "no", SystemInfo.supportsImageEffects ? 1 : 0);
					PlayerPrefs.SetInt("GoogleUniversalAnalytics_SystemInfo_since_v001", (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds);
					PlayerPrefs.Save();
				}
			}
		}
	}

	public static Texture2D clone(Texture2D tex) {
		if(!tex) return null;
		return tex;
	}

	public enum Where {
		Left,
		Right
	}

	/// <summary>
	/// Slides what along x so basedOn's renderer bounds touch the chosen edge of the main camera's
	/// view; basedOn defaults to what, and a basedOn without a renderer leaves it in place.
	/// </summary>
	public static void moveToEdge(GameObject what, Where edge, GameObject basedOn) {
		if(basedOn == null) basedOn = what;
		if(!basedOn.renderer) return;
		Bounds bounds = basedOn.renderer.bounds;
		float dx = 0;
		switch(edge) {
			case Where.Left:
				// Screen left at world x -5 and bounds.min.x -3 give dx = -2, moving the object 2
				// units left.
				dx = Camera.main.ScreenToWorldPoint(Vector3.zero).x - bounds.min.x;
				what.transform.position = new Vector3(what.transform.position.x + dx, what.transform.position.y, what.transform.position.z);
				break;
			case Where.Right:
				dx = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - bounds.max.x;
				what.transform.position = new Vector3(what.transform.position.x + dx, what.transform.position.y, what.transform.position.z);
				break;
			default: break;
		}
	}
}
