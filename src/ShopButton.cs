using UnityEngine;

/// <summary>
/// One store icon of the branding bar: its texture, its store link and whether it is shown.
/// </summary>
[System.Serializable]
public class ShopButton
{
	public Texture buttonTex;
	public string buttonURL;
	public bool showButton;

	public ShopButton(Texture tex, string url, bool show)
	{
		buttonTex = tex;
		buttonURL = url;
		showButton = show;
	}
}
