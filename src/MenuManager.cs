/*
 * Moves the game between the main menu, a three-page level select, a loading screen, win and
 * game-over screens, and levels loaded from Resources. Awake publishes the component as the static
 * Instance. The highest unlocked level is kept in PlayerPrefs under "levelMax". deathToll counts
 * reloads of the same level, so Global shows an interstitial every deathsForAd restarts. Update
 * routes the Escape key back through the screens.
 */
using UnityEngine;
using System.Collections;
using AdmobAdLib;

public class MenuManager : MonoBehaviour
{
	/// <summary>
	/// Awake sets this, so the last instance to awake is the one referenced.
	/// </summary>
	public static MenuManager Instance;
	private int PlayFirstTime;

	public GameObject LevelPage1;
	public GameObject LevelPage2;
	public GameObject LevelPage3;
	public int LevelPage = 1;

	public GameObject _MainMenu;
	public GameObject _LevelSelect;
	public GameObject _LoadScreen;
	public GameObject _GameOverScreen;
	public GameObject _WinScreen;
	public GameObject _NextLevel;

	public GameObject _MotorCyclePrefab;

	public int _LevelNumber = 0;

	public int deathsForAd = 5;
	/// <summary>
	/// This counts consecutive LoadLevel calls with the same level number; loading a different
	/// level or winning resets it.
	/// </summary>
	private int deathToll = 0;

	private void Awake(){
		Instance = this;
	}

	// Use this for initialization
	void Start()
	{
		// This seeds levelMax to 1 on first launch, so OnPlay and OnWin always read a defined
		// value.
		if(!PlayerPrefs.HasKey("levelMax"))
		{
			PlayerPrefs.SetInt("levelMax",1);
			PlayerPrefs.Save();
		}

		PlayFirstTime = PlayerPrefs.GetInt("PlayFirstTime", 0);
	}

	public void LoadLevelSelect(){


		GameObject Tutorial = GameObject.Find ("Tutorial");

		//destroy tutorials
		if (Tutorial) {
			Tutorial.SetActive (false);
		}

		// An interstitial shows only when arriving from a screen other than the main menu.
		if(_MainMenu.activeInHierarchy==false)
		{
			Global.ShowInterstitial();
		}

		Global.level = 0;

		_WinScreen.SetActive (false);
		_GameOverScreen.SetActive (false);
		if (PlayFirstTime == 0) {
			PlayerPrefs.SetInt("PlayFirstTime", 1);
			_MainMenu.SetActive (false);
			_LevelSelect.SetActive (true);

		} else {
			_MainMenu.SetActive (false);
			_LevelSelect.SetActive (true);
		}
	}//end of load level select

	public void NextPage(){
		// LevelPage stays within 1 to 3 and is written to PlayerPrefs on each change.
		if (LevelPage < 3) {
			LevelPage ++;
			PlayerPrefs.SetInt("LevelPage",LevelPage);
			AdjustLevelSelection();
		}
	}
	public void LastPage(){
		if (LevelPage > 1) {
			LevelPage --;
			PlayerPrefs.SetInt("LevelPage",LevelPage);
			AdjustLevelSelection();
		}
	}

	public void AdjustLevelSelection(){
		if (LevelPage == 1) {
			LevelPage1.SetActive (true);
			LevelPage2.SetActive (false);
			LevelPage3.SetActive (false);
		}else if (LevelPage == 2) {
			LevelPage1.SetActive (false);
			LevelPage2.SetActive (true);
			LevelPage3.SetActive (false);
		} else {
			LevelPage1.SetActive (false);
			LevelPage2.SetActive (false);
			LevelPage3.SetActive (true);
		}
	}

	public void Restart(){
		LoadLevel (_LevelNumber);
	}

	public void LoadLevel(int levelNumber)
	{
		// With deathsForAd 5, after loading level 3 the fifth reload of level 3 brings deathToll
		// to 5, which shows an ad and resets it to 0.
		if (levelNumber != _LevelNumber)
		{
			deathToll = 0;
		}
		else
		{
			deathToll ++;
			if (deathToll >=  deathsForAd)
			{
				Global.ShowInterstitial();
				deathToll = 0;
			}							
		}

		// The loading screen goes up before the coroutine starts; the coroutine hides it when it
		// ends.
		_LoadScreen.SetActive(true);
		_GameOverScreen.SetActive(false);
		_LevelSelect.SetActive(false);
		_WinScreen.SetActive(false);
		StartCoroutine(LoadLevelCoroutine(levelNumber));
	}

