/*
 * Chooses the client implementation, which here is always the Android one.
 */
using AppodealAds.Unity.Common;


using AppodealAds.Unity.Android;

namespace AppodealAds.Unity {
	internal class AppodealAdsClientFactory {
		internal static IAppodealAdsClient GetAppodealAdsClient() {
				return new AndroidAppodealClient ();
		}
	}
}
