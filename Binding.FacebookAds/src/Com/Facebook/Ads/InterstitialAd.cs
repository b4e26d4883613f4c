/*
 * Wraps a Java interstitial ad object so C# code can construct it, load and show it, check whether
 * it has loaded, destroy it, and attach listeners. Calls go one way through the public members:
 * each looks up its JNI method ID once, caches it in a static field, and calls the Java method.
 * The other way, Java can call back into a managed subclass through the static n_ methods, which
 * find the managed wrapper and run its virtual member. The Impression event sits on top of
 * SetImpressionListener, keeping one weakly held listener object shared by its add and remove
 * paths.
 */
using Android.Runtime;
using System;

namespace Com.Facebook.Ads
{
	[global::Android.Runtime.Register ("com/facebook/ads/InterstitialAd", DoNotGenerateAcw=true)]
	public partial class InterstitialAd : global::Java.Lang.Object, global::Com.Facebook.Ads.IAd
	{
		/// <summary>
		/// Cache for the Java class reference; class_ref fills it on first use through FindClass,
		/// and every method ID lookup in this class goes through class_ref.
		/// </summary>
		new internal static IntPtr java_class_handle;
		internal new static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/facebook/ads/InterstitialAd", ref java_class_handle);
			}
		}

		/// <summary>
		/// Used by each member to pick the call style. When the runtime type is exactly
		/// InterstitialAd, the call is virtual. For a managed subclass, the call is non-virtual on
		/// this class, so base calls from an override reach the Java code instead of looping back
		/// into the override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (InterstitialAd); }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer decides whether this wrapper takes ownership
		/// of that reference or leaves it with the caller.
		/// </summary>
		protected InterstitialAd (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Constructor method ID, looked up on first direct construction and reused after.
		/// </summary>
		private static IntPtr id_ctor_Landroid_content_Context_Ljava_lang_String_;

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.facebook.ads']/class[@name='InterstitialAd']/constructor[@name='InterstitialAd' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
		[Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public unsafe InterstitialAd (global::Android.Content.Context p0, string p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java peer is already bound to this object, so no second
			// Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			// The managed string becomes a Java local reference; the finally block deletes it
			// whether construction succeeds or throws.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				// Argument order must match the constructor signature: the context first, then the
				// string.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				// A managed subclass is created by its own runtime type, so its Java peer class is
				// the one built, not the plain base class.
				if (GetType () != typeof (InterstitialAd)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Ljava/lang/String;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					// The handle is set before FinishCreateInstance runs the Java constructor, so
					// the new Java object is already tied to this wrapper.
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Ljava/lang/String;)V", __args);
					return;
				}

				// Reached only for an exact InterstitialAd; the constructor ID is fetched once and
				// cached.
				if (id_ctor_Landroid_content_Context_Ljava_lang_String_ == IntPtr.Zero)
					id_ctor_Landroid_content_Context_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Ljava/lang/String;)V");
				// TransferLocalRef hands the returned local reference to this wrapper to manage.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Ljava_lang_String_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Ljava_lang_String_, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// cb_ holds the delegate Java calls into; id_ holds the cached Java method ID. Every
		/// wrapped member below uses the same pair.
		/// </summary>
		private static Delegate cb_isAdLoaded;
		private static IntPtr id_isAdLoaded;

		/// <summary>
		/// Named in the Register attribute on IsAdLoaded; builds the Java-to-managed delegate once
		/// and returns the cached one after.
		/// </summary>
		static Delegate GetIsAdLoadedHandler ()
		{
			if (cb_isAdLoaded == null)
				cb_isAdLoaded = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsAdLoaded);
			return cb_isAdLoaded;
		}

		/// <summary>
		/// Entry point from Java: finds the managed wrapper for native__this without taking
		/// ownership, then reads the virtual property, so a subclass override supplies the answer.
		/// </summary>
		static bool n_IsAdLoaded (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Facebook.Ads.InterstitialAd __this = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.InterstitialAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsAdLoaded;
		}

		public virtual bool IsAdLoaded {
			
			[global::Android.Runtime.Register ("isAdLoaded", "()Z", "GetIsAdLoadedHandler")]
			get {
				// The ID is looked up against this class once; later calls reuse it.
				if (id_isAdLoaded == IntPtr.Zero)
					id_isAdLoaded = JNIEnv.GetMethodID (class_ref, "isAdLoaded", "()Z");
				try {

					// For example, with a subclass MyAd, GetType() is MyAd, not InterstitialAd, so
					// the non-virtual branch runs and looks up the method ID on ThresholdClass on
					// every call, because that branch keeps no cache.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod  (Handle, id_isAdLoaded);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isAdLoaded", "()Z"));
				} finally {
				}
			}
		}

		private static Delegate cb_destroy;
		private static IntPtr id_destroy;

		static Delegate GetDestroyHandler ()
		{
			if (cb_destroy == null)
				cb_destroy = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Destroy);
			return cb_destroy;
		}

		/// <summary>
		/// Dispatches a Java destroy call to the managed virtual Destroy, so a subclass override
		/// runs.
		/// </summary>
		static void n_Destroy (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Facebook.Ads.InterstitialAd __this = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.InterstitialAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Destroy ();
		}

		[global::Android.Runtime.Register ("destroy", "()V", "GetDestroyHandler")]
		public virtual void Destroy ()
		{
			if (id_destroy == IntPtr.Zero)
				id_destroy = JNIEnv.GetMethodID (class_ref, "destroy", "()V");
			try {

				// Same virtual or non-virtual choice as IsAdLoaded.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_destroy);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "destroy", "()V"));
			} finally {
			}
		}

		private static Delegate cb_loadAd;
		private static IntPtr id_loadAd;

		static Delegate GetLoadAdHandler ()
		{
			if (cb_loadAd == null)
				cb_loadAd = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_LoadAd);
			return cb_loadAd;
		}

		/// <summary>
		/// Dispatches a Java loadAd call to the managed virtual LoadAd.
		/// </summary>
		static void n_LoadAd (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Facebook.Ads.InterstitialAd __this = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.InterstitialAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.LoadAd ();
		}

		[global::Android.Runtime.Register ("loadAd", "()V", "GetLoadAdHandler")]
		public virtual void LoadAd ()
		{
			if (id_loadAd == IntPtr.Zero)
				id_loadAd = JNIEnv.GetMethodID (class_ref, "loadAd", "()V");
			try {

				// Same dispatch rule: virtual for the exact type, non-virtual on ThresholdClass
				// for subclasses.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_loadAd);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "loadAd", "()V"));
			} finally {
			}
		}

		private static Delegate cb_setAdListener_Lcom_facebook_ads_InterstitialAdListener_;
		private static IntPtr id_setAdListener_Lcom_facebook_ads_InterstitialAdListener_;

		static Delegate GetSetAdListener_Lcom_facebook_ads_InterstitialAdListener_Handler ()
		{
			if (cb_setAdListener_Lcom_facebook_ads_InterstitialAdListener_ == null)
				cb_setAdListener_Lcom_facebook_ads_InterstitialAdListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetAdListener_Lcom_facebook_ads_InterstitialAdListener_);
			return cb_setAdListener_Lcom_facebook_ads_InterstitialAdListener_;
		}

		static void n_SetAdListener_Lcom_facebook_ads_InterstitialAdListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Facebook.Ads.InterstitialAd __this = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.InterstitialAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The listener reference from Java is wrapped without taking ownership before it is
			// passed to the managed override.
			global::Com.Facebook.Ads.IInterstitialAdListener p0 = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.IInterstitialAdListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetAdListener (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.facebook.ads']/class[@name='InterstitialAd']/method[@name='setAdListener' and count(parameter)=1 and parameter[1][@type='com.facebook.ads.InterstitialAdListener']]"
		[global::Android.Runtime.Register ("setAdListener", "(Lcom/facebook/ads/InterstitialAdListener;)V", "GetSetAdListener_Lcom_facebook_ads_InterstitialAdListener_Handler")]
		public virtual unsafe void SetAdListener (global::Com.Facebook.Ads.IInterstitialAdListener p0)
		{
			if (id_setAdListener_Lcom_facebook_ads_InterstitialAdListener_ == IntPtr.Zero)
				id_setAdListener_Lcom_facebook_ads_InterstitialAdListener_ = JNIEnv.GetMethodID (class_ref, "setAdListener", "(Lcom/facebook/ads/InterstitialAdListener;)V");
			try {
				JValue* __args = stackalloc JValue [1];
				// The listener goes to Java as its object reference.
				__args [0] = new JValue (p0);

				// Virtual call for the exact type, non-virtual for subclasses, as in the other
				// members.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setAdListener_Lcom_facebook_ads_InterstitialAdListener_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAdListener", "(Lcom/facebook/ads/InterstitialAdListener;)V"), __args);
			} finally {
			}
		}

		private static Delegate cb_setImpressionListener_Lcom_facebook_ads_ImpressionListener_;
		private static IntPtr id_setImpressionListener_Lcom_facebook_ads_ImpressionListener_;

		static Delegate GetSetImpressionListener_Lcom_facebook_ads_ImpressionListener_Handler ()
		{
			if (cb_setImpressionListener_Lcom_facebook_ads_ImpressionListener_ == null)
				cb_setImpressionListener_Lcom_facebook_ads_ImpressionListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetImpressionListener_Lcom_facebook_ads_ImpressionListener_);
			return cb_setImpressionListener_Lcom_facebook_ads_ImpressionListener_;
		}

		static void n_SetImpressionListener_Lcom_facebook_ads_ImpressionListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Facebook.Ads.InterstitialAd __this = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.InterstitialAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Facebook.Ads.IImpressionListener p0 = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.IImpressionListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetImpressionListener (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.facebook.ads']/class[@name='InterstitialAd']/method[@name='setImpressionListener' and count(parameter)=1 and parameter[1][@type='com.facebook.ads.ImpressionListener']]"
		[global::Android.Runtime.Register ("setImpressionListener", "(Lcom/facebook/ads/ImpressionListener;)V", "GetSetImpressionListener_Lcom_facebook_ads_ImpressionListener_Handler")]
		public virtual unsafe void SetImpressionListener (global::Com.Facebook.Ads.IImpressionListener p0)
		{
			if (id_setImpressionListener_Lcom_facebook_ads_ImpressionListener_ == IntPtr.Zero)
				id_setImpressionListener_Lcom_facebook_ads_ImpressionListener_ = JNIEnv.GetMethodID (class_ref, "setImpressionListener", "(Lcom/facebook/ads/ImpressionListener;)V");
			try {
				JValue* __args = stackalloc JValue [1];
				// A null listener becomes a null Java reference; the Impression remove path relies
				// on this to detach the listener.
				__args [0] = new JValue (p0);

				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setImpressionListener_Lcom_facebook_ads_ImpressionListener_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setImpressionListener", "(Lcom/facebook/ads/ImpressionListener;)V"), __args);
			} finally {
			}
		}

		private static Delegate cb_show;
		private static IntPtr id_show;

		static Delegate GetShowHandler ()
		{
			if (cb_show == null)
				cb_show = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Show);
			return cb_show;
		}

		/// <summary>
		/// Returns the managed Show result to Java, so a subclass override decides the returned
		/// boolean.
		/// </summary>
		static bool n_Show (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Facebook.Ads.InterstitialAd __this = global::Java.Lang.Object.GetObject<global::Com.Facebook.Ads.InterstitialAd> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Show ();
		}

		[global::Android.Runtime.Register ("show", "()Z", "GetShowHandler")]
		public virtual bool Show ()
		{
			if (id_show == IntPtr.Zero)
				id_show = JNIEnv.GetMethodID (class_ref, "show", "()Z");
			try {

				// Passes on the boolean returned by the Java show method unchanged.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_show);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "show", "()Z"));
			} finally {
			}
		}

		/// <summary>
		/// Shared by the add and remove paths of Impression, so both work on the same listener
		/// object without this wrapper keeping it alive.
		/// </summary>
		private WeakReference weak_implementor_SetImpressionListener;

		public event EventHandler<global::Com.Facebook.Ads.ImpressionEventArgs> Impression {
			add {
				// The listener object is made through __CreateIImpressionListenerImplementor and
				// registered with SetImpressionListener when none is held; otherwise the one still
				// reachable through the weak reference is reused, and the handler is added to it.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Facebook.Ads.IImpressionListener, global::Com.Facebook.Ads.IImpressionListenerImplementor> (
						ref weak_implementor_SetImpressionListener,
						__CreateIImpressionListenerImplementor,
						SetImpressionListener,
						__h => __h.Handler += value);
			}
			remove {
				// Removes the handler; once __IsEmpty reports no handlers left, the listener is
				// detached by calling SetImpressionListener with null.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Facebook.Ads.IImpressionListener, global::Com.Facebook.Ads.IImpressionListenerImplementor>(
						ref weak_implementor_SetImpressionListener,
						global::Com.Facebook.Ads.IImpressionListenerImplementor.__IsEmpty,
						__v => SetImpressionListener (null),
						__h => __h.Handler -= value);
			}
		}

		global::Com.Facebook.Ads.IImpressionListenerImplementor __CreateIImpressionListenerImplementor ()
		{
			// This ad instance is handed to the new listener object.
			return new global::Com.Facebook.Ads.IImpressionListenerImplementor (this);
		}
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.facebook.ads']/interface[@name='InterstitialAdListener']"
	[global::Android.Runtime.Register ("com/facebook/ads/InterstitialAdListener", "", "Com.Facebook.Ads.IInterstitialAdListenerInvoker")]
	public interface IInterstitialAdListener : global::Com.Facebook.Ads.IAdListener, global::Android.Runtime.IJavaObject, global::System.IDisposable
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.facebook.ads']/interface[@name='InterstitialAdListener']/method[@name='onInterstitialDismissed' and count(parameter)=1 and parameter[1][@type='com.facebook.ads.Ad']]"
		[global::Android.Runtime.Register ("onInterstitialDismissed", "(Lcom/facebook/ads/Ad;)V", "GetOnInterstitialDismissed_Lcom_facebook_ads_Ad_Handler:Com.Facebook.Ads.IInterstitialAdListenerInvoker, Binding.FacebookAds")]
		void OnInterstitialDismissed (global::Com.Facebook.Ads.IAd p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.facebook.ads']/interface[@name='InterstitialAdListener']/method[@name='onInterstitialDisplayed' and count(parameter)=1 and parameter[1][@type='com.facebook.ads.Ad']]"
		[global::Android.Runtime.Register ("onInterstitialDisplayed", "(Lcom/facebook/ads/Ad;)V", "GetOnInterstitialDisplayed_Lcom_facebook_ads_Ad_Handler:Com.Facebook.Ads.IInterstitialAdListenerInvoker, Binding.FacebookAds")]
		void OnInterstitialDisplayed (global::Com.Facebook.Ads.IAd p0);
	}
}
