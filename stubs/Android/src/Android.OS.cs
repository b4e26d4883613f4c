// Stand-in for Android.OS (bundles, handlers on the main looper, build version) and the small
// system services the app asks for (connectivity, system settings).
using System;
using System.Collections.Generic;
using Android.Host;

namespace Android.OS
{
	public partial class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public void PutString(string key, string value) => values[key] = value;
		public string GetString(string key) => values.TryGetValue(key, out var v) ? v as string : null;
		public void PutInt(string key, int value) => values[key] = value;
		public int GetInt(string key, int def = 0) => values.TryGetValue(key, out var v) && v is int i ? i : def;
		public void PutBoolean(string key, bool value) => values[key] = value;
		public bool GetBoolean(string key, bool def = false) => values.TryGetValue(key, out var v) && v is bool b ? b : def;
		public bool ContainsKey(string key) => values.ContainsKey(key);
	}

	public partial class Looper : Java.Lang.Object
	{
		public static Looper MainLooper { get; } = new Looper();
		public static Looper MyLooper() => MainLoop.IsUiThread ? MainLooper : null;
	}

	public partial class Handler : Java.Lang.Object
	{
		public Handler() { }
		/// <summary>
		/// The looper is ignored: Post and PostDelayed always queue on the main loop, whereas
		/// Android runs the action on the thread of the handler's own looper.
		/// </summary>
		public Handler(Looper looper) { }
		public bool Post(Action action) { MainLoop.Post(action); return true; }
		public bool PostDelayed(Action action, long delayMillis) { MainLoop.PostDelayed(action, delayMillis); return true; }
	}

	public enum BuildVersionCodes { IceCreamSandwich = 14, JellyBean = 16, Kitkat = 19, Lollipop = 21, M = 23 }

	public static partial class Build
	{
		public static partial class VERSION
		{
			/// <summary>
			/// Always reports Lollipop (API 21) and release 5.0, whereas Android reports the
			/// device's own API level and release.
			/// </summary>
			public static BuildVersionCodes SdkInt => BuildVersionCodes.Lollipop;
			public static string Release => "5.0";
		}
	}
}

namespace Android.Net
{
	public partial class Uri : Java.Lang.Object
	{
		readonly string value;
		Uri(string value) { this.value = value; }
		public static Uri Parse(string uriString) => new Uri(uriString);
		public override string ToString() => value;
	}

	public partial class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected { get; internal set; }
		public bool IsAvailable => IsConnected;
	}

	/// <summary>Connected unless the host says the phone is offline.</summary>
	public partial class ConnectivityManager : Java.Lang.Object
	{
		public NetworkInfo ActiveNetworkInfo => AndroidHost.Online ? new NetworkInfo { IsConnected = true } : null;
	}
}

namespace Android.Provider
{
	public static partial class Settings
	{
		public static partial class System
		{
			public const string ScreenBrightness = "screen_brightness";
			public const string ScreenBrightnessMode = "screen_brightness_mode";

			public static int GetInt(Android.Content.ContentResolver cr, string name)
			{
				lock (AndroidHost.SystemSettings)
				{
					if (AndroidHost.SystemSettings.TryGetValue(name, out var v)) return v;
				}
				throw new SettingNotFoundException(name);
			}

			public static int GetInt(Android.Content.ContentResolver cr, string name, int def)
			{
				lock (AndroidHost.SystemSettings)
					return AndroidHost.SystemSettings.TryGetValue(name, out var v) ? v : def;
			}

			public static bool PutInt(Android.Content.ContentResolver cr, string name, int value)
			{
				lock (AndroidHost.SystemSettings) AndroidHost.SystemSettings[name] = value;
				return true;
			}
		}

		public partial class SettingNotFoundException : Java.Lang.Exception
		{
			public SettingNotFoundException(string name) : base(name) { }
		}
	}
}

namespace Android.Util
{
	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3 }

	public partial class DisplayMetrics : Java.Lang.Object
	{
		public float Density { get; set; } = 3f;
		public int DensityDpi => (int)(Density * 160);
		public int WidthPixels { get; set; }
		public int HeightPixels { get; set; }
		/// <summary>
		/// Same as Density, so the user's font scale is ignored, unlike Android.
		/// </summary>
		public float ScaledDensity => Density;
	}

	public interface IAttributeSet
	{
		string GetAttributeValue(string ns, string name);
	}

	public static partial class Log
	{
		/// <summary>
		/// These write nothing and return 0, whereas Android writes to logcat and returns the
		/// number of bytes written.
		/// </summary>
		public static int Debug(string tag, string msg) => 0;
		public static int Info(string tag, string msg) => 0;
		public static int Error(string tag, string msg) => 0;
		public static int Warn(string tag, string msg) => 0;
	}
}

namespace Android.Text
{
	using System.Text;

	public interface ISpannable : Java.Lang.ICharSequence { }

	public enum SpanTypes { ExclusiveExclusive = 33, ExclusiveInclusive = 34, InclusiveExclusive = 17, InclusiveInclusive = 18 }

	public partial class SpannableStringBuilder : Java.Lang.Object, ISpannable
	{
		readonly StringBuilder text;
		public readonly List<(Java.Lang.Object What, int Start, int End)> Spans = new List<(Java.Lang.Object, int, int)>();

		public SpannableStringBuilder() { text = new StringBuilder(); }
		public SpannableStringBuilder(string value) { text = new StringBuilder(value ?? string.Empty); }

		public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
		{
			if (start < 0 || end > text.Length || start > end)
				throw new IndexOutOfRangeException($"setSpan ({start} ... {end}) ends beyond length {text.Length}");
			// The flags are not stored and Append never moves or widens a span, whereas Android
			// widens an inclusive span at the end of the text.
			Spans.Add((what, start, end));
		}

		public SpannableStringBuilder Append(string value) { text.Append(value); return this; }
		public int Length() => text.Length;
		public override string ToString() => text.ToString();
	}
}

namespace Android.Text.Style
{
	public partial class ImageSpan : Java.Lang.Object
	{
		public Android.Graphics.Drawables.Drawable Drawable { get; }
		public ImageSpan(Android.Content.Context context, int resourceId) { Drawable = context.Resources.GetDrawable(resourceId); }
		public override string ToString() => Drawable?.Name ?? "image";
	}
}

namespace Android.Preferences { internal static class NamespaceMarker { } }
namespace Android.Webkit { internal static class NamespaceMarker { } }
namespace Android.Database { internal static class NamespaceMarker { } }
namespace Android.Views.InputMethods { internal static class NamespaceMarker { } }

namespace Android
{
	public static partial class Resource
	{
		public static partial class Id
		{
			public const int Home = 16908332;
			public const int Text1 = 16908308;
		}

		public static partial class Style
		{
			public const int ThemeLight = 16973836;
			public const int ThemeTranslucentNoTitleBar = 16973840;
		}
	}
}
