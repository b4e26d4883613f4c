// Stand-in for the Java side of the Audience Network ad SDK (com.facebook.ads: InterstitialAd,
// AdView, AdSize), the ad service the binding Binding.FacebookAds calls through JNIEnv. Plain: no network.
// loadAd reports the ad loaded to its listener through the main looper after the call returns;
// a loaded banner shows its ad as a line of text inside itself; show puts the interstitial on the
// screen (AndroidHost.Interstitials) and reports the impression the same way; a tap on a loaded
// banner reports the click. What happened to each ad is kept in AdStandIn for tests (the app never
// reads it).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Com.Facebook.Ads.JavaSide
{
	/// <summary>Record of the ads the app made and what became of them; for tests.</summary>
	public static class AdStandIn
	{
		public const string Interstitial = "InterstitialAd";
		public const string Banner = "AdView";

		public sealed class AdRecord
		{
			internal AdRecord(string kind, string placementId, string size, IntPtr handle)
			{
				Kind = kind;
				PlacementId = placementId;
				Size = size;
				Handle = handle;
			}

			/// <summary>"InterstitialAd" or "AdView".</summary>
			public string Kind { get; }
			public string PlacementId { get; }
			/// <summary>The AdSize field name of a banner ("BANNER_HEIGHT_50"); null for an interstitial.</summary>
			public string Size { get; }
			/// <summary>The JNI handle; the binding object's Handle.</summary>
			public IntPtr Handle { get; }
			/// <summary>Times loadAd was called.</summary>
			public int LoadRequests { get; internal set; }
			/// <summary>Times the ad reported loaded.</summary>
			public int Loads { get; internal set; }
			public bool IsLoaded { get; internal set; }
			/// <summary>Times show() displayed the interstitial.</summary>
			public int Shows { get; internal set; }
			/// <summary>Impressions reported to the impression listener's side (counted even with no listener).</summary>
			public int Impressions { get; internal set; }
			/// <summary>Taps on the loaded banner.</summary>
			public int Clicks { get; internal set; }
			public bool IsDestroyed { get; internal set; }

			public override string ToString() =>
				$"{Kind} {PlacementId}{(Size == null ? "" : " " + Size)}: requests {LoadRequests}, loads {Loads}, shows {Shows}, impressions {Impressions}, clicks {Clicks}{(IsDestroyed ? ", destroyed" : IsLoaded ? ", loaded" : "")}";
		}

		static readonly object gate = new object();
		static readonly List<AdRecord> ads = new List<AdRecord>();

		internal static AdRecord Add(string kind, string placementId, string size, IntPtr handle)
		{
			var r = new AdRecord(kind, placementId, size, handle);
			lock (gate) ads.Add(r);
			return r;
		}

		internal static void Update(Action change)
		{
			lock (gate) change();
		}

		/// <summary>Every ad made since the last Reset, oldest first.</summary>
		public static IReadOnlyList<AdRecord> Ads { get { lock (gate) return ads.ToList(); } }

		public static IReadOnlyList<AdRecord> Interstitials => Ads.Where(a => a.Kind == Interstitial).ToList();

		public static IReadOnlyList<AdRecord> Banners => Ads.Where(a => a.Kind == Banner).ToList();

		/// <summary>The record of the ad with this handle (the binding object's Handle), or null.</summary>
		public static AdRecord Find(IntPtr handle) => Ads.LastOrDefault(a => a.Handle == handle);

		public static int Created => Ads.Count;
		public static int Loaded => Ads.Sum(a => a.Loads);
		public static int Shown => Ads.Sum(a => a.Shows);
		public static int Impressions => Ads.Sum(a => a.Impressions);
		public static int Clicks => Ads.Sum(a => a.Clicks);
		public static int Destroyed => Ads.Count(a => a.IsDestroyed);

		/// <summary>Forgets the records (between tests).</summary>
		public static void Reset()
		{
			lock (gate) ads.Clear();
		}
	}

	static class MainThread
	{
		/// <summary>Delivers on the main looper, after the current call has returned.</summary>
		public static void Post(Action action) => new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(action);
	}

	[JavaClass("com/facebook/ads/AdSize")]
	sealed class AdSize : JavaObject
	{
		[JavaField("BANNER_HEIGHT_50", "Lcom/facebook/ads/AdSize;")]
		static readonly AdSize BANNER_HEIGHT_50 = new AdSize("BANNER_HEIGHT_50", -1, 50);

		[JavaField("BANNER_HEIGHT_90", "Lcom/facebook/ads/AdSize;")]
		static readonly AdSize BANNER_HEIGHT_90 = new AdSize("BANNER_HEIGHT_90", -1, 90);

		AdSize() { }

		AdSize(string name, int width, int height)
		{
			Name = name;
			Width = width;
			Height = height;
		}

		public string Name { get; }
		/// <summary>In dp; -1 fills the parent's width.</summary>
		public int Width { get; }
		public int Height { get; }
	}

	[JavaClass("com/facebook/ads/InterstitialAd")]
	sealed class InterstitialAd : JavaObject
	{
		readonly object gate = new object();
		IntPtr context;
		IntPtr adListener;
		IntPtr impressionListener;
		bool loaded, shown, destroyed;
		int loadGeneration;
		AdStandIn.AdRecord record;

		InterstitialAd() { }

		[JavaMethod("<init>", "(Landroid/content/Context;Ljava/lang/String;)V")]
		void Init(IntPtr context, string placementId)
		{
			if (context == IntPtr.Zero)
				throw new Java.Lang.RuntimeException("java.lang.NullPointerException: context");
			this.context = context;
			record = AdStandIn.Add(AdStandIn.Interstitial, placementId, null, Handle);
		}

		[JavaMethod("setAdListener", "(Lcom/facebook/ads/InterstitialAdListener;)V")]
		void SetAdListener(IntPtr listener)
		{
			lock (gate) adListener = listener;
		}

		[JavaMethod("setImpressionListener", "(Lcom/facebook/ads/ImpressionListener;)V")]
		void SetImpressionListener(IntPtr listener)
		{
			lock (gate) impressionListener = listener;
		}

		[JavaMethod("loadAd", "()V")]
		void LoadAd()
		{
			int generation;
			lock (gate)
			{
				if (destroyed) return;
				loaded = false;
				shown = false;
				generation = ++loadGeneration;
			}
			AdStandIn.Update(() => record.LoadRequests++);
			MainThread.Post(() =>
			{
				IntPtr listener;
				lock (gate)
				{
					if (destroyed || generation != loadGeneration) return;
					loaded = true;
					listener = adListener;
				}
				AdStandIn.Update(() => { record.Loads++; record.IsLoaded = true; });
				if (listener != IntPtr.Zero)
					CallVoid(listener, "com/facebook/ads/InterstitialAdListener", "onAdLoaded", "(Lcom/facebook/ads/Ad;)V", new JValue(Handle));
			});
		}

		[JavaMethod("isAdLoaded", "()Z")]
		bool IsAdLoaded()
		{
			lock (gate) return loaded && !destroyed;
		}

		/// <summary>Displays a loaded interstitial once; false when none is loaded or it was already shown.</summary>
		[JavaMethod("show", "()Z")]
		bool Show()
		{
			lock (gate)
			{
				if (!loaded || destroyed || shown) return false;
				shown = true;
			}
			AdStandIn.Update(() => record.Shows++);
			Android.Host.AndroidHost.Interstitials.Add(record.PlacementId);
			MainThread.Post(() =>
			{
				IntPtr listener;
				lock (gate)
				{
					if (destroyed) return;
					listener = impressionListener;
				}
				AdStandIn.Update(() => record.Impressions++);
				if (listener != IntPtr.Zero)
					CallVoid(listener, "com/facebook/ads/ImpressionListener", "onLoggingImpression", "(Lcom/facebook/ads/Ad;)V", new JValue(Handle));
			});
			return true;
		}

		[JavaMethod("destroy", "()V")]
		void Destroy()
		{
			lock (gate)
			{
				destroyed = true;
				loaded = false;
				adListener = IntPtr.Zero;
				impressionListener = IntPtr.Zero;
			}
			AdStandIn.Update(() => { record.IsDestroyed = true; record.IsLoaded = false; });
		}
	}

	[JavaClass("com/facebook/ads/AdView", Super = "android/widget/RelativeLayout")]
	sealed class AdView : JavaObject
	{
		readonly object gate = new object();
		IntPtr adListener;
		bool loaded, destroyed;
		int loadGeneration;
		AdSize size;
		AdStandIn.AdRecord record;

		AdView() { }

		[JavaMethod("<init>", "(Landroid/content/Context;Ljava/lang/String;Lcom/facebook/ads/AdSize;)V")]
		void Init(IntPtr context, string placementId, AdSize adSize)
		{
			if (context == IntPtr.Zero)
				throw new Java.Lang.RuntimeException("java.lang.NullPointerException: context");
			size = adSize ?? throw new Java.Lang.RuntimeException("java.lang.NullPointerException: adSize");
			record = AdStandIn.Add(AdStandIn.Banner, placementId, adSize.Name, Handle);
			// The banner is a RelativeLayout on the Android side: it takes the context it was made
			// with and listens to taps on itself.
			var view = Peer<Android.Views.View>();
			if (view != null)
			{
				if (view.Context == null)
					view.Context = Java.Lang.Object.GetObject<Android.Content.Context>(context, JniHandleOwnership.DoNotTransfer);
				view.Click += (sender, e) => OnTap();
			}
		}

		[JavaMethod("setAdListener", "(Lcom/facebook/ads/AdListener;)V")]
		void SetAdListener(IntPtr listener)
		{
			lock (gate) adListener = listener;
		}

		[JavaMethod("loadAd", "()V")]
		void LoadAd()
		{
			int generation;
			lock (gate)
			{
				if (destroyed) return;
				generation = ++loadGeneration;
			}
			AdStandIn.Update(() => record.LoadRequests++);
			MainThread.Post(() =>
			{
				IntPtr listener;
				lock (gate)
				{
					if (destroyed || generation != loadGeneration) return;
					loaded = true;
					listener = adListener;
				}
				AdStandIn.Update(() => { record.Loads++; record.IsLoaded = true; });
				var view = Peer<Android.Views.ViewGroup>();
				if (view != null && view.ChildCount == 0)
					view.AddView(new Android.Widget.TextView(view.Context) { Text = "ad " + record.PlacementId + " " + size.Name });
				if (listener != IntPtr.Zero)
					CallVoid(listener, "com/facebook/ads/AdListener", "onAdLoaded", "(Lcom/facebook/ads/Ad;)V", new JValue(Handle));
			});
		}

		void OnTap()
		{
			IntPtr listener;
			lock (gate)
			{
				if (!loaded || destroyed) return;
				listener = adListener;
			}
			AdStandIn.Update(() => record.Clicks++);
			if (listener != IntPtr.Zero)
				CallVoid(listener, "com/facebook/ads/AdListener", "onAdClicked", "(Lcom/facebook/ads/Ad;)V", new JValue(Handle));
		}

		[JavaMethod("destroy", "()V")]
		void Destroy()
		{
			lock (gate)
			{
				destroyed = true;
				loaded = false;
				adListener = IntPtr.Zero;
			}
			AdStandIn.Update(() => { record.IsDestroyed = true; record.IsLoaded = false; });
		}
	}
}
