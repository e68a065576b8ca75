using UnityEngine;

public class MoreGamesBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// NGUI sends OnClick when this object's collider is tapped.
	/// </summary>
	public void OnClick() {
		print("moar gamez!");
		Global.moreGames();
	}
}
