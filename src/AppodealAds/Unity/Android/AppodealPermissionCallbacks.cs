/*
 * Bridges Java callbacks to C#: the proxy stands in for the named Java callback interface, and
 * each response method forwards the integer result to the listener supplied at construction.
 */
using UnityEngine;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Android
{
	public class AppodealPermissionCallbacks: AndroidJavaProxy {
		private IPermissionGrantedListener listener;

		internal AppodealPermissionCallbacks(IPermissionGrantedListener listener) : base("com.appodeal.ads.utils.PermissionsHelper$AppodealPermissionCallbacks") {
			this.listener = listener;
		}

		/// <summary>
		/// Called from the Java side by method name, so these names must match the interface's
		/// methods.
		/// </summary>
		void writeExternalStorageResponse(int result) {
			listener.writeExternalStorageResponse (result);
		}

		void accessCoarseLocationResponse(int result) {
			listener.accessCoarseLocationResponse (result);
		}
	}
}
