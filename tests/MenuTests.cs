/*
 * Walks the menus and the level flow: Play from the main menu, the paged level select with locked
 * levels, loading and reloading levels, the win and game-over screens, the interstitial schedule,
 * the back key and props that reset themselves. Unlock restarts the scene with a stored levelMax.
 * The helpers judge the scene by which named objects Find returns and by how many objects carry
 * the Level and Player tags.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	/// <summary>
	/// GameObject.Find gives null for a missing object, and a UnityEngine.Object converts to false
	/// when null.
	/// </summary>
	static bool Shown(string name) { return GameObject.Find(name); }
	static string LevelLabel() { return Find("Level Label").GetComponent<UILabel>().text; }
	static int Tagged(string tag) { return Engine.Scene().Count(g => g.tag == tag); }
	int InterstitialsShown() { return Events("(LevelGame) ExternalAds", "AdShown").Count; }
	void Unlock(int levelMax) { Start(s => PlayerPrefs.SetInt("levelMax", levelMax)); }

	[Fact]
	public void PlayWithOnlyLevelOneOpenLoadsItAndOtherwiseOpensTheLevelSelect()
	{
		Start();
		Run("tap Play", "wait 0.1");
		Assert.False(Shown("MainMenu"));
		Assert.Equal("Level 1", LevelLabel());

		// With level 2 open, Play goes to the level select instead, and no level is loaded yet.
		Unlock(2);
		Run("tap Play");
		Assert.True(Shown("LevelSelect"));
		Assert.Equal(0, Tagged("Level"));
	}

	[Fact]
	public void LevelSelectPagesShowOneGroupEachAndAnAdOnlyWhenNotComingFromTheMainMenu()
	{
		Unlock(2);
		Run("tap Play");
		Assert.Equal(0, InterstitialsShown());
		Assert.True(Shown("LevelPage1"));
		// Three Next taps from page 1 stop at page 3, so Next does not go past the last page.
		Run("tap Next", "tap Next", "tap Next");
		Assert.Equal(3, Scene.Menu.LevelPage);
		Assert.True(Shown("LevelPage3") && !Shown("LevelPage1") && !Shown("LevelPage2"));
		Run("tap Back");
		Assert.True(Shown("LevelPage2") && !Shown("LevelPage3"));

		Run("tap Back", "tap Level 1", "wait 0.1");
		Assert.True(Shown("Tutorial"));
		// Leaving Game Over for the level select also hides the tutorial, and it shows the first
		// interstitial, since this visit did not come from the main menu.
		Run("crash", "tap Game Over Levels");
		Assert.True(Shown("LevelSelect") && !Shown("GameOverScreen") && !Shown("Tutorial"));
		Assert.Equal(1, InterstitialsShown());
	}

	[Fact]
	public void LevelButtonsDimLockedLevelsRecheckEachShowingAndOnlyOpenOnesLoad()
	{
		Unlock(2);
		Run("tap Play");
		// Level 3 is above levelMax 2, so its button is dimmed to alpha 0.5 and disabled; neither
		// calling LoadLevel directly nor tapping it loads the level.
		Assert.Equal("3", Find("Level 3").GetComponent<LevelButtonScript>().Label.GetComponent<UILabel>().text);
		Assert.Equal(0.5f, Find("Level 3").GetComponent<UI2DSprite>().alpha);
		Assert.False(Find("Level 3").GetComponent<UIButton>().enabled);
		Find("Level 3").GetComponent<LevelButtonScript>().LoadLevel();
		Run("tap Level 3", "wait 0.1");
		Assert.Equal(0, Tagged("Level"));

		// Winning level 2 raises levelMax to 3, and returning to the select redraws the level 3
		// button at full alpha.
		Run("tap Level 2", "wait 0.1", "finish", "tap Win Levels");
		Assert.Equal(1f, Find("Level 3").GetComponent<UI2DSprite>().alpha);
		Run("tap Level 3", "wait 0.1");
		Assert.Equal(3, Global.level);
		Assert.Equal("Level 3", LevelLabel());
	}

	[Fact]
	public void LoadingALevelReplacesTheOldLevelAndMotorcycleAndHidesTheLoadScreenAFrameLater()
	{
		Unlock(2);
		Run("tap Play", "tap Level 1", "wait 0.1", "crash", "tap Game Over Levels", "tap Level 2");
		// Straight after the tap the load screen is still up while the new level and exactly one
		// motorcycle, at (−6, 1, 0), are in place; one frame later it is gone.
		Assert.True(Shown("LoadScreen"));
		Assert.Equal("Level2(Clone)", GameObject.FindGameObjectWithTag("Level").name);
		Assert.Equal(1, Tagged("Level"));
		Assert.Equal(1, Tagged("Player"));
		Assert.Equal(new Vector3(-6, 1, 0), GameObject.FindGameObjectWithTag("Player").transform.position);
		Assert.Equal("Level 2", LevelLabel());
		Run("wait 0.02");
		Assert.False(Shown("LoadScreen"));
	}

	[Fact]
	public void EachDeathsForAdThRetryShowsAnInterstitialAnotherLevelResetsTheCountAndOnDieShowsOneAtIt()
	{
		Start();
		Run("tap Play", "ad close");
		// After the interstitial from Play, four crash-and-retry rounds show none, and the fifth
		// shows the second.
		for (int i = 0; i < 4; i++) Run("crash", "tap Retry");
		Assert.Equal(1, InterstitialsShown());
		Run("crash", "tap Retry");
		Assert.Equal(2, InterstitialsShown());

		Run("ad close");
		for (int i = 0; i < 4; i++) Run("crash", "tap Retry");
		// Four rounds leave the count one short; loading another level resets it, so four more
		// rounds still show nothing.
		Scene.Menu.LoadLevel(2);
		Run("wait 0.1");
		for (int i = 0; i < 4; i++) Run("crash", "tap Retry");
		Assert.Equal(2, InterstitialsShown());

		// Lowering deathsForAd to 4 makes the next crash show an interstitial at once, before any
		// Retry.
		Scene.Menu.deathsForAd = 4;
		Run("crash");
		Assert.Equal(3, InterstitialsShown());
	}

	[Fact]
	public void ACrashShowsTheGameOverScreenAndReportsWhereThePlayerFailed()
	{
		Start();
		Run("tap Play", "wait 0.1", "crash");
		Assert.True(Shown("GameOverScreen"));
		Assert.False(Shown("Tutorial"));
		// The label is the player's position in the stub's Vector3 format, with one decimal per
		// axis.
		Assert.Equal("(-6.0, 1.0, 0.0)", Assert.Single(Events("(LevelGame) Player", "Failed"))["el"]);
	}

	[Fact]
	public void AWinUnlocksOnlyFromTheFrontierLevelAndHidesNextLevelAtTwenty()
	{
		Start();
		// Level 1 is the frontier, so winning it raises levelMax to 2, and the win brings the
		// second interstitial; replaying level 1 raises nothing.
		Run("tap Play", "ad close", "wait 0.1", "finish");
		Assert.True(Shown("WinScreen") && Shown("NextLevel"));
		Assert.Equal(2, PlayerPrefs.GetInt("levelMax"));
		Assert.Equal(2, InterstitialsShown());
		Run("tap Restart", "wait 0.1", "finish");
		Assert.Equal(2, PlayerPrefs.GetInt("levelMax"));

		Unlock(20);
		// Two Next taps reach page 3, where level 20 sits; winning it stores 21 and hides
		// NextLevel.
		Run("tap Play", "tap Next", "tap Next", "tap Level 20", "wait 0.1", "finish");
		Assert.True(Shown("WinScreen") && !Shown("NextLevel"));
		Assert.Equal(21, PlayerPrefs.GetInt("levelMax"));
	}

	[Fact]
	public void NextLevelLoadsTheFollowingLevelAndPastTwentyTheMainMenu()
	{
		Start();
		Run("tap Play", "wait 0.1", "finish", "tap NextLevel", "wait 0.1");
		Assert.Equal("Level 2", LevelLabel());
		Assert.Equal("Level2(Clone)", GameObject.FindGameObjectWithTag("Level").name);

		// With the level number forced to 20, LoadNextLevel goes to the main menu rather than to a
		// level 21.
		Scene.Menu._LevelNumber = 20;
		Run("finish");
		Scene.Menu.LoadNextLevel();
		Assert.True(Shown("MainMenu") && !Shown("WinScreen"));
	}

	[Fact]
	public void InLevelMenuRemovesTheMotorcycleForTheLevelSelectAndRestartReloadsTheLevel()
	{
		Start();
		Run("tap Play", "wait 0.1", "tap Restart", "wait 0.1");
		Assert.Equal("Level 1", LevelLabel());
		Assert.Equal(1, Tagged("Level"));
		// Tapping Menu from inside a level removes the motorcycle and the in-game GUI.
		Run("tap Menu");
		Assert.False(Shown("InGameGUI"));
		Assert.Equal(0, Tagged("Player"));
		Assert.True(Shown("LevelSelect"));
	}

	[Fact]
	public void BackKeyLeavesWinAndGameOverForTheLevelSelectTurnsBackPagesAndQuitsFromTheFirstAndTheMainMenu()
	{
		Start();
		// Escape on the main menu asks the app to quit; the restart in Unlock clears that request
		// again, as the later false shows.
		Run("escape");
		Assert.True(Engine.quitRequested);

		Unlock(2);
		Run("tap Play", "tap Level 1", "wait 0.1", "finish", "escape");
		Assert.True(Shown("LevelSelect") && !Shown("WinScreen"));
		Run("tap Level 1", "wait 0.1", "crash", "escape");
		Assert.True(Shown("LevelSelect") && !Shown("GameOverScreen"));
		// On page 2 the back key only turns back to page 1; only on page 1 does it quit.
		Run("tap Next", "escape");
		Assert.Equal(1, Scene.Menu.LevelPage);
		Assert.False(Engine.quitRequested);
		Run("escape");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void APropStopsAndGoesBackToItsStartingPoseEveryResetTimerEvenFromTheOrigin()
	{
		Start();
		Run("tap Play", "ad close", "wait 0.1");
		// The crate's starting pose is (3, 0.5, 0), as the check after the reset shows; the ball
		// is added at the origin with a Rigidbody and ResetDynamicObject.
		GameObject crate = Find("Crate");
		GameObject ball = new GameObject("Ball");
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<ResetDynamicObject>();
		foreach (GameObject prop in new[] { crate, ball })
		{
			prop.transform.position = new Vector3(9, -2, 0);
			prop.rigidbody.velocity = new Vector3(1, 0, 0);
		}
		// At 4.5 seconds both props are still moving; by 5.5 both are back at their starting poses
		// with zero velocity, and the ball is back at the origin.
		Run("wait 4.5");
		Assert.Equal(new Vector3(1, 0, 0), crate.rigidbody.velocity);
		Run("wait 1");
		Assert.Equal(new Vector3(3, 0.5f, 0), crate.transform.position);
		Assert.Equal(Vector3.zero, crate.rigidbody.velocity);
		Assert.Equal(Vector3.zero, ball.transform.position);
		Assert.Equal(Vector3.zero, ball.rigidbody.velocity);
	}
}
