/*
 * Shows the current in-house ad on a UI texture, falling back to Global's rotating web ads, and
 * opens the matching store link when tapped. Start requests ads and schedules one more request
 * after a minute; FixedUpdate refreshes the texture and link each physics step; visitStore uses
 * the link or, when it is empty, Global.moreGames.
 */
using UnityEngine;
using System.Collections;

public class IHASquare : MonoBehaviour {
	
	public GameObject AdvertTexture;		
	
	private GameObject IASObject;
	
	private string StoreLink;	
	private bool IsReceivingAds;
	
	// Use this for initialization
	void Start () {
		Global.LoadInterstitial();
		StartCoroutine(RandomTimeForAdvert());
	}
	
	void FixedUpdate ()
	{
		//if the in-house server can provide an ad then we can proceed
		if (Global.getAdInfo() != null) {
			Texture NewAdTexture = Global.getAdInfo ().Image;
			Texture CurrentAdTexture = AdvertTexture.GetComponent<UITexture> ().mainTexture;
			// Treated as already shown when the texture is unchanged.
			bool hasBeenShownBefore = (CurrentAdTexture == NewAdTexture);
	        AdvertTexture.GetComponent<UITexture>().mainTexture = Global.getAdInfo().Image;		
			
			StoreLink = Global.getAdInfo().ClickURL;
			
			if(!hasBeenShownBefore)
			{			
				print ("Has not been shown before");
				Analytics.gua.sendEventHit((Global.myInstance.Game!=string.Empty?"("+Global.myInstance.Game+") ":string.Empty)+"InternalAds", "AdShown", StoreLink, Global.level < 1 ? Application.loadedLevel + Global.level : Global.level);
				hasBeenShownBefore = true;
			}			
		}
		else 
		{
			AdvertTexture.GetComponent<UITexture> ().mainTexture = Global.myInstance.webAds [Global.myInstance.webAd];
			StoreLink = "";
		}
	}
	
	public void visitStore()
	{
		if(StoreLink != "")
		{
			Application.OpenURL(StoreLink);
			Analytics.gua.sendEventHit((Global.myInstance.Game!=string.Empty?"("+Global.myInstance.Game+") ":string.Empty)+"InternalAds", "AdClicked", StoreLink, Global.level < 1 ? Application.loadedLevel + Global.level : Global.level);
		}
		else
		{
			Global.moreGames();
		}
		
	}

	/// <summary>
	/// Runs once: a single reload after 60 seconds, not a repeating timer.
	/// </summary>
	public static IEnumerator RandomTimeForAdvert() {
		yield return new WaitForSeconds(60);
		Global.LoadInterstitial();
	}

}
