/*
 * Checks the Global manager and the Analytics component. It covers which Global survives, how the
 * analytics client id persists in PlayerPrefs across a quit and restart, which hits are sent or
 * suppressed, and how the store name and Admob key are chosen. It also tests the clone and
 * moveToEdge helpers. Hits() and Events() read what was sent, and PlayerPrefs set in a Start
 * callback are already stored when the scene starts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ManagerTests : Play
{
	const string ClientId = "GoogleUniversalAnalytics_clientID";

	[Fact]
	public void TheFirstGlobalSurvivesAndALaterCopyDestroysItselfSubscribingNothing()
	{
		Start();
		Assert.Same(Scene.Manager, Global.myInstance);
		Assert.Equal(1.25f, Global.aspect); // max(1280 / 1024, 770 / 640)

		// A second Global must destroy itself within a frame; a destroyed Unity object tests
		// false, and the single AdShown after Play shows that the copy subscribed to nothing.
		GameObject copy = new GameObject("Second Global");
		copy.AddComponent<Global>();
		Run("wait 0.1");
		Assert.False(copy);
		Assert.Same(Scene.Manager, Global.myInstance);

		Run("tap Play");
		Assert.Single(Events("(LevelGame) ExternalAds", "AdShown"));
	}

	[Fact]
	public void AnalyticsKeepOneClientIdAndSendAScreenViewEachStartAndTheDeviceReportOncePerInstall()
	{
		Start();
		string id = PlayerPrefs.GetString(ClientId);
		Assert.Matches("^[0-9A-Fa-f]{24}$", id);
		// The screen size sent is 1280x720 even though the branding bar raises Screen.height to
		// 770.
		var view = Assert.Single(Hits(), h => h["t"] == "screenview");
		Assert.Equal(id, view["cid"]);
		Assert.Equal("1280x720", view["sr"]);
		int report = Hits().Count(h => h.GetValueOrDefault("ec") == "SystemInfo_since_v001");
		Assert.True(report > 20);

		// Quitting writes PlayerPrefs, so the restart finds the same id, adds a second screen view
		// and sends no second device report.
		Engine.Quit();
		Start();
		Assert.Equal(id, PlayerPrefs.GetString(ClientId));
		Assert.Equal(2, Hits().Count(h => h["t"] == "screenview" && h["cid"] == id));
		Assert.Equal(report, Hits().Count(h => h.GetValueOrDefault("ec") == "SystemInfo_since_v001"));
	}

	[Fact]
	public void AStoredOptOutStopsHitsAndWithoutTheComponentOrItsIdsNothingIsSent()
	{
		Start(s => PlayerPrefs.SetInt("GoogleUniversalAnalytics_optOut", 1));
		Run("tap Play", "wait 0.1", "crash");
		Assert.Empty(Hits());

		Start(s => Object.DestroyImmediate(s.Manager.GetComponent<Analytics>()));
		Assert.Null(Analytics.gua);
		Start(s => s.Manager.GetComponent<Analytics>().trackingID = string.Empty);
		Assert.Null(Analytics.gua);
		Assert.Empty(Hits());
	}

	[Fact]
	public void QuittingAndPausingAreReported()
	{
		Start();
		Run("pause");
		Engine.Quit();
		// The pause label "Game" is the loaded level name the stub returns.
		Assert.Equal("Game", Assert.Single(Events("(LevelGame) Player", "PausesApp"))["el"]);
		Assert.Single(Events("(LevelGame) Player", "QuitsApp"));
	}

	[Fact]
	public void PlatformNamesTheStoreAmazonFirstAndThrowsOnAnUnlistedOneAndAdmobIdFollowsIt()
	{
		Start();
		Assert.Equal("android", Global.platform());
		Assert.Equal(Scene.Manager.GooglePlayAdmob, Scene.Manager.AdmobID());
		// An Amazon device model wins over the iPhone platform, and AdmobID then returns
		// AmazonAdmob; BlackBerry gets an empty key and Linux throws.
		SystemInfo.deviceModel = "Amazon KFTT";
		Application.platform = RuntimePlatform.IPhonePlayer;
		Assert.Equal("amazon", Global.platform());
		Scene.Manager.AmazonAdmob = "amazon-key";
		Assert.Equal("amazon-key", Scene.Manager.AdmobID());
		SystemInfo.deviceModel = "Phone";
		Assert.Equal("ios", Global.platform());
		Application.platform = RuntimePlatform.BB10Player;
		Assert.Equal("blackberry", Global.platform());
		Assert.Equal(string.Empty, Scene.Manager.AdmobID());
		Application.platform = RuntimePlatform.LinuxPlayer;
		Assert.Throws<UnityException>(() => Global.platform());
	}

	[Fact]
	public void CloneHandsBackTheTextureAndMoveToEdgeLinesARendererUpWithAScreenEdge()
	{
		Start();
		Assert.Same(Scene.Manager.defaultAd, Global.clone(Scene.Manager.defaultAd));
		Assert.Null(Global.clone(null));

		GameObject box = new GameObject("Box");
		box.AddComponent<Renderer>().size = new Vector3(2, 2, 2);
		box.transform.position = new Vector3(1, 3, 0);
		// Half the view width is 5 units times the 1280/770 aspect, about 8.312.
		float halfWidth = 5f * 1280 / 770;
		// The box is 2 wide, so it ends with min.x at −8.312 and its centre at −7.312; y stays 3.
		Global.moveToEdge(box, Global.Where.Left, null);
		Assert.Equal(-halfWidth, box.renderer.bounds.min.x, 3);
		Assert.Equal(3, box.transform.position.y);
		GameObject label = new GameObject("Label");
		// The label has no renderer. Placed right of the box its x becomes 8.312 − (−6.312) ≈
		// 14.623, and a later move to the left edge without a reference leaves it there.
		Global.moveToEdge(label, Global.Where.Right, box);
		Assert.Equal(halfWidth - box.renderer.bounds.max.x, label.transform.position.x, 3);
		Global.moveToEdge(label, Global.Where.Left, null);
		Assert.Equal(halfWidth - box.renderer.bounds.max.x, label.transform.position.x, 3);
	}
}
