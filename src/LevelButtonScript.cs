/*
 * Level-select button that shows its number and locks itself when that number exceeds the saved
 * levelMax (default 1), dimming to half alpha and disabling the button; LockLevel reruns on each
 * enable so newly unlocked levels appear.
 */
using UnityEngine;

public class LevelButtonScript : MonoBehaviour {
	
	public int LevelName;
	public GameObject Lock;
	public GameObject Label;
	
	private bool LevelLocked = true;
	
	// Use this for initialization
	void Start () {
		Label.GetComponent<UILabel>().text = "" + LevelName;
		LockLevel();
	}
	
	void OnEnable()
	{
		LockLevel();
	}
	
	public void LockLevel()
	{
		var sprite = this.gameObject.GetComponent<UI2DSprite>();
		var button = this.gameObject.GetComponent<UIButton>();
		
		if(LevelName > PlayerPrefs.GetInt("levelMax", 1))
		{
			LevelLocked = true;
			sprite.alpha = 0.5f;
            button.enabled = false;
		}
		else
		{
			LevelLocked = false;
			sprite.alpha = 1.0f;
			button.enabled = true;
		}
	}
	
	public void LoadLevel()
	{
        if (!LevelLocked)
        {
            Global.level = LevelName;
            MenuManager.Instance.LoadLevel(LevelName);
        }
	}
}
