// Stand-in for the Android system around the app: the activity back stack and lifecycle, open
// dialogs, popups, toasts, intents sent to other apps, the screen size and the network. Its public
// methods are the small host API that tests and the device stand-in drive the app with.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
	public static class AndroidHost
	{
		/// <summary>
		/// The screen is a fixed 1080 by 1920 pixels at density 3 unless a test sets it, unlike a
		/// device, which reports its own display.
		/// </summary>
		public static int ScreenWidth { get; set; } = 1080;
		public static int ScreenHeight { get; set; } = 1920;
		public static float Density { get; set; } = 3f;

		/// <summary>Whether the phone has a network connection.</summary>
		public static bool Online { get; set; } = true;

		public static readonly Dictionary<string, int> SystemSettings = new Dictionary<string, int>();
		public static Context ApplicationContext => Application.Instance;

		static readonly List<Activity> backStack = new List<Activity>();
		static readonly HashSet<Activity> stopped = new HashSet<Activity>();
		static readonly List<Dialog> dialogs = new List<Dialog>();
		static readonly List<PopupWindow> popups = new List<PopupWindow>();
		static readonly ConditionalWeakTable<Activity, ViewGroup> drawers = new ConditionalWeakTable<Activity, ViewGroup>();

		public static readonly List<string> Toasts = new List<string>();
		public static readonly List<Intent> ExternalIntents = new List<Intent>();
		public static readonly List<Exception> Crashes = new List<Exception>();
		/// <summary>Interstitial ads put on the screen by the ad SDK stand-in (their placement ids).</summary>
		public static readonly List<string> Interstitials = new List<string>();
		static int shownToasts, shownIntents, shownCrashes, shownInterstitials;

		public static IReadOnlyList<Activity> BackStack => backStack.ToList();
		public static Activity Current => backStack.LastOrDefault();
		public static IReadOnlyList<Dialog> OpenDialogs => dialogs.ToList();
		public static IReadOnlyList<PopupWindow> OpenPopups => popups.ToList();

		/// <summary>Forgets every activity, dialog and message: a fresh phone for the next test.</summary>
		public static void Reset()
		{
			MainLoop.Clear();
			backStack.Clear();
			stopped.Clear();
			dialogs.Clear();
			popups.Clear();
			Toasts.Clear();
			ExternalIntents.Clear();
			Crashes.Clear();
			Interstitials.Clear();
			shownToasts = shownIntents = shownCrashes = shownInterstitials = 0;
			ScreenWidth = 1080;
			ScreenHeight = 1920;
			Online = true;
			SystemSettings.Clear();
			SystemSettings[Android.Provider.Settings.System.ScreenBrightness] = 128;
			MainLoop.Install();
		}

		static AndroidHost()
		{
			SystemSettings[Android.Provider.Settings.System.ScreenBrightness] = 128;
		}

		public static void ReportCrash(Exception ex)
		{
			if (ex is TargetInvocationException tie && tie.InnerException != null) ex = tie.InnerException;
			Crashes.Add(ex);
		}

		public static void ShowToast(string text) => Toasts.Add(text);

		public static void OpenDialog(Dialog d) { if (!dialogs.Contains(d)) dialogs.Add(d); }
		public static void CloseDialog(Dialog d) => dialogs.Remove(d);
		public static void OpenPopup(PopupWindow p) { if (!popups.Contains(p)) popups.Add(p); }
		public static void ClosePopup(PopupWindow p) => popups.Remove(p);

		/// <summary>Called by the sliding menu library: the view that holds the menu drawer.</summary>
		public static void RegisterDrawer(Activity activity, ViewGroup drawer)
		{
			drawers.Remove(activity);
			drawers.Add(activity, drawer);
		}

		public static ViewGroup DrawerOf(Activity activity) => activity != null && drawers.TryGetValue(activity, out var d) ? d : null;

		public static Activity FindActivityOf(Context context)
		{
			if (context is Activity a) return a;
			return Current;
		}

		/// <summary>The activity class the app's manifest launches (MainLauncher = true).</summary>
		public static Type FindLauncher(Assembly app)
			=> app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
				?? throw new InvalidOperationException("The app has no MainLauncher activity");

		/// <summary>Starts the app's launcher activity, as tapping its icon does, and lets it settle.</summary>
		public static Activity Launch(Assembly app)
		{
			var type = FindLauncher(app);
			return Launch(type, new Intent(null, type));
		}

		public static Activity Launch(Type activity, Intent intent = null)
		{
			MainLoop.Install();
			AppResources.UseApp(activity.Assembly);
			intent = intent ?? new Intent();
			intent.Component = activity;
			StartActivity(ApplicationContext, intent);
			RunUntilIdle();
			return Current;
		}

		public static bool RunUntilIdle(int timeoutMillis = 20000) => MainLoop.RunUntilIdle(timeoutMillis);

		public static void StartActivity(Context from, Intent intent)
		{
			if (intent == null) throw new ArgumentNullException(nameof(intent));
			var copy = new Intent(intent);
			if (copy.Component == null)
			{
				// An intent with no component is only recorded here and never resolved, unlike
				// Android, which looks for a matching activity and throws
				// ActivityNotFoundException when there is none.
				ExternalIntents.Add(copy);
				return;
			}
			MainLoop.Post(() => DoStart(copy));
		}

		static void Guard(Action action)
		{
			// An exception from a lifecycle callback is recorded in Crashes and the lifecycle
			// steps go on, unlike Android, where an uncaught exception on the main thread ends the
			// app's process.
			try { action(); }
			catch (Exception ex) { ReportCrash(ex); }
		}

		static void Stop(Activity a)
		{
			if (a.IsResumed) Guard(a.PerformPause);
			if (stopped.Add(a)) Guard(a.PerformStop);
		}

		static void Destroy(Activity a)
		{
			Stop(a);
			backStack.Remove(a);
			stopped.Remove(a);
			foreach (var d in dialogs.Where(d => d.Context == a).ToList()) dialogs.Remove(d);
			foreach (var p in popups.Where(p => p.ContentView?.Context == a).ToList()) popups.Remove(p);
			if (!a.IsDestroyed) Guard(a.PerformDestroy);
		}

		static void BringBack(Activity a)
		{
			if (stopped.Remove(a))
			{
				Guard(a.PerformRestart);
				Guard(a.PerformStart);
			}
			if (!a.IsResumed) Guard(a.PerformResume);
		}

		static void DoStart(Intent intent)
		{
			var flags = intent.Flags;
			var existing = backStack.LastOrDefault(a => a.GetType() == intent.Component && !a.IsFinishing);
			var previous = Current;
			// SingleTop is honoured only together with ClearTop. On its own it is ignored, and a
			// new instance is created even when the same activity is on top, unlike Android, which
			// delivers onNewIntent to that top instance. Launch modes and task flags are not read
			// either.
			if (existing != null && flags.HasFlag(ActivityFlags.ClearTop))
			{
				foreach (var above in backStack.Skip(backStack.IndexOf(existing) + 1).Reverse().ToList())
					Destroy(above);
				if (flags.HasFlag(ActivityFlags.SingleTop))
				{
					Guard(() => existing.PerformNewIntent(intent));
					BringBack(existing);
					return;
				}
				Destroy(existing);
				previous = Current;
			}
			else if (existing != null && flags.HasFlag(ActivityFlags.ReorderToFront))
			{
				if (existing == previous) { Guard(() => existing.PerformNewIntent(intent)); return; }
				if (previous != null && previous.IsResumed) Guard(previous.PerformPause);
				backStack.Remove(existing);
				backStack.Add(existing);
				Guard(() => existing.PerformNewIntent(intent));
				BringBack(existing);
				if (previous != null) Stop(previous);
				return;
			}
			if (previous != null && previous.IsResumed) Guard(previous.PerformPause);
			// The activity is built with its parameterless constructor, so an activity class
			// without one fails here, where Android itself instantiates it.
			var activity = (Activity)Activator.CreateInstance(intent.Component);
			activity.Intent = intent;
			backStack.Add(activity);
			Guard(() => activity.PerformCreate(null));
			Guard(activity.PerformStart);
			Guard(activity.PerformResume);
			if (previous != null && previous != activity && backStack.Contains(previous)) Stop(previous);
		}

		public static void Finish(Activity activity)
		{
			if (activity.IsFinishing) return;
			activity.IsFinishing = true;
			MainLoop.Post(() =>
			{
				if (!backStack.Contains(activity)) return;
				var wasTop = activity == Current;
				if (activity.IsResumed) Guard(activity.PerformPause);
				backStack.Remove(activity);
				if (wasTop && Current != null) BringBack(Current);
				backStack.Add(activity);
				Destroy(activity);
			});
		}

		// ----- the commands a user gives -----

		static View FindIn(View root, string idName, bool shownOnly, ref int skip)
		{
			if (root == null || (shownOnly && root.Visibility != ViewStates.Visible)) return null;
			if (root.Id != View.NoId && AppResources.NameOf(root.Id) == idName)
			{
				if (skip == 0) return root;
				skip--;
			}
			if (root is ViewGroup g)
				foreach (var c in g.ChildViews())
				{
					var v = FindIn(c, idName, shownOnly, ref skip);
					if (v != null) return v;
				}
			return null;
		}

		/// <summary>The view with that id name: in the open dialog first, then a popup, the activity, the menu drawer.</summary>
		public static View Find(string idName, int index = 0)
		{
			var skip = index;
			if (dialogs.Count > 0)
				return FindIn(dialogs.Last().Window.DecorView, idName, true, ref skip) ?? throw new InvalidOperationException("No view '" + idName + "' in the open dialog");
			foreach (var p in popups.AsEnumerable().Reverse())
			{
				var v = FindIn(p.ContentView, idName, true, ref skip);
				if (v != null) return v;
			}
			var a = Current ?? throw new InvalidOperationException("No activity is running");
			var found = FindIn(a.Window.DecorView, idName, true, ref skip) ?? FindIn(DrawerOf(a), idName, false, ref skip);
			return found ?? throw new InvalidOperationException("No visible view '" + idName + "' on " + a.GetType().Name);
		}

		public static T Find<T>(string idName, int index = 0) where T : View
			=> Find(idName, index) as T ?? throw new InvalidOperationException("'" + idName + "' is not a " + typeof(T).Name);

		static void Act(Action action)
		{
			MainLoop.Install();
			RunUntilIdle();
			try { action(); }
			catch (InvalidOperationException) { throw; }
			catch (ArgumentOutOfRangeException) { throw; }
			catch (Exception ex) { ReportCrash(ex); }
			RunUntilIdle();
		}

		public static void Click(string idName, int index = 0) => Act(() => Find(idName, index).PerformClick());
		public static void LongClick(string idName, int index = 0) => Act(() => Find(idName, index).PerformLongClick());
		public static void Item(string idName, int position) => Act(() => Find<AdapterView>(idName).PerformItemClick(position));
		public static void LongItem(string idName, int position) => Act(() => Find<AdapterView>(idName).PerformItemLongClick(position));
		public static void Child(string idName, int group, int child) => Act(() => Find<ExpandableListView>(idName).PerformChildClick(group, child));
		public static void Type(string idName, string text) => Act(() => Find<TextView>(idName).Text = text);
		public static void Check(string idName) => Act(() => Find<CompoundButton>(idName).PerformClick());
		public static void Seek(string idName, int value) => Act(() => Find<SeekBar>(idName).SeekAsUser(value));

		static IMenu MenuOf(Activity a)
		{
			if (a.OptionsMenu == null)
			{
				var menu = new MenuImpl();
				a.OnCreateOptionsMenu(menu);
				a.OptionsMenu = menu;
			}
			a.OnPrepareOptionsMenu(a.OptionsMenu);
			return a.OptionsMenu;
		}

		/// <summary>Chooses an options-menu item by id name; "home" is the action bar's up button.</summary>
		public static void Menu(string idName) => Act(() =>
		{
			var a = Current ?? throw new InvalidOperationException("No activity is running");
			IMenuItem item;
			if (idName == "home") item = new MenuItemImpl(Android.Resource.Id.Home, "home");
			else
			{
				var menu = (MenuImpl)MenuOf(a);
				item = menu.Items.FirstOrDefault(i => i.IsVisible && AppResources.NameOf(i.ItemId) == idName)
					?? throw new InvalidOperationException("No visible menu item '" + idName + "'");
			}
			a.OnOptionsItemSelected(item);
		});

		public static void DialogButton(bool positive) => Act(() =>
		{
			var d = dialogs.LastOrDefault() as AlertDialog ?? throw new InvalidOperationException("No dialog with buttons is open");
			var b = d.GetButton(positive ? AlertDialog.ButtonPositive : AlertDialog.ButtonNegative) ?? throw new InvalidOperationException("The dialog has no " + (positive ? "positive" : "negative") + " button");
			b.PerformClick();
		});

		/// <summary>The back key: closes a popup or dialog first, else goes back from the activity.</summary>
		public static void Back() => Act(() =>
		{
			if (popups.Count > 0) { popups.Last().Dismiss(); return; }
			if (dialogs.Count > 0) { var d = dialogs.Last(); if (d.Cancelable) d.Cancel(); return; }
			Current?.OnBackPressed();
		});

		/// <summary>Turns the phone: activities that handle orientation get the new configuration, others are recreated.</summary>
		public static void Rotate() => Act(() =>
		{
			(ScreenWidth, ScreenHeight) = (ScreenHeight, ScreenWidth);
			var a = Current;
			if (a == null) return;
			var handled = a.GetType().GetCustomAttribute<ActivityAttribute>()?.ConfigurationChanges ?? 0;
			if (handled.HasFlag(Android.Content.PM.ConfigChanges.Orientation) && handled.HasFlag(Android.Content.PM.ConfigChanges.ScreenSize))
			{
				a.OnConfigurationChanged(a.Resources.Configuration);
				return;
			}
			var state = new Android.OS.Bundle();
			Guard(() => a.PerformSaveInstanceState(state));
			var index = backStack.IndexOf(a);
			Destroy(a);
			var again = (Activity)Activator.CreateInstance(a.GetType());
			again.Intent = a.Intent;
			backStack.Insert(Math.Min(index, backStack.Count), again);
			Guard(() => again.PerformCreate(state));
			Guard(again.PerformStart);
			Guard(again.PerformResume);
		});

		// ----- what is on the screen -----

		static string Describe(View v)
		{
			var parts = new List<string>();
			var name = v.IdName;
			if (v is TextView t)
			{
				var text = t.DisplayText;
				if (!string.IsNullOrEmpty(text)) parts.Add("\"" + text.Replace("\n", "\\n") + "\"");
				if (v is CompoundButton cb) parts.Add(cb.Checked ? "(on)" : "(off)");
			}
			if (v is ImageView iv && iv.Drawable != null) parts.Add("<" + iv.Drawable + ">");
			if (v is ProgressBar pb && !(v is SeekBar)) parts.Add("(progress)");
			if (v is SeekBar sb) parts.Add("(" + sb.Progress + "/" + sb.Max + ")");
			if (v.Selected) parts.Add("(selected)");
			if (!v.Enabled) parts.Add("(disabled)");
			if (name == null && parts.Count == 0) return null;
			return (name ?? v.GetType().Name) + (parts.Count > 0 ? " " + string.Join(" ", parts) : string.Empty);
		}

		static void Inline(View v, List<string> into)
		{
			if (v == null || v.Visibility != ViewStates.Visible) return;
			if (!(v is AdapterView))
			{
				var d = Describe(v);
				if (d != null && !(v is ViewGroup && d == v.IdName)) into.Add(d);
			}
			if (v is ViewGroup g && !(v is AdapterView))
				foreach (var c in g.ChildViews()) Inline(c, into);
		}

		static void Print(View v, StringBuilder sb, string indent)
		{
			if (v == null || v.Visibility != ViewStates.Visible) return;
			if (v is ExpandableListView elv)
			{
				sb.AppendLine(indent + (elv.IdName ?? "ExpandableListView") + ":");
				foreach (var r in elv.Rows)
				{
					var cells = new List<string>();
					Inline(r.View, cells);
					sb.AppendLine(indent + "  [" + (r.Child < 0 ? r.Group.ToString() : r.Group + "." + r.Child) + "] " + string.Join(" | ", cells));
				}
				return;
			}
			if (v is AdapterView av)
			{
				var positions = av.VisiblePositions;
				sb.AppendLine(indent + (av.IdName ?? av.GetType().Name) + ": " + av.Count + " rows" + (av is Gallery ? ", showing " + av.FirstVisiblePosition : string.Empty));
				for (int i = 0; i < positions.Count; i++)
				{
					var cells = new List<string>();
					Inline(av.GetChildAt(i), cells);
					sb.AppendLine(indent + "  [" + positions[i] + "] " + string.Join(" | ", cells));
				}
				return;
			}
			var d = Describe(v);
			if (d != null && !(v is ViewGroup && d == v.IdName && !(v is ViewGroup vg && vg.ChildCount == 0)))
				sb.AppendLine(indent + d);
			if (v is ViewGroup group)
				foreach (var c in group.ChildViews()) Print(c, sb, indent);
		}

		/// <summary>The screen as text: activity and title, visible views, lists, dialogs, popups, toasts, outside intents.</summary>
		public static string Screen()
		{
			MainLoop.Install();
			var sb = new StringBuilder();
			var a = Current;
			if (a == null) sb.AppendLine("(no activity: the app is closed)");
			else
			{
				var showTitle = a.ActionBar.IsShowing && a.ActionBar.DisplayOptions.HasFlag(ActionBarDisplayOptions.ShowTitle);
				sb.AppendLine("== " + a.GetType().Name + (showTitle ? " \"" + a.Title + "\"" : string.Empty) + " ==");
				var drawer = DrawerOf(a);
				foreach (var part in a.Window.DecorView.ChildViews().Where(v => v != drawer))
					Print(part, sb, "  ");
				if (drawer != null && drawer.Visibility == ViewStates.Visible)
				{
					sb.AppendLine("  -- menu drawer --");
					Print(drawer, sb, "  ");
				}
				if (a.OptionsMenu != null || a.GetType().GetMethod("OnCreateOptionsMenu").DeclaringType != typeof(Activity))
				{
					var menu = (MenuImpl)MenuOf(a);
					var items = menu.Items.Where(i => i.IsVisible).Select(i => AppResources.NameOf(i.ItemId) + " \"" + i.TitleFormatted + "\"").ToList();
					if (items.Count > 0) sb.AppendLine("  menu: " + string.Join(", ", items));
				}
			}
			foreach (var p in popups)
			{
				sb.AppendLine("-- popup --");
				Print(p.ContentView, sb, "  ");
			}
			foreach (var d in dialogs)
			{
				sb.AppendLine("-- dialog" + (string.IsNullOrEmpty(d.Title) ? string.Empty : " \"" + d.Title + "\"") + " --");
				if (d is AlertDialog ad)
				{
					if (!string.IsNullOrEmpty(ad.Message)) sb.AppendLine("  " + ad.Message.Replace("\n", "\n  "));
					if (ad.CustomView != null) Print(ad.CustomView, sb, "  ");
					var buttons = ad.Buttons.OrderBy(b => -b.Which).Select(b => (b.Which == AlertDialog.ButtonPositive ? "positive" : b.Which == AlertDialog.ButtonNegative ? "negative" : "neutral") + " \"" + b.Button.Text + "\"").ToList();
					if (buttons.Count > 0) sb.AppendLine("  buttons: " + string.Join(", ", buttons));
				}
				else Print(d.Window.DecorView, sb, "  ");
			}
			for (; shownToasts < Toasts.Count; shownToasts++) sb.AppendLine("toast: \"" + Toasts[shownToasts] + "\"");
			for (; shownInterstitials < Interstitials.Count; shownInterstitials++) sb.AppendLine("interstitial ad shown: " + Interstitials[shownInterstitials]);
			for (; shownIntents < ExternalIntents.Count; shownIntents++) sb.AppendLine("intent to another app: " + ExternalIntents[shownIntents]);
			for (; shownCrashes < Crashes.Count; shownCrashes++) sb.AppendLine("CRASH: " + Crashes[shownCrashes].GetType().Name + ": " + Crashes[shownCrashes].Message);
			return sb.ToString();
		}
	}
}
