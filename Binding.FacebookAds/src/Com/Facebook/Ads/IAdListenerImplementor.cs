/*
 * Java calls OnAdClicked, OnAdLoaded or OnError on this object. Each one copies its handler field
 * and, if it is set, invokes it with the stored sender and new event args. AdView's event
 * accessors add to and remove from these fields, and __IsEmpty tells them when to unregister.
 */
using System;
using Java.Interop;
using Android.Runtime;

namespace Com.Facebook.Ads {

	/// <summary>
	/// The Java-callable listener behind the AdClicked, AdLoaded and Error events; one instance
	/// serves all three, each with its own handler list.
	/// </summary>
	[global::Android.Runtime.Register ("mono/com/facebook/ads/AdListenerImplementor")]
	internal sealed partial class IAdListenerImplementor : global::Java.Lang.Object, IAdListener {

		object sender;

		/// <summary>
		/// Creates the Java peer of the registered class with its no-argument constructor;
		/// FinishCreateInstance completes it before the sender is stored.
		/// </summary>
		public IAdListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/facebook/ads/AdListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
			this.sender = sender;
		}

#pragma warning disable 0649
		public EventHandler<AdClickedEventArgs> OnAdClickedHandler;
#pragma warning restore 0649

		public void OnAdClicked (global::Com.Facebook.Ads.IAd p0)
		{
			// Copying to a local first means a handler removed between the null check and the call
			// cannot cause a call on null.
			var __h = OnAdClickedHandler;
			if (__h != null)
				__h (sender, new AdClickedEventArgs (p0));
		}
#pragma warning disable 0649
		public EventHandler<AdLoadedEventArgs> OnAdLoadedHandler;
#pragma warning restore 0649

		public void OnAdLoaded (global::Com.Facebook.Ads.IAd p0)
		{
			var __h = OnAdLoadedHandler;
			if (__h != null)
				__h (sender, new AdLoadedEventArgs (p0));
		}
#pragma warning disable 0649
		public EventHandler<ErrorEventArgs> OnErrorHandler;
#pragma warning restore 0649

		public void OnError (global::Com.Facebook.Ads.IAd p0, global::Com.Facebook.Ads.AdError p1)
		{
			var __h = OnErrorHandler;
			if (__h != null)
				__h (sender, new ErrorEventArgs (p0, p1));
		}

		/// <summary>
		/// True only when all three fields are null. The remove accessors use this to decide when
		/// to call SetAdListener(null).
		/// </summary>
		internal static bool __IsEmpty (IAdListenerImplementor value)
		{
			return value.OnAdClickedHandler == null && value.OnAdLoadedHandler == null && value.OnErrorHandler == null;
		}
	}
}
