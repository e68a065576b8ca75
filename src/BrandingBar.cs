/*
 * Draws a 50-pixel bar along the bottom of the screen with IMGUI. It shows a scrolling colour
 * gradient, an animated logo sprite, a more-games button, an optional avatar image and a row of
 * store icons. Awake keeps the first instance alive across scene loads and makes the window taller
 * by the bar's height. Start sets up FOG.API with loginUser as its callback, then loads the
 * textures and builds buttonList. OnGUI draws from those fields on each call, and every click
 * opens a link through FOG.API.
 */
using UnityEngine;
using System;

public class BrandingBar : MonoBehaviour
{

	#region Variables

	[SerializeField]
	private string uniqueGameId = string.Empty;
	[SerializeField]
	private string gameName		= "game-clone-x";

	/// <summary>
	/// These are passed to FOG.API.Initialise in Start; they are not serialized, so only code sets
	/// them.
	/// </summary>
	private string applicationID = "YOUR_APPLICATION_ID";
	private string applicationKey = "YOUR_APPLICATION_KEY";

	[SerializeField]
	private APIMode apiMode = APIMode.Live;
	[SerializeField]
	private bool debug = false;
	[SerializeField]
	private double debugUserID = 0;
	
	[SerializeField]
	private bool showIOS = false;
	[SerializeField]
	private bool showAndroid = false;
	[SerializeField]
	private bool showAmazon = false;
	[SerializeField]
	private bool showWindows = false;
	[SerializeField]
	private bool ShowAvatar = false;

	[SerializeField]
	private bool showGradiantBar = true;
	/// <summary>
	/// This is not serialized, so the inspector cannot turn it off; Awake reads it to enlarge the
	/// window.
	/// </summary>
	private bool resizeScreen = true;


	[SerializeField]
	private bool getUserOnLoad = true;

	//URLS
	[SerializeField]
	private string moreGamesURL = "http://www.games-portal.example/tag/unity";
	[SerializeField]
	private string googleMoreGames = string.Empty;
	[SerializeField]
	private string iOSMoreGames = string.Empty;
	[SerializeField]
	private string amazonMoreGames = "m";
	[SerializeField]
	private string windowsMoreGames = string.Empty;

	//Platform Logos
	private Texture androidLogo;
	private Texture windowsLogo;
	private Texture iosLogo;
	private Texture amazonLogo;
	private Texture avatar;

	/// <summary>
	/// Each store icon is a square IconSize pixels wide, placed IconSize pixels above the bottom
	/// edge; with 50 and 5 the icons step 55 pixels apart.
	/// </summary>
	[SerializeField]
	private int
		IconSize = 50;
	[SerializeField]
	private int 
		IconSpacing = 5;

	//textures
	private Texture _overlay;
	private Texture _miniLogo;
	private Texture _moreGamesButton;

	private int _gradiantScroll = 0;
	//styles
	private Texture2D gradiant;
	private Texture2D gradiantBase;
	private GUISkin customSkin;
	private Texture miniLogo;

	/// <summary>
	/// row picks the logo sprite frame from a sheet 13 frames tall; counter counts OnGUI calls
	/// between frame steps.
	/// </summary>
	private int
		maxOverlay = 670,
		row = 13,
		column = 0,
		counter = 0;
	
	private Texture _stripe;
	/// <summary>
	/// The y set here uses Screen.height at construction; OnGUI sets it again on every call so it
	/// follows resizes.
	/// </summary>
	private Rect 
		miniLogoRect = new Rect(5, Screen.height - 45, 64, 45);

	[SerializeField]
	private ShopButton[] buttonList;
	#endregion
	
	#region Initialisation

	/// <summary>
	/// This is static, so it is shared by every instance and survives scene loads; it lets Awake
	/// detect a second copy.
	/// </summary>
	private static bool isCreated = false;
	void Start()
	{
		Debug.Log("Branding Bar: Initialising API");
		FOG.API.apiMode = apiMode;
		// loginUser runs when initialisation reports back, and only on success does it request the
		// user.
		FOG.API.Initialise(applicationID, applicationKey, uniqueGameId, loginUser);
		FOG.API.setGameName(gameName);
		FOG.API.customID = debugUserID;
		FOG.API.customDebug = debug;

		// These fill the textures OnGUI draws; loadButtons also replaces any inspector-set
		// buttonList with four entries built from the show and URL fields.
		loadAssets();
		loadButtons();
	}

