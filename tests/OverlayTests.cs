/*
 * Checks what the overlays draw, using the GUI stub's list of draw calls: the tutorial's timed,
 * bordered lines and the branding bar's strip, icons and links. Entries with a font size are text
 * and the rest are textures; rects are compared by value or through their string form.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class OverlayTests : Play
{
	/// <summary>
	/// Only text draws carry a font size above zero.
	/// </summary>
	static GUI.Drawn[] Labels() { return GUI.drawn.Where(d => d.fontSize > 0).ToArray(); }

	[Fact]
	public void TheTutorialShowsEachLineBorderedForItsDurationWithGapsFrozenWhileTimeStopsAndResetRestartsIt()
	{
		Start();
		Run("tap Play", "ad close", "wait 0.5");
		Assert.Empty(Labels());
		Run("wait 1");
		GUI.Drawn[] drawn = Labels();
		Assert.All(drawn, d => Assert.Equal("Tap to ride", d.what));
		// Four black copies offset by 3 pixels are drawn, then the white text on top. Setting xMin
		// or yMin keeps the far edge, so xMin 3 gives width 1277 and yMin −3 gives height 195.5;
		// the height 192.5 is a quarter of 770.
		Assert.Equal(new[] { new Rect(3, 0, 1277, 192.5f), new Rect(-3, 0, 1283, 192.5f), new Rect(0, 3, 1280, 189.5f), new Rect(0, -3, 1280, 195.5f), new Rect(0, 0, 1280, 192.5f) }, drawn.Select(d => d.rect));
		Assert.Equal(new[] { Color.black, Color.black, Color.black, Color.black, Color.white }, drawn.Select(d => d.color));
		// The drawn size of 30 is the style's 24 times 1.25, the manager's aspect.
		Assert.All(drawn, d => Assert.Equal(30, d.fontSize));
		Tutorial tutorial = Find("Tutorial").GetComponent<Tutorial>();
		Assert.Equal(24, tutorial.labelStyle.fontSize);

		// Line one lasts until 6.5 seconds, a gap follows, and line two is up at 7.5.
		Run("wait 5");
		Assert.Empty(Labels());
		Run("wait 1");
		Assert.Equal("Tilt to balance", Labels().Last().what);
		// While timeScale is 0 no line is drawn and no tutorial time passes, so line two is back
		// after 0.02 seconds once time runs again.
		Time.timeScale = 0;
		Run("wait 6");
		Assert.Empty(Labels());
		Time.timeScale = 1;
		Run("wait 0.02");
		Assert.Equal("Tilt to balance", Labels().Last().what);
		Run("wait 12");
		Assert.Empty(Labels());
		tutorial.Reset();
		Run("wait 1.5");
		Assert.Equal("Tap to ride", Labels().Last().what);
	}

	[Fact]
	public void OneBrandingBarGrowsTheScreenDrawsItsPartsAndLinksTheMoreGamesButtonLogoAndShownIcons()
	{
		Start();
		// The bar adds 50 pixels below the 720-pixel screen and draws at y 720.
		Assert.Equal(770, Screen.height);
		Assert.Contains("Branding Bar: API Initialised, loading user", Log());
		string[] drawn = GUI.drawn.Select(d => d.what + " " + d.rect).ToArray();
		Assert.Contains("GradStripe " + new Rect(0, 720, 7388, 50), drawn);
		// moreGames ends at the right edge, since 1125 + 155 = 1280; the icons are 50 wide with
		// 5-pixel gaps.
		Assert.Contains("moreGames " + new Rect(1125, 720, 155, 50), drawn);
		Assert.Contains("miniLogo_Sprite " + new Rect(5, 725, 64, 45), drawn);
		Assert.Contains("Playstore_ico " + new Rect(70, 720, 50, 50), drawn);
		Assert.Contains("Amazon_ico " + new Rect(125, 720, 50, 50), drawn);
		Assert.DoesNotContain(drawn, d => d.StartsWith("Appstore_ico") || d.StartsWith("Getit_ico"));
		Texture2D gradiant = (Texture2D)typeof(BrandingBar).GetField("gradiant", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Scene.Bar);
		Assert.Equal(new Color32(255, 153, 0, 255), gradiant.GetPixel(2, 0));
		Assert.Equal(new Color32(102, 0, 153, 255), gradiant.GetPixel(7, 0));
		// The clicks hit, in order, moreGames, the logo, the Play Store icon and the Amazon icon.
		Run("click 1200 740", "click 30 740", "click 90 740", "click 150 740");
		Assert.Equal(new[] { "http://www.games-portal.example/tag/unity", FOG.API.PortalURL, Global.APPSTORE_GOOGLE, Global.APPSTORE_AMAZON }, Opened());

		// A second bar removes itself and does not grow the screen again.
		new GameObject("Second Bar").AddComponent<BrandingBar>();
		Run("wait 0.1");
		Assert.Single(Engine.Scene(), g => g.GetComponent<BrandingBar>());
		Assert.Equal(770, Screen.height);
	}

	[Fact]
	public void WithTheAvatarTheIconsStartFurtherRightAndWithoutGetUserOnLoadNoUserLoads()
	{
		Start(s => { Scene.Serialize(s.Bar, "ShowAvatar", true); Scene.Serialize(s.Bar, "getUserOnLoad", false); });
		string[] drawn = GUI.drawn.Select(d => d.what + " " + d.rect).ToArray();
		// Getit_ico is 150 wide at x 70, so the store icons move to 220 and 275.
		Assert.Contains("Getit_ico " + new Rect(70, 720, 150, 50), drawn);
		Assert.Contains("Playstore_ico " + new Rect(220, 720, 50, 50), drawn);
		Assert.Contains("Amazon_ico " + new Rect(275, 720, 50, 50), drawn);
		Assert.Contains("Branding Bar: API Initialised, skipping load user", Log());
	}
}
