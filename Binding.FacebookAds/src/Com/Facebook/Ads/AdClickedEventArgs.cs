/*
 * Carries the ad that Java reported as clicked to AdClicked handlers, and exposes it read-only as
 * P0.
 */
using System;
using Java.Interop;
using Android.Runtime;

namespace Com.Facebook.Ads {

	// event args for com.facebook.ads.AdListener.onAdClicked
	public partial class AdClickedEventArgs : global::System.EventArgs {

		public AdClickedEventArgs (global::Com.Facebook.Ads.IAd p0)
		{
			this.p0 = p0;
		}

		global::Com.Facebook.Ads.IAd p0;
		public global::Com.Facebook.Ads.IAd P0 {
			get { return p0; }
		}
	}
}
