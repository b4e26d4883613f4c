// Stand-in for Android.Content: contexts, intents with their extras and flags, the package manager
// (reading the app's manifest) and the app's resources (read from its Resources/ folder).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Host;
using Android.Views;

namespace Android.Content
{
	public partial class Context : Java.Lang.Object
	{
		public const string ConnectivityService = "connectivity";
		public const string LayoutInflaterService = "layout_inflater";
		public const string WindowService = "window";
		public const string InputMethodService = "input_method";

		public Context() { }
		protected Context(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public virtual Res.Resources Resources => Res.Resources.Instance;
		public virtual Context ApplicationContext => AndroidHost.ApplicationContext;
		public virtual Context BaseContext => this;
		public virtual string PackageName => AppResources.Manifest.Package;
		public virtual PM.PackageManager PackageManager => PM.PackageManager.Instance;
		public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

		public string GetString(int resId) => Resources.GetString(resId);

		public virtual Java.Lang.Object GetSystemService(string name)
		{
			// "window" and "input_method" fall to the default and give null here, unlike Android,
			// which returns a window manager and an input method manager for them.
			switch (name)
			{
				case ConnectivityService: return new Android.Net.ConnectivityManager();
				case LayoutInflaterService: return LayoutInflater.From(this);
				default: return null;
			}
		}

		public virtual void StartActivity(Intent intent) => AndroidHost.StartActivity(this, intent);

		public void StartActivity(Type type) => StartActivity(new Intent(this, type));

		/// <summary>
		/// The attrs are ignored and the array is empty, unlike Android, which fills it from the
		/// current theme, so its GetResourceId always gives back defValue.
		/// </summary>
		public Res.TypedArray ObtainStyledAttributes(int[] attrs) => new Res.TypedArray();
	}

	public partial class ContextWrapper : Context
	{
		public ContextWrapper() { }
		protected ContextWrapper(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public partial class ContentResolver : Java.Lang.Object { }

	public interface IDialogInterface : Android.Runtime.IJavaObject
	{
		void Dismiss();
		void Cancel();
	}

	public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

	public partial class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; }
	}

	[Flags]
	public enum ActivityFlags
	{
		NoHistory = 0x40000000,
		SingleTop = 0x20000000,
		NewTask = 0x10000000,
		ClearTop = 0x04000000,
		ReorderToFront = 0x00020000,
		ClearTask = 0x00008000,
	}

	public partial class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		readonly Dictionary<string, object> extras = new Dictionary<string, object>();

		public Intent() { }
		public Intent(Context packageContext, Type type) { Component = type; }
		public Intent(string action) { Action = action; }
		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent(Intent other)
		{
			Component = other.Component; Action = other.Action; Data = other.Data; Type = other.Type; Flags = other.Flags;
			foreach (var kv in other.extras) extras[kv.Key] = kv.Value;
		}

		/// <summary>The activity class this intent names, or null for an intent to another app.</summary>
		public Type Component { get; set; }
		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string Type { get; set; }
		public ActivityFlags Flags { get; set; }
		public IReadOnlyDictionary<string, object> ExtrasMap => extras;

