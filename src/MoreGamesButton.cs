/*
 * A Platform choice set in the inspector, plus an OpenStore handler that calls Global.moreGames.
 */
using UnityEngine;

public class MoreGamesButton : MonoBehaviour
{	
	public Platforms Platform;

	public enum Platforms
	{
		GooglePlay,
		Amazon,
		iTunes,
		WebPlayer,
		WindowsPhone,
	}

	public void OpenStore()
	{
		Global.moreGames ();
	}


}