	//load level according to level selected
	IEnumerator LoadLevelCoroutine(int levelNumber)
	{
		_LevelNumber = levelNumber;

		// Levels are prefabs named "Level" plus the number, for example Level7.
		GameObject level = Resources.Load("Level" + levelNumber) as GameObject;

		GameObject oldLevel = GameObject.FindGameObjectWithTag("Level");
		if(oldLevel)
		{
			Destroy(oldLevel);
		}

		GameObject oldPlayer = GameObject.FindGameObjectWithTag("Player");
		if(oldPlayer)
		{
			Destroy(oldPlayer);
		}

		// Destroy takes effect at the end of the frame, so waiting here stops the lookups below
		// from finding the old level's objects.
		yield return new WaitForEndOfFrame();

		Instantiate(level, Vector3.zero, Quaternion.identity);
		GameObject startPosition = GameObject.Find("StartPosition");
		// The new player takes the position and rotation of the new level's StartPosition object.
		GameObject player = Instantiate(_MotorCyclePrefab, startPosition.transform.position, startPosition.transform.rotation) as GameObject;

		GameObject levelLabel = GameObject.Find("Level Label");
		// A "Level Label" object with a UILabel component must exist in the scene.
		levelLabel.GetComponent<UILabel>().text = "Level " + _LevelNumber;

		_GameOverScreen.SetActive(false);
		_LevelSelect.SetActive(false);


		// The second wait keeps the loading screen up for one more frame after spawning.
		yield return new WaitForEndOfFrame();

		_LoadScreen.SetActive(false);
	}

	public void Crashed()
	{
		GameObject Tutorial = GameObject.Find ("Tutorial");
		//destroy tutorials
		if (Tutorial) {
			Tutorial.SetActive (false);
		}
		_GameOverScreen.SetActive(true);
	}

	public void Finished()
	{
		OnWin();

		_WinScreen.SetActive(true);

		// Level 20 is treated as the last level, so it gets no Next button.
		if (_LevelNumber < 20) {
			_NextLevel.SetActive (true);
		} else {
			_NextLevel.SetActive (false);
		}
	}

	public void LoadNextLevel()
	{
		_WinScreen.SetActive (false);
		if(_LevelNumber < 20)
		{
			LoadLevel(_LevelNumber + 1);
		}
		else
		{
			_MainMenu.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update()
	{
		// The ad-exit callback is assigned again on every frame.
		Global.myInstance.OnAdExit = OnAdExit;

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// We are at the win screen or the game over screen, go back to the level selection screen 
			if(_WinScreen.activeInHierarchy || _GameOverScreen.activeInHierarchy)
			{
				LoadLevelSelect();
			}
			// We are at the level selection screen, go back a page or quit
			else if(_LevelSelect.activeInHierarchy)
			{
				// Escape on the level select goes back a page, or quits from page 1.
				if (LevelPage > 1) {
					LastPage();
				}else{
					Application.Quit();
				}
			}
			else if(_MainMenu.activeInHierarchy)
			{
				Application.Quit();
			}
		}
	}

    public void OnDie(Vector3 where)
    {
		GameObject Tutorial = GameObject.Find ("Tutorial");
		//destroy tutorials
		if (Tutorial) {
			Tutorial.SetActive (false);
		}
        // This only checks deathToll; LoadLevel is what raises it.
        Global.OnPlayerFailed(where);

		if (deathToll >=  deathsForAd)
		{
			Global.ShowInterstitial();
			deathToll = 0;
		}
    }

    public void OnWin()
    {
		GameObject Tutorial = GameObject.Find ("Tutorial");
		//destroy tutorials
		if (Tutorial) {
			Tutorial.SetActive (false);
		}

		int last = PlayerPrefs.GetInt("levelMax");

		// levelMax rises only when the beaten level is at or past it. With levelMax 4, winning
		// level 4 sets it to 5; winning level 2 leaves it at 4.
		if(last <= _LevelNumber)
		{
			PlayerPrefs.SetInt("levelMax",Mathf.Max(last,_LevelNumber)+1);
			PlayerPrefs.Save();
		}

        deathToll = 0;
        Global.ShowInterstitial();
    }

    public void OnAdExit()
    {
        // After an ad closes, the next interstitial is requested with argument 1.
        Global.LoadInterstitial(1);
    }

    public void OnPlay()
    {
        // levelMax 1 means no level has been beaten, so play starts at level 1 without the
        // selection screen.
        if (PlayerPrefs.GetInt("levelMax", 1) == 1)
        {
            _MainMenu.SetActive(false);
            Global.ShowInterstitial();
            LoadLevel(1);
        }
        else
        {
            LoadLevelSelect();
        }
    }
}
