// Stand-in for the in-house ad service: no server. A banner request is answered at once with a blank
// placeholder image of the asked size and a link on the placeholder portal domain.
using System;
using UnityEngine;
using MG.Events;

namespace MG.Enums {
	public enum BannerSize { Square, Banner }
}

namespace MG.Events {
	public class EventBannerArgs : EventArgs {
		public Texture2D Image;
		public string ClickURL;
	}
}

namespace MG.Utils {
	public class Singleton<T> where T : class, new() {
		static T instance;
		public static T Instance {
			get {
				if(instance == null) instance = new T();
				return instance;
			}
		}
	}
}

public class MoreGamers {
	public static event EventHandler<EventBannerArgs> OnBannerReceived;
	/// <summary>Host side: false when the service has no ad to give, so no banner arrives.</summary>
	public static bool fill = true;
	static int served;

	public void banner(MG.Enums.BannerSize size) {
		if(!fill) return;
		served++;
		Texture2D image = size == MG.Enums.BannerSize.Square ? new Texture2D(250, 250) : new Texture2D(320, 50);
		image.name = "HouseAd" + served;
		if(OnBannerReceived != null) OnBannerReceived(this, new EventBannerArgs { Image = image, ClickURL = FOG.API.PortalURL + "ad/" + served });
	}
}
