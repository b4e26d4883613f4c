/*
 * A single Handler field holds the subscribers. OnLoggingImpression copies it and, if it is set,
 * calls it with the stored sender and a new ImpressionEventArgs. __IsEmpty reports when Handler is
 * null, so a caller can tell when no subscriber remains.
 */
using System;
using Java.Interop;
using Android.Runtime;

namespace Com.Facebook.Ads {

	/// <summary>
	/// The Java-callable listener behind the Impression event: Java calls onLoggingImpression and
	/// the handlers get the sender given at creation.
	/// </summary>
	[global::Android.Runtime.Register ("mono/com/facebook/ads/ImpressionListenerImplementor")]
	internal sealed partial class IImpressionListenerImplementor : global::Java.Lang.Object, IImpressionListener {

		object sender;

		/// <summary>
		/// The Java peer is created and its constructor finished first, so Handle is valid before
		/// the sender is kept.
		/// </summary>
		public IImpressionListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/facebook/ads/ImpressionListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
			this.sender = sender;
		}

#pragma warning disable 0649
		public EventHandler<ImpressionEventArgs> Handler;
#pragma warning restore 0649

		public void OnLoggingImpression (global::Com.Facebook.Ads.IAd p0)
		{
			// Local copy, so a concurrent removal between the check and the call cannot lead to a
			// call on null.
			var __h = Handler;
			if (__h != null)
				__h (sender, new ImpressionEventArgs (p0));
		}

		internal static bool __IsEmpty (IImpressionListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
