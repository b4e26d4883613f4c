/*
 * Carries both arguments of Java's onError to Error handlers, exposing the failing ad as P0 and
 * the AdError as P1, read-only.
 */
using System;
using Java.Interop;
using Android.Runtime;

namespace Com.Facebook.Ads {

	// event args for com.facebook.ads.AdListener.onError
	public partial class ErrorEventArgs : global::System.EventArgs {

		public ErrorEventArgs (global::Com.Facebook.Ads.IAd p0, global::Com.Facebook.Ads.AdError p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		global::Com.Facebook.Ads.IAd p0;
		public global::Com.Facebook.Ads.IAd P0 {
			get { return p0; }
		}

		global::Com.Facebook.Ads.AdError p1;
		public global::Com.Facebook.Ads.AdError P1 {
			get { return p1; }
		}
	}
}
