/*
 * Lets managed code call a Java AdListener it did not create. OnAdClicked, OnAdLoaded and OnError
 * each fetch their Java method ID on first use and cache it per instance, pack the arguments into
 * stack JValues and make a virtual JNI call. The static n_ methods work the other way: from the
 * JNI environment and raw references, they find the managed IAdListener and call its method. Each
 * Get...Handler builds and caches the delegate for its n_ method.
 */
using System;
using Java.Interop;
using Android.Runtime;

namespace Com.Facebook.Ads {

	/// <summary>
	/// Wraps a Java AdListener for managed callers, and holds the callbacks Java uses to reach a
	/// managed implementation of onAdClicked, onAdLoaded and onError.
	/// </summary>
	[global::Android.Runtime.Register ("com/facebook/ads/AdListener", DoNotGenerateAcw=true)]
	internal class IAdListenerInvoker : global::Java.Lang.Object, IAdListener {

		/// <summary>
		/// Resolved once when the type is initialised; every instance copies it into class_ref.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/facebook/ads/AdListener");

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IAdListenerInvoker); }
		}

		/// <summary>
		/// Per-instance copy of java_class_ref, read by ThresholdClass and by all three GetMethodID
		/// lookups.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// The runtime wraps a Java AdListener handle through this; transfer decides whether the
		/// wrapper owns that reference.
		/// </summary>
		public IAdListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
			this.class_ref = java_class_ref;
		}

		/// <summary>
		/// Kept in a static field so the native-callable delegate stays reachable after it is
		/// handed out.
		/// </summary>
		static Delegate cb_onAdClicked_Lcom_facebook_ads_Ad_;

		/// <summary>
		/// Creates, on its first call, a native-callable delegate over
		/// n_OnAdClicked_Lcom_facebook_ads_Ad_, and returns the same delegate on later calls.
		/// </summary>
		static Delegate GetOnAdClicked_Lcom_facebook_ads_Ad_Handler ()
		{
			if (cb_onAdClicked_Lcom_facebook_ads_Ad_ == null)
				cb_onAdClicked_Lcom_facebook_ads_Ad_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnAdClicked_Lcom_facebook_ads_Ad_);
			return cb_onAdClicked_Lcom_facebook_ads_Ad_;
		}

		static void n_OnAdClicked_Lcom_facebook_ads_Ad_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer leaves both Java references with the caller, so the wrappers built
			// here never delete them.
			global::Com.Facebook.Ads.IAdListener __this = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.IAdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Facebook.Ads.IAd p0 = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.IAd> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Dispatches through the interface, so the managed implementation for that Java object
			// handles onAdClicked.
			__this.OnAdClicked (p0);
		}

		/// <summary>
		/// Unlike the static delegates, this ID is per instance: each invoker looks it up once for
		/// itself.
		/// </summary>
		IntPtr id_onAdClicked_Lcom_facebook_ads_Ad_;
		public unsafe void OnAdClicked (global::Com.Facebook.Ads.IAd p0)
		{
			if (id_onAdClicked_Lcom_facebook_ads_Ad_ == IntPtr.Zero)
				id_onAdClicked_Lcom_facebook_ads_Ad_ = JNIEnv.GetMethodID (class_ref, "onAdClicked", "(Lcom/facebook/ads/Ad;)V");
			// One slot per Java parameter, matching the descriptor (Lcom/facebook/ads/Ad;)V.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// A plain virtual call, so the Java class that implements the interface receives
			// onAdClicked.
			JNIEnv.CallVoidMethod (Handle, id_onAdClicked_Lcom_facebook_ads_Ad_, __args);
		}

		static Delegate cb_onAdLoaded_Lcom_facebook_ads_Ad_;

		static Delegate GetOnAdLoaded_Lcom_facebook_ads_Ad_Handler ()
		{
			if (cb_onAdLoaded_Lcom_facebook_ads_Ad_ == null)
				cb_onAdLoaded_Lcom_facebook_ads_Ad_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnAdLoaded_Lcom_facebook_ads_Ad_);
			return cb_onAdLoaded_Lcom_facebook_ads_Ad_;
		}

		static void n_OnAdLoaded_Lcom_facebook_ads_Ad_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Mirrors the onAdClicked callback: both references are wrapped without ownership,
			// then the managed OnAdLoaded runs.
			global::Com.Facebook.Ads.IAdListener __this = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.IAdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Facebook.Ads.IAd p0 = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.IAd> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnAdLoaded (p0);
		}

		IntPtr id_onAdLoaded_Lcom_facebook_ads_Ad_;
		public unsafe void OnAdLoaded (global::Com.Facebook.Ads.IAd p0)
		{
			if (id_onAdLoaded_Lcom_facebook_ads_Ad_ == IntPtr.Zero)
				id_onAdLoaded_Lcom_facebook_ads_Ad_ = JNIEnv.GetMethodID (class_ref, "onAdLoaded", "(Lcom/facebook/ads/Ad;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Virtual call with the single ad argument, made after the ID is cached on first use.
			JNIEnv.CallVoidMethod (Handle, id_onAdLoaded_Lcom_facebook_ads_Ad_, __args);
		}

		static Delegate cb_onError_Lcom_facebook_ads_Ad_Lcom_facebook_ads_AdError_;

		static Delegate GetOnError_Lcom_facebook_ads_Ad_Lcom_facebook_ads_AdError_Handler ()
		{
			if (cb_onError_Lcom_facebook_ads_Ad_Lcom_facebook_ads_AdError_ == null)
				cb_onError_Lcom_facebook_ads_Ad_Lcom_facebook_ads_AdError_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnError_Lcom_facebook_ads_Ad_Lcom_facebook_ads_AdError_);
			return cb_onError_Lcom_facebook_ads_Ad_Lcom_facebook_ads_AdError_;
		}

		/// <summary>
		/// Same as the other callbacks but with two references, the ad and the AdError, each
		/// wrapped without ownership before OnError is called.
		/// </summary>
		static void n_OnError_Lcom_facebook_ads_Ad_Lcom_facebook_ads_AdError_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Facebook.Ads.IAdListener __this = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.IAdListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Facebook.Ads.IAd p0 = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.IAd> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Facebook.Ads.AdError p1 = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.AdError> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnError (p0, p1);
		}

		IntPtr id_onError_Lcom_facebook_ads_Ad_Lcom_facebook_ads_AdError_;
		public unsafe void OnError (global::Com.Facebook.Ads.IAd p0, global::Com.Facebook.Ads.AdError p1)
		{
			if (id_onError_Lcom_facebook_ads_Ad_Lcom_facebook_ads_AdError_ == IntPtr.Zero)
				id_onError_Lcom_facebook_ads_Ad_Lcom_facebook_ads_AdError_ = JNIEnv.GetMethodID (class_ref, "onError", "(Lcom/facebook/ads/Ad;Lcom/facebook/ads/AdError;)V");
			// Two slots in the order of the descriptor: the ad first, then the error.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_onError_Lcom_facebook_ads_Ad_Lcom_facebook_ads_AdError_, __args);
		}
	}
}