	void loginUser(bool success)
	{
		if(success)
		{
			if (getUserOnLoad)
			{
				Debug.Log ("Branding Bar: API Initialised, loading user");
				// This requests the user whose id is already on FOG.API.user; onGetUser then
				// stores the returned user back there.
				FOG.API.GetUser(FOG.API.user.userId, onGetUser);
			}
			else
			{
				Debug.Log ("Branding Bar: API Initialised, skipping load user");
			}
		}
		else
		{
			Debug.Log("Branding Bar: API Initialisation failed");
		}
	}

	public void onGetUser(FOGUser user)
	{
		FOG.API.user = user;
	}

	void Awake()
	{
		if(isCreated)
		{	
			GameObject.Destroy(gameObject);
		}
		else if (resizeScreen)
		{
			// The window grows by exactly the bar height, 50 pixels, in windowed mode, so the bar
			// drawn at Screen.height - 50 has its own room.
			Screen.SetResolution(Screen.width,Screen.height + 50,false);
		}
		
		isCreated = true;
		GameObject.DontDestroyOnLoad(this.gameObject);
	}
	
	#endregion

	#region UI
	void OnGUI()
	{
		GUI.depth = 0;

		Debug.Log("running");
		if (showGradiantBar)
		{
			GUI.skin = customSkin;
			
			GUI.depth = 0;
			// Clearing these backgrounds makes the GUI.Button calls below invisible, so only the
			// textures drawn under them show while they still catch clicks.
			GUI.skin.textArea.normal.background = null;
			GUI.skin.textArea.active.background = null;
			GUI.skin.button.normal.background = null;
			GUI.skin.button.active.background = null;
			GUI.skin.button.hover.background = null;
			
			// The layers are: a solid base across 7388 pixels, the gradient shifted left by
			// _gradiantScroll, and the stripe with texture coordinates 100 units wide so it
			// repeats across the bar when its wrap mode allows.
			GUI.DrawTexture(new Rect(0,Screen.height-50,7388,50),gradiantBase);
			GUI.DrawTexture(new Rect(_gradiantScroll,Screen.height-50,7388,50),gradiant);
			GUI.DrawTextureWithTexCoords(new Rect(0, Screen.height-50, 7388,50), _stripe, new Rect(0, 0, 100, 1));
			
			// The gradient moves one pixel left per OnGUI call and wraps back to 0 after 7388
			// pixels.
			_gradiantScroll --;
			if(_gradiantScroll == -7388)
				_gradiantScroll = 0;			
			
			if (Screen.width > maxOverlay)
				maxOverlay = Screen.width;

			// This button is a fixed 155x50 box at the right end of the bar.
			Rect moreGamesButtonRect = new Rect(Screen.width - 155, Screen.height-50,155, 50);
			GUI.DrawTexture(moreGamesButtonRect,_moreGamesButton);
			if(GUI.Button (moreGamesButtonRect, string.Empty))
			{
				FOG.API.GoToURL(moreGamesURL);
				Debug.Log("Branding Bar: Opening " + moreGamesURL);
			}

			// Every 9 calls the sprite moves one row down, from 13 towards 0. At row 0 the counter
			// no longer resets at 9, so it runs on to 200, and then the animation restarts at row
			// 12.
			counter ++;
			if (counter == 9)
			{	
				if (row > 0)
				{
					row --;
					counter = 0;
				}
			}
			else if (counter >= 200)
			{	
				row = 12;
				counter = 0;
			}
			
			miniLogoRect.y = Screen.height - 45;
			// The texture coordinates take 0.45 of the sheet's width and 1/13 of its height; for
			// example, row 12 starts at v ≈ 0.923.
			GUI.DrawTextureWithTexCoords(miniLogoRect,miniLogo,new Rect(0.5f * column, 0.0769230f * row, 0.45f, 0.0769230f),true);
			
			Event mouseEvent = Event.current;
			// The logo reacts to a raw mouse-down inside its rect instead of a GUI.Button.
			if (mouseEvent.type == EventType.MouseDown && miniLogoRect.Contains(mouseEvent.mousePosition))
			{
				FOG.API.GoToFog();
			}

			Rect buttonRect;
			//add the buttons according to the buttons that are enabled
			//starting from the first one loop through the list, if it is enabled place the button and increment the shown count
			int platformsBeingShown = 0;
			// The icons start at x = 70, just right of the 64-wide logo at x = 5; the 150-wide
			// avatar pushes them to 220.
			int startX = 70;
			int gap = IconSize + IconSpacing;

			if (ShowAvatar)
			{
				GUI.DrawTexture(new Rect(70,Screen.height-50,150,50),avatar);
				startX = 70 + 150;
			}


			for(int i = 0; i < buttonList.Length; i ++)
			{
				if(buttonList[i].showButton)
				{
					// Only shown buttons advance platformsBeingShown, so hidden ones leave no gap;
					// with only iOS and Amazon on and the default sizes, iOS sits at 70 and Amazon
					// at 125.
					buttonRect = new Rect(startX + (gap * platformsBeingShown),Screen.height-IconSize,IconSize,IconSize);
					GUI.DrawTexture(buttonRect,buttonList[i].buttonTex);
					if(GUI.Button (buttonRect, string.Empty))
					{
						FOG.API.GoToExternalURL(buttonList[i].buttonURL);
					}
					platformsBeingShown ++;
				}
			}
		}
	}

