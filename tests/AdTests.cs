/*
 * Drives the game's advertising through the Play harness: each test starts the scene, sometimes
 * changing settings in a callback first, then runs scripted steps such as taps, waits and clicks.
 * It then checks three things: which texture the ad square shows, the URLs recorded as opened, and
 * counts of events under the internal and external ad categories. House ads, the default ad used
 * when none arrives, the drawInHouseAd GUI helper and interstitials are covered in turn.
 */
using System.Linq;
using MG.Events;
using UnityEngine;
using Xunit;

public class AdTests : Play
{
	const string Portal = FOG.API.PortalURL;

	/// <summary>
	/// Calls drawInHouseAd on every GUI pass and feeds the returned flag into the next call, so the
	/// helper can tell a fresh showing from a repeated frame; the test below expects the panel to
	/// add exactly one AdShown.
	/// </summary>
	class AdPanel : MonoBehaviour
	{
		public bool shown;
		void OnGUI() { shown = Global.drawInHouseAd(new Rect(100, 50, 256, 128), shown); }
	}

	static string Advert() { return Find("Advert").GetComponent<UITexture>().mainTexture.name; }
	int HouseAdEvents(string action) { return Events("(LevelGame) InternalAds", action).Count; }
	int InterstitialEvents(string action) { return Events("(LevelGame) ExternalAds", action).Count; }

	[Fact]
	public void MoreGamesButtonsOfBothKindsOpenThePortal()
	{
		Start();
		Run("tap More Games", "tap Store");
		Assert.Equal(new[] { Portal, Portal }, Opened());
	}

	[Fact]
	public void TheAdSquareShowsEachNewHouseAdOnceAsksAgainAfterAMinuteAndOpensItsLink()
	{
		Start();
		Run("wait 59");
		Assert.Equal("HouseAd1", Advert());
		Assert.Equal(1, HouseAdEvents("AdShown"));
		// Two more seconds, 61 in all, passes the minute, so a second house ad has replaced the
		// first; the tap opens that ad's own link, not the portal.
		Run("wait 2", "tap Ad Square");
		Assert.Equal("HouseAd2", Advert());
		Assert.Equal(2, HouseAdEvents("AdShown"));
		Assert.Equal(new[] { Portal + "ad/2" }, Opened());
		Assert.Equal(1, HouseAdEvents("AdClicked"));

		// The handler is called directly with a null sender; an ad whose image is the default
		// texture still counts as a new showing.
		Global.OnInHouseReceived(null, new EventBannerArgs { Image = Scene.Manager.defaultAd, ClickURL = Portal + "ad/3" });
		Run("wait 1");
		Assert.Equal("DefaultAd", Advert());
		Assert.Equal(3, HouseAdEvents("AdShown"));
	}

	[Fact]
	public void WithNoHouseAdTheSquareShowsTheDefaultAdAndOpensMoreGames()
	{
		Start(s => MoreGamers.fill = false);
		Run("tap Ad Square");
		Assert.Equal("DefaultAd", Advert());
		Assert.Equal(new[] { Portal }, Opened());
		Assert.Equal(0, HouseAdEvents("AdShown"));
	}

	[Fact]
	public void DrawInHouseAdDrawsItWithItsBorderScaledAndTruncatedReportsOncePerShowingAndLinksIt()
	{
		Start();
		new GameObject("Panel").AddComponent<AdPanel>();
		// The click at (200, 100) lies inside the panel's rect, which spans x 100 to 356 and y 50
		// to 178.
		Run("wait 0.1", "click 200 100");
		Assert.Contains(GUI.drawn, d => d.what == "HouseAd1" && d.rect.Equals(new Rect(100, 50, 256, 128)));
		// The border is the ad rect grown by 7 pixels per side: 100 − 7 = 93, 50 − 7 = 43, 256 +
		// 14 = 270, 128 + 14 = 142.
		Assert.Contains(GUI.drawn, d => d.what == "AdBorder" && d.rect.Equals(new Rect(93, 43, 270, 142)));
		Assert.Equal(2, HouseAdEvents("AdShown")); // the square's showing and the panel's
		Assert.Equal(new[] { Portal + "ad/1" }, Opened());
		Assert.Equal(1, HouseAdEvents("AdClicked"));

		// Counts carry over the restart, so matching this number afterwards shows that the default
		// ad added no AdShown.
		int shown = HouseAdEvents("AdShown");
		Start(s => MoreGamers.fill = false);
		new GameObject("Panel").AddComponent<AdPanel>();
		Run("wait 0.1", "click 200 100");
		Assert.Contains(GUI.drawn, d => d.what == "DefaultAd" && d.rect.Equals(new Rect(100, 50, 256, 128)));
		Assert.Contains(GUI.drawn, d => d.what == "AdBorder" && d.rect.Equals(new Rect(93, 43, 270, 142)));
		Assert.Equal(Portal, Opened().Last());
		Assert.Equal(shown, HouseAdEvents("AdShown"));
	}

	[Fact]
	public void ALoadedInterstitialShowsOnceFreezesGameTimeUntilClosedAndThenTheNextIsLoaded()
	{
		Start();
		Run("tap Play");
		Assert.True(AdmobAd.Instance().showing);
		// Time.time must not move while the interstitial is up, and the next one is loaded only
		// after this one closes.
		float frozen = Time.time;
		Run("wait 1");
		Assert.Equal(frozen, Time.time);
		Assert.False(Global.hasInterstitial);
		Run("ad close");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Global.hasInterstitial);
		Assert.Equal(1, InterstitialEvents("AdShown"));
		Assert.Equal(1, InterstitialEvents("AdDismissed"));

		// Winning shows the next interstitial; tapping it is reported as both a click and a
		// dismissal.
		Run("wait 0.1", "finish", "ad tap");
		Assert.Equal(1, InterstitialEvents("AdClicked"));
		Assert.Equal(2, InterstitialEvents("AdDismissed"));
	}

	[Fact]
	public void WithNoInterstitialLoadedTheAdExitRunsAtOnce()
	{
		Start(s => Application.platform = RuntimePlatform.IPhonePlayer); // the scene has no Apple key
		Run("tap Play");
		Assert.False(AdmobAd.Instance().showing);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("HouseAd2", Global.getAdInfo().Image.name);
		Assert.Equal(0, InterstitialEvents("AdShown"));
	}

	[Fact]
	public void TheDefaultAdRotatesEveryChangeWebAdEverySecondsAndScreenshotsComeEveryScreenshotsEvery()
	{
		Start(s => { MoreGamers.fill = false; s.Manager.takesScreenshots = true; });
		// With no house ad the square alternates: DefaultAd until 30 seconds, WebAd at 31 and
		// DefaultAd again at 61; by 31 seconds three screenshots have been logged.
		Run("wait 29");
		Assert.Equal("DefaultAd", Advert());
		Run("wait 2");
		Assert.Equal("WebAd", Advert());
		Assert.Equal(3, Log().Split('\n').Count(l => l.StartsWith("ScreenshotManager: saved Screenshot")));
		Run("wait 30");
		Assert.Equal("DefaultAd", Advert());
	}
}
