/*
 * Single-method counterpart of the ad listener invoker. OnLoggingImpression caches its method ID
 * per instance and calls Java with the ad in one JValue.
 * n_OnLoggingImpression_Lcom_facebook_ads_Ad_ maps a Java call back to the managed
 * IImpressionListener, and its Get...Handler creates that delegate once.
 */
using System;
using Java.Interop;
using Android.Runtime;

namespace Com.Facebook.Ads {

	/// <summary>
	/// Wraps a Java ImpressionListener for managed callers, and holds the callback Java uses to
	/// reach a managed implementation of onLoggingImpression.
	/// </summary>
	[global::Android.Runtime.Register ("com/facebook/ads/ImpressionListener", DoNotGenerateAcw=true)]
	internal class IImpressionListenerInvoker : global::Java.Lang.Object, IImpressionListener {

		/// <summary>
		/// Found once for the type and copied into each instance's class_ref by the constructor.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/facebook/ads/ImpressionListener");

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IImpressionListenerInvoker); }
		}

		IntPtr class_ref;

		/// <summary>
		/// Wraps a Java ImpressionListener handle; transfer says whether this wrapper owns the
		/// reference.
		/// </summary>
		public IImpressionListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
			this.class_ref = java_class_ref;
		}

		static Delegate cb_onLoggingImpression_Lcom_facebook_ads_Ad_;

		static Delegate GetOnLoggingImpression_Lcom_facebook_ads_Ad_Handler ()
		{
			if (cb_onLoggingImpression_Lcom_facebook_ads_Ad_ == null)
				cb_onLoggingImpression_Lcom_facebook_ads_Ad_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnLoggingImpression_Lcom_facebook_ads_Ad_);
			return cb_onLoggingImpression_Lcom_facebook_ads_Ad_;
		}

		static void n_OnLoggingImpression_Lcom_facebook_ads_Ad_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Neither reference is owned here: both wrappers use DoNotTransfer, leaving the Java
			// references with the caller.
			global::Com.Facebook.Ads.IImpressionListener __this = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.IImpressionListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Facebook.Ads.IAd p0 = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.IAd> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnLoggingImpression (p0);
		}

		/// <summary>
		/// Per-instance cache: zero until this invoker first calls OnLoggingImpression.
		/// </summary>
		IntPtr id_onLoggingImpression_Lcom_facebook_ads_Ad_;
		public unsafe void OnLoggingImpression (global::Com.Facebook.Ads.IAd p0)
		{
			if (id_onLoggingImpression_Lcom_facebook_ads_Ad_ == IntPtr.Zero)
				id_onLoggingImpression_Lcom_facebook_ads_Ad_ = JNIEnv.GetMethodID (class_ref, "onLoggingImpression", "(Lcom/facebook/ads/Ad;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Virtual call on the Java object with the ad as its only argument.
			JNIEnv.CallVoidMethod (Handle, id_onLoggingImpression_Lcom_facebook_ads_Ad_, __args);
		}
	}
}
