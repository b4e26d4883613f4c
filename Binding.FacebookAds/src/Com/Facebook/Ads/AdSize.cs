/*
 * Exposes two static AdSize values from the Java class as properties. Each getter looks up its
 * static field ID on first use and caches it in a static IntPtr. It then reads the field through
 * class_ref and wraps the returned reference as a managed AdSize. The class itself is resolved
 * once and shared by both getters and ThresholdClass.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Facebook.Ads {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.facebook.ads']/class[@name='AdSize']"
	[global::Android.Runtime.Register ("com/facebook/ads/AdSize", DoNotGenerateAcw=true)]
	public partial class AdSize : global::Java.Lang.Object {

		/// <summary>
		/// Zero until BannerHeight50 is first read; from then on it holds the field ID, so later
		/// reads skip GetStaticFieldID.
		/// </summary>
		static IntPtr BANNER_HEIGHT_50_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.facebook.ads']/class[@name='AdSize']/field[@name='BANNER_HEIGHT_50']"
		[Register ("BANNER_HEIGHT_50")]
		public static global::Com.Facebook.Ads.AdSize BannerHeight50 {
			get {
				if (BANNER_HEIGHT_50_jfieldId == IntPtr.Zero)
					BANNER_HEIGHT_50_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BANNER_HEIGHT_50", "Lcom/facebook/ads/AdSize;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, BANNER_HEIGHT_50_jfieldId);
				// TransferLocalRef hands the local reference from GetStaticObjectField to the
				// wrapper, which becomes responsible for releasing it.
				return global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.AdSize> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr BANNER_HEIGHT_90_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.facebook.ads']/class[@name='AdSize']/field[@name='BANNER_HEIGHT_90']"
		[Register ("BANNER_HEIGHT_90")]
		public static global::Com.Facebook.Ads.AdSize BannerHeight90 {
			get {
				if (BANNER_HEIGHT_90_jfieldId == IntPtr.Zero)
					BANNER_HEIGHT_90_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BANNER_HEIGHT_90", "Lcom/facebook/ads/AdSize;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, BANNER_HEIGHT_90_jfieldId);
				// Same ownership handoff as BannerHeight50: the wrapper takes the local reference
				// it is given.
				return global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.AdSize> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Shared cache behind class_ref. The first access finds the class, and every later field
		/// read and ThresholdClass reuse it.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/facebook/ads/AdSize", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (AdSize); }
		}

		/// <summary>
		/// The runtime uses this to wrap a Java AdSize reference, for example the one each static
		/// getter returns.
		/// </summary>
		protected AdSize (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
