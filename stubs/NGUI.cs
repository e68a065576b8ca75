// Stand-ins for the NGUI widgets the scripts use: nothing is drawn; the example reads their state.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = string.Empty;
}

public class UI2DSprite : MonoBehaviour {
	public float alpha = 1f;
}

public class UITexture : MonoBehaviour {
	public Texture mainTexture;
}

public class UIButton : MonoBehaviour {
	/// <summary>The handler the scene binds to the button.</summary>
	public System.Action onClick;

	/// <summary>Host side: a player's tap; a disabled button ignores it.</summary>
	public bool Tap() {
		if(!enabled) return false;
		if(onClick != null) onClick();
		return true;
	}
}
