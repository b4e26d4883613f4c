/*
 * Managed view for the Java AdView: a RelativeLayout that is also an IAd. The three-argument
 * constructor creates the Java object; LoadAd and Destroy forward to Java methods, and
 * SetAdListener hands a listener to Java. The AdClicked, AdLoaded and Error events are built on
 * SetAdListener. They share one IAdListenerImplementor, held weakly in
 * weak_implementor_SetAdListener and made by __CreateIAdListenerImplementor with this view as
 * sender. Java method IDs are looked up on first use and cached in static fields. Each n_ method,
 * with its Get...Handler, lets a Java call of destroy, loadAd or setAdListener reach a managed
 * override.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Facebook.Ads {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.facebook.ads']/class[@name='AdView']"
	[global::Android.Runtime.Register ("com/facebook/ads/AdView", DoNotGenerateAcw=true)]
	public partial class AdView : global::Android.Widget.RelativeLayout, global::Com.Facebook.Ads.IAd {

		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/facebook/ads/AdView", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (AdView); }
		}

		/// <summary>
		/// The runtime calls this when it needs a managed object for an existing Java AdView, as
		/// the n_ callbacks do through GetObject.
		/// </summary>
		protected AdView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Landroid_content_Context_Ljava_lang_String_Lcom_facebook_ads_AdSize_;

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.facebook.ads']/class[@name='AdView']/constructor[@name='AdView' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.facebook.ads.AdSize']]"
		[Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;Lcom/facebook/ads/AdSize;)V", "")]
		public unsafe AdView (global::Android.Content.Context p0, string p1, global::Com.Facebook.Ads.AdSize p2)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object is already bound to this instance, so creating
			// a second one is skipped.
			if (Handle != IntPtr.Zero)
				return;

			// p1 becomes a Java string local reference; the finally block deletes it whether
			// construction succeeds, returns early or throws.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				// Stack-only argument block for the JNI calls below, in the order of the Java
				// constructor: context, string, size.
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (p2);
				// A managed subclass needs the Java class that matches its own type, so that
				// Java-side overrides route back to it. Only a plain AdView uses the cached AdView
				// constructor ID.
				if (GetType () != typeof (AdView)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Ljava/lang/String;Lcom/facebook/ads/AdSize;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					// Runs the Java constructor on the object started above; SetHandle has to come
					// first so that Handle is valid here.
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Ljava/lang/String;Lcom/facebook/ads/AdSize;)V", __args);
					return;
				}

				// The constructor ID is fetched only once and reused by later plain AdView
				// constructions.
				if (id_ctor_Landroid_content_Context_Ljava_lang_String_Lcom_facebook_ads_AdSize_ == IntPtr.Zero)
					id_ctor_Landroid_content_Context_Ljava_lang_String_Lcom_facebook_ads_AdSize_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Ljava/lang/String;Lcom/facebook/ads/AdSize;)V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Ljava_lang_String_Lcom_facebook_ads_AdSize_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Ljava_lang_String_Lcom_facebook_ads_AdSize_, __args);
			} finally {
				// Runs on every path, including the subclass return, because the JValue slots hold
				// only the reference and Java no longer needs it after the constructor call.
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Built once by GetDestroyHandler; the static field keeps the delegate reachable while
		/// Java may call it.
		/// </summary>
		static Delegate cb_destroy;
		static IntPtr id_destroy;

		/// <summary>
		/// Named in Destroy's Register attribute, so the runtime can obtain the native callback for
		/// destroy. The delegate is created on the first call and reused afterwards.
		/// </summary>
		static Delegate GetDestroyHandler ()
		{
			if (cb_destroy == null)
				cb_destroy = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Destroy);
			return cb_destroy;
		}

		/// <summary>
		/// Entry from Java for destroy. It finds the managed AdView without taking ownership of the
		/// reference and calls the virtual Destroy, so a managed override runs.
		/// </summary>
		static void n_Destroy (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Facebook.Ads.AdView __this = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.AdView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Destroy ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.facebook.ads']/class[@name='AdView']/method[@name='destroy' and count(parameter)=0]"
		[Register ("destroy", "()V", "GetDestroyHandler")]
		public virtual unsafe void Destroy ()
		{
			// Cached after the first lookup; the subclass branch below looks its method up again
			// on each call.
			if (id_destroy == IntPtr.Zero)
				id_destroy = JNIEnv.GetMethodID (class_ref, "destroy", "()V");
			try {

				// For a plain AdView, a normal virtual call is made. For a managed subclass, the
				// call is non-virtual on the AdView class, so Java runs AdView's own destroy
				// rather than calling back into the managed override and looping.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_destroy);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "destroy", "()V"));
			} finally {
			}
		}

		static Delegate cb_loadAd;
		static IntPtr id_loadAd;

		static Delegate GetLoadAdHandler ()
		{
			if (cb_loadAd == null)
				cb_loadAd = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_LoadAd);
			return cb_loadAd;
		}

		/// <summary>
		/// Entry from Java for loadAd. It wraps the Java object without ownership and calls the
		/// virtual LoadAd, so a subclass override is reached.
		/// </summary>
		static void n_LoadAd (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Facebook.Ads.AdView __this = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.AdView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.LoadAd ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.facebook.ads']/class[@name='AdView']/method[@name='loadAd' and count(parameter)=0]"
		[Register ("loadAd", "()V", "GetLoadAdHandler")]
		public virtual unsafe void LoadAd ()
		{
			if (id_loadAd == IntPtr.Zero)
				id_loadAd = JNIEnv.GetMethodID (class_ref, "loadAd", "()V");
			try {

				// Same dispatch rule as Destroy: a virtual call for exactly AdView, and a
				// non-virtual call on the AdView class for subclasses to avoid re-entering the
				// override.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_loadAd);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "loadAd", "()V"));
			} finally {
			}
		}

		static Delegate cb_setAdListener_Lcom_facebook_ads_AdListener_;

		static Delegate GetSetAdListener_Lcom_facebook_ads_AdListener_Handler ()
		{
			if (cb_setAdListener_Lcom_facebook_ads_AdListener_ == null)
				cb_setAdListener_Lcom_facebook_ads_AdListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetAdListener_Lcom_facebook_ads_AdListener_);
			return cb_setAdListener_Lcom_facebook_ads_AdListener_;
		}

		/// <summary>
		/// Java's setAdListener reaching managed code. Both references stay owned by Java, so
		/// neither wrapper deletes them.
		/// </summary>
		static void n_SetAdListener_Lcom_facebook_ads_AdListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Facebook.Ads.AdView __this = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.AdView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Facebook.Ads.IAdListener p0 = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.IAdListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetAdListener (p0);
		}

		static IntPtr id_setAdListener_Lcom_facebook_ads_AdListener_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.facebook.ads']/class[@name='AdView']/method[@name='setAdListener' and count(parameter)=1 and parameter[1][@type='com.facebook.ads.AdListener']]"
		[Register ("setAdListener", "(Lcom/facebook/ads/AdListener;)V", "GetSetAdListener_Lcom_facebook_ads_AdListener_Handler")]
		public virtual unsafe void SetAdListener (global::Com.Facebook.Ads.IAdListener p0)
		{
			// Looked up once and cached in the static field; the remove accessors'
			// SetAdListener(null) calls use the same path.
			if (id_setAdListener_Lcom_facebook_ads_AdListener_ == IntPtr.Zero)
				id_setAdListener_Lcom_facebook_ads_AdListener_ = JNIEnv.GetMethodID (class_ref, "setAdListener", "(Lcom/facebook/ads/AdListener;)V");
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);

				// Virtual or non-virtual call chosen exactly as in Destroy, with the one-slot
				// argument block passed through.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setAdListener_Lcom_facebook_ads_AdListener_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAdListener", "(Lcom/facebook/ads/AdListener;)V"), __args);
			} finally {
			}
		}

		// The three events share one listener implementor: the first handler of any of them
		// creates it and registers it through SetAdListener; the listener is cleared only when
		// all three have no handlers left.
		WeakReference weak_implementor_SetAdListener;

		public event EventHandler<global::Com.Facebook.Ads.AdClickedEventArgs> AdClicked {
			add {
				// The add lambda runs against the implementor held in
				// weak_implementor_SetAdListener. A second AdClicked handler, or an AdLoaded
				// handler added later, reuses that listener without calling SetAdListener again.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Facebook.Ads.IAdListener, global::Com.Facebook.Ads.IAdListenerImplementor>(
						ref weak_implementor_SetAdListener,
						__CreateIAdListenerImplementor,
						SetAdListener,
						__h => __h.OnAdClickedHandler += value);
			}
			remove {
				// __IsEmpty checks all three handler fields. Removing the last AdClicked handler
				// while an Error handler remains therefore keeps the listener registered.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Facebook.Ads.IAdListener, global::Com.Facebook.Ads.IAdListenerImplementor>(
						ref weak_implementor_SetAdListener,
						global::Com.Facebook.Ads.IAdListenerImplementor.__IsEmpty,
						__v => SetAdListener (null),
						__h => __h.OnAdClickedHandler -= value);
			}
		}

		/// <summary>
		/// Handlers receive this AdView as sender and AdLoadedEventArgs holding the ad that Java
		/// passed to onAdLoaded.
		/// </summary>
		public event EventHandler<global::Com.Facebook.Ads.AdLoadedEventArgs> AdLoaded {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Facebook.Ads.IAdListener, global::Com.Facebook.Ads.IAdListenerImplementor>(
						ref weak_implementor_SetAdListener,
						__CreateIAdListenerImplementor,
						SetAdListener,
						__h => __h.OnAdLoadedHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Facebook.Ads.IAdListener, global::Com.Facebook.Ads.IAdListenerImplementor>(
						ref weak_implementor_SetAdListener,
						global::Com.Facebook.Ads.IAdListenerImplementor.__IsEmpty,
						__v => SetAdListener (null),
						__h => __h.OnAdLoadedHandler -= value);
			}
		}

		/// <summary>
		/// Error handlers get both the ad and the AdError in ErrorEventArgs; they share the same
		/// implementor and removal rule as the other two events.
		/// </summary>
		public event EventHandler<global::Com.Facebook.Ads.ErrorEventArgs> Error {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Facebook.Ads.IAdListener, global::Com.Facebook.Ads.IAdListenerImplementor>(
						ref weak_implementor_SetAdListener,
						__CreateIAdListenerImplementor,
						SetAdListener,
						__h => __h.OnErrorHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Facebook.Ads.IAdListener, global::Com.Facebook.Ads.IAdListenerImplementor>(
						ref weak_implementor_SetAdListener,
						global::Com.Facebook.Ads.IAdListenerImplementor.__IsEmpty,
						__v => SetAdListener (null),
						__h => __h.OnErrorHandler -= value);
			}
		}

		/// <summary>
		/// The implementor receives this ad view as its sender.
		/// </summary>
		global::Com.Facebook.Ads.IAdListenerImplementor __CreateIAdListenerImplementor ()
		{
			// Each call creates a new Java listener object; the event accessors pass this method
			// so it runs only when no implementor is held.
			return new global::Com.Facebook.Ads.IAdListenerImplementor (this);
		}
	}
}
