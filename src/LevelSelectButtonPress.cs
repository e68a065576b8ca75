/*
 * Menu button handlers: level select first hides the in-game GUI and destroys the tagged player
 * when found; restart defers to MenuManager.
 */
using UnityEngine;

public class LevelSelectButtonPress : MonoBehaviour {
	
	public void ButtonPress()
	{
		GameObject inGameGUI = GameObject.Find("InGameGUI");

		if(inGameGUI != null)
			inGameGUI.SetActive(false);
		
        GameObject player = GameObject.FindGameObjectWithTag("Player");

		if(player != null)
			Destroy(player.gameObject);

        MenuManager.Instance.LoadLevelSelect();
	}

	public void RestartPress()
	{
        MenuManager.Instance.Restart();
 	}
}