	#endregion
	#region Asset Loading

	private void loadAssets()
	{
		_stripe = (Texture)Resources.Load ("GradStripe");
		_moreGamesButton = (Texture)Resources.Load ("moreGames");
		_overlay = (Texture)Resources.Load ("overlay");
		_miniLogo = (Texture)Resources.Load ("miniLogo_Sprite");
		customSkin = (GUISkin)Resources.Load ("GradientStyle");
		// OnGUI draws miniLogo; _miniLogo is loaded from the same resource.
		miniLogo = (Texture)Resources.Load ("miniLogo_Sprite");
		
		// Bilinear filtering blends these few pixels into a smooth gradient when stretched to 7388
		// pixels, and Clamp stops the edges from blending with the opposite side.
		gradiant = new Texture2D(10,1);
		gradiant.SetPixel(1,1,new Color32(152,0,0,255));
		gradiant.SetPixel(2,1,new Color32(255,153,0,255));
		gradiant.SetPixel(3,1,new Color32(255,204,0,255));
		gradiant.SetPixel(4,1,new Color32(153,204,0,255));
		gradiant.SetPixel(5,1,new Color32(0,153,255,255));
		gradiant.SetPixel(6,1,new Color32(0,0,204,255));
		gradiant.SetPixel(7,1,new Color32(102,0,153,255));
		gradiant.SetPixel(8,1,new Color32(152,0,0,255));
		gradiant.SetPixel(9,1,new Color32(152,0,0,255));
		gradiant.SetPixel(10,1,new Color32(152,0,0,255));
		
		gradiant.filterMode = FilterMode.Bilinear;
		gradiant.wrapMode = TextureWrapMode.Clamp;
		// Apply uploads the SetPixel changes to the GPU; without it the drawn texture would not
		// show these colours.
		gradiant.Apply();
		
		// This 1x1 solid colour sits under the scrolling gradient, so the area the gradient has
		// scrolled away from is still filled.
		gradiantBase = new Texture2D(1,1);
		gradiantBase.SetPixel(1,1,new Color32(152,0,0,255));
		gradiantBase.wrapMode = TextureWrapMode.Clamp;
		gradiantBase.Apply();

	}

	void loadButtons()
	{
		androidLogo = (Texture)Resources.Load ("Playstore_ico");
		windowsLogo = (Texture)Resources.Load ("Winstore_ico");
		iosLogo = (Texture)Resources.Load ("Appstore_ico");
		amazonLogo = (Texture)Resources.Load ("Amazon_ico");
		avatar = (Texture)Resources.Load ("Getit_ico");

		// The array order fixes the left-to-right order of the icons: Android, iOS, Amazon, then
		// Windows.
		buttonList = new ShopButton[4];

		buttonList [0] = new ShopButton (androidLogo, googleMoreGames, showAndroid);
		buttonList [1] = new ShopButton (iosLogo, iOSMoreGames, showIOS);
		buttonList [2] = new ShopButton (amazonLogo, amazonMoreGames, showAmazon);
		buttonList [3] = new ShopButton (windowsLogo, windowsMoreGames, showWindows);
	}

	#endregion
}
