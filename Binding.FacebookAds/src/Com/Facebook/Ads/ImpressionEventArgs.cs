/*
 * Carries the ad from Java's onLoggingImpression to Impression handlers, and exposes it read-only
 * as P0.
 */
using System;
using Java.Interop;
using Android.Runtime;

namespace Com.Facebook.Ads {

	// event args for com.facebook.ads.ImpressionListener.onLoggingImpression
	public partial class ImpressionEventArgs : global::System.EventArgs {

		public ImpressionEventArgs (global::Com.Facebook.Ads.IAd p0)
		{
			this.p0 = p0;
		}

		global::Com.Facebook.Ads.IAd p0;
		public global::Com.Facebook.Ads.IAd P0 {
			get { return p0; }
		}
	}
}
