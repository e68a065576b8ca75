// Stand-in for the AdMob plugin: no ad network. After Init with an ad unit id an interstitial is
// ready at once; a shown one stays up until the player closes it or taps it (host side: Close, Tap).
using System;
using AdmobAdLib;

namespace AdmobAdLib {
	public enum InterstitialState { None, Ready }
}

public static class AdmobAdAgent {
	public static event Action OnReceiveAdInterstitial;
	public static event Action OnPresentScreenInterstitial;
	public static event Action OnDismissScreenInterstitial;
	public static event Action OnLeaveApplicationInterstitial;

	internal static void Received() { if(OnReceiveAdInterstitial != null) OnReceiveAdInterstitial(); }
	internal static void Presented() { if(OnPresentScreenInterstitial != null) OnPresentScreenInterstitial(); }
	internal static void Dismissed() { if(OnDismissScreenInterstitial != null) OnDismissScreenInterstitial(); }
	internal static void Left() { if(OnLeaveApplicationInterstitial != null) OnLeaveApplicationInterstitial(); }
}

public class AdmobAd {
	static AdmobAd instance;
	string adUnitId = string.Empty;
	InterstitialState interstitial;
	public bool showing { get; private set; }

	public static AdmobAd Instance() {
		if(instance == null) instance = new AdmobAd();
		return instance;
	}

	public void Init(string adUnitId) { this.adUnitId = adUnitId ?? string.Empty; }

	public void LoadInterstitialAd(bool testing) {
		if(adUnitId == string.Empty) return;
		interstitial = InterstitialState.Ready;
		AdmobAdAgent.Received();
	}

	public void ShowInterstitialAd() {
		if(interstitial != InterstitialState.Ready) return;
		interstitial = InterstitialState.None;
		showing = true;
		AdmobAdAgent.Presented();
	}

	/// <summary>Host side: the player closes the shown ad.</summary>
	public bool Close() {
		if(!showing) return false;
		showing = false;
		AdmobAdAgent.Dismissed();
		return true;
	}

	/// <summary>Host side: the player taps the shown ad, which leaves for its link and is then dismissed.</summary>
	public bool Tap() {
		if(!showing) return false;
		AdmobAdAgent.Left();
		return Close();
	}
}