		public Intent SetClass(Context packageContext, Type type) { Component = type; return this; }
		public Intent SetType(string type) { Type = type; return this; }
		public Intent SetAction(string action) { Action = action; return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

		public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
		public Intent PutExtra(string name, bool value) { extras[name] = value; return this; }
		public Intent PutExtra(string name, int value) { extras[name] = value; return this; }
		public Intent PutExtra(string name, long value) { extras[name] = value; return this; }
		public Intent PutExtra(string name, Intent value) { extras[name] = value; return this; }
		public Intent PutExtra(string name, string[] value) { extras[name] = value; return this; }
		public Intent PutStringArrayListExtra(string name, IList<string> value) { extras[name] = value?.ToList(); return this; }

		public bool HasExtra(string name) => extras.ContainsKey(name);
		public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v as string : null;
		public bool GetBooleanExtra(string name, bool defaultValue) => extras.TryGetValue(name, out var v) && v is bool b ? b : defaultValue;
		public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
		public long GetLongExtra(string name, long defaultValue) => extras.TryGetValue(name, out var v) && v is long l ? l : defaultValue;
		public IList<string> GetStringArrayListExtra(string name) => extras.TryGetValue(name, out var v) ? v as IList<string> : null;
		public string[] GetStringArrayExtra(string name) => extras.TryGetValue(name, out var v) ? v as string[] : null;
		public Intent GetParcelableExtraIntent(string name) => extras.TryGetValue(name, out var v) ? v as Intent : null;

		public static Intent CreateChooser(Intent target, string title)
		{
			var chooser = new Intent(ActionChooser);
			chooser.PutExtra(ExtraIntent, target);
			chooser.PutExtra(ExtraTitle, title);
			return chooser;
		}

		/// <summary>
		/// The text is a space-separated list of action, component, data, type and every extra with
		/// its value, unlike Android's "Intent { act=... }" form, which hides extra values; nested
		/// intents are shown in braces and string lists in brackets.
		/// </summary>
		public override string ToString()
		{
			var parts = new List<string>();
			if (Action != null) parts.Add("action=" + Action);
			if (Component != null) parts.Add("component=" + Component.Name);
			if (Data != null) parts.Add("data=" + Data);
			if (Type != null) parts.Add("type=" + Type);
			foreach (var kv in extras)
				parts.Add(kv.Key + "=" + (kv.Value is Intent i ? "{" + i + "}" : kv.Value is IEnumerable<string> l && !(kv.Value is string) ? "[" + string.Join(",", l) + "]" : kv.Value));
			return string.Join(" ", parts);
		}
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges
	{
		Keyboard = 0x10,
		KeyboardHidden = 0x20,
		Orientation = 0x80,
		ScreenLayout = 0x100,
		ScreenSize = 0x400,
	}

	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, Sensor = 4 }

	public partial class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; set; }
		public string VersionName { get; set; }
		public int VersionCode { get; set; }
	}

	public enum PackageInfoFlags { None = 0 }

	/// <summary>Answers from the app's own AndroidManifest.xml.</summary>
	public partial class PackageManager : Java.Lang.Object
	{
		public static readonly PackageManager Instance = new PackageManager();

		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
		{
			var m = AppResources.Manifest;
			// Only the app's own package, as named in its manifest, is known here: any other name
			// throws NameNotFoundException, unlike Android, which answers for every installed
			// package.
			if (packageName != m.Package)
				throw new NameNotFoundException(packageName);
			return new PackageInfo { PackageName = m.Package, VersionName = m.VersionName, VersionCode = m.VersionCode };
		}

		public PackageInfo GetPackageInfo(string packageName, int flags) => GetPackageInfo(packageName, (PackageInfoFlags)flags);

		public partial class NameNotFoundException : Java.Lang.Exception
		{
			public NameNotFoundException(string name) : base(name) { }
		}
	}
}

namespace Android.Content.Res
{
	using Android.Graphics.Drawables;

	public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }

	public partial class Configuration : Java.Lang.Object
	{
		public Orientation Orientation { get; set; }
		public int ScreenWidthDp { get; set; }
		public int ScreenHeightDp { get; set; }
	}

	public partial class ColorStateList : Java.Lang.Object
	{
		public Android.Graphics.Color DefaultColor { get; set; }
		public string Name { get; set; }
	}

	public partial class TypedArray : Java.Lang.Object
	{
		public int GetResourceId(int index, int defValue) => defValue;
		public void Recycle() { }
	}

	/// <summary>The app's resources, read from its Resources/ folder by the names its R gives.</summary>
	public partial class Resources : Java.Lang.Object
	{
		public static readonly Resources Instance = new Resources();

		public partial class NotFoundException : Java.Lang.Exception
		{
			public NotFoundException(string message) : base(message) { }
		}

		public Android.Util.DisplayMetrics DisplayMetrics => new Android.Util.DisplayMetrics
		{
			Density = AndroidHost.Density,
			WidthPixels = AndroidHost.ScreenWidth,
			HeightPixels = AndroidHost.ScreenHeight,
		};

		public Configuration Configuration => new Configuration
		{
			Orientation = AndroidHost.ScreenWidth > AndroidHost.ScreenHeight ? Orientation.Landscape : Orientation.Portrait,
			ScreenWidthDp = (int)(AndroidHost.ScreenWidth / AndroidHost.Density),
			ScreenHeightDp = (int)(AndroidHost.ScreenHeight / AndroidHost.Density),
		};

		public string GetString(int id) => AppResources.GetString(id);

		public string GetText(int id) => AppResources.GetString(id);

		public Drawable GetDrawable(int id) => AppResources.GetDrawable(id);

		public ColorStateList GetColorStateList(int id) => AppResources.GetColorStateList(id);

		public string GetResourceEntryName(int id) => AppResources.NameOf(id) ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
	}
}
