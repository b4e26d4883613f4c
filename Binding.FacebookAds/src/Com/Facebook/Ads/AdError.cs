/*
 * Managed wrapper for the Java AdError class. It binds only the class handle and the handle-taking
 * constructor, so instances reach managed code when Java passes one in, as onError does.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Facebook.Ads {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.facebook.ads']/class[@name='AdError']"
	[global::Android.Runtime.Register ("com/facebook/ads/AdError", DoNotGenerateAcw=true)]
	public partial class AdError : global::Java.Lang.Object {

		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				// FindClass keeps the found class in java_class_handle, so the lookup runs once
				// and later reads reuse it.
				return JNIEnv.FindClass ("com/facebook/ads/AdError", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (AdError); }
		}

		/// <summary>
		/// The runtime uses this to wrap an existing Java reference; transfer says whether the
		/// wrapper owns it.
		/// </summary>
		protected AdError (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
