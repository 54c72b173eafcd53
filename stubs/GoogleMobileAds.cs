// A plain stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no ad network is reached.
// LoadAd marks an ad loaded, a loaded banner shows at once, and an interstitial's Show prints which
// ad was shown and clears it until the next LoadAd.
using System;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build () {
				return new AdRequest ();
			}
		}
	}

	public enum AdSize { SmartBanner }
	public enum AdPosition { Bottom }

	public class BannerView {
		readonly string adUnitId;
		readonly AdPosition position;

		public BannerView (string adUnitId, AdSize size, AdPosition position) {
			this.adUnitId = adUnitId;
			this.position = position;
		}

		public void LoadAd (AdRequest request) {
			Console.WriteLine ("ad: banner " + adUnitId + " loaded and shown at the " + position);
		}
	}

	public class InterstitialAd {
		readonly string adUnitId;
		bool loaded;

		public InterstitialAd (string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request) {
			loaded = true;
		}

		public bool IsLoaded () {
			return loaded;
		}

		public void Show () {
			Console.WriteLine ("ad: interstitial " + adUnitId + " shown");
			loaded = false;
		}
	}
}
