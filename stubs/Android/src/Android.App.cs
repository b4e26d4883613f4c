// Stand-in for Android.App: activities with their lifecycle (driven by the host's back stack),
// the action bar, fragments, and dialogs (AlertDialog with its buttons, ProgressDialog).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed partial class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public string Theme { get; set; }
		public string Icon { get; set; }
		public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
		public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
		public bool NoHistory { get; set; }
	}

	[Flags]
	public enum ActionBarDisplayOptions { UseLogo = 1, ShowHome = 2, HomeAsUp = 4, ShowTitle = 8, ShowCustom = 16 }

	public partial class ActionBar : Java.Lang.Object
	{
		readonly Activity activity;
		internal readonly FrameLayout Holder;

		internal ActionBar(Activity activity, FrameLayout holder) { this.activity = activity; Holder = holder; }

		public ActionBarDisplayOptions DisplayOptions { get; private set; } = ActionBarDisplayOptions.ShowHome | ActionBarDisplayOptions.ShowTitle;
		public bool IsShowing { get; private set; } = true;
		public View CustomView { get; private set; }
		public string Title { get => activity.Title; set => activity.Title = value; }

		public void SetDisplayOptions(ActionBarDisplayOptions options, ActionBarDisplayOptions mask) { DisplayOptions = (DisplayOptions & ~mask) | (options & mask); }
		public void SetDisplayOptions(ActionBarDisplayOptions options) { DisplayOptions = options; }
		public void SetDisplayHomeAsUpEnabled(bool enabled) => SetDisplayOptions(enabled ? ActionBarDisplayOptions.HomeAsUp : 0, ActionBarDisplayOptions.HomeAsUp);
		public void SetDisplayShowTitleEnabled(bool enabled) => SetDisplayOptions(enabled ? ActionBarDisplayOptions.ShowTitle : 0, ActionBarDisplayOptions.ShowTitle);
		public void SetDisplayShowCustomEnabled(bool enabled) => SetDisplayOptions(enabled ? ActionBarDisplayOptions.ShowCustom : 0, ActionBarDisplayOptions.ShowCustom);
		/// <summary>
		/// Does nothing in this stub, whereas Android's ActionBar makes the home button clickable.
		/// </summary>
		public void SetHomeButtonEnabled(bool enabled) { }
		/// <summary>
		/// Only looks up the drawable in this stub, whereas Android shows it as the action bar
		/// icon.
		/// </summary>
		public void SetIcon(int resId) { activity.Resources.GetDrawable(resId); }

		public void SetCustomView(int resId) => SetCustomView(activity.LayoutInflater.Inflate(resId, null));

		public void SetCustomView(View view)
		{
			Holder.RemoveAllViews();
			CustomView = view;
			if (view != null) Holder.AddView(view);
		}

		public void Hide() { IsShowing = false; Holder.Visibility = ViewStates.Gone; }
		public void Show() { IsShowing = true; Holder.Visibility = ViewStates.Visible; }
	}

	public partial class ContextThemeWrapper : ContextWrapper
	{
		public ContextThemeWrapper() { }
	}

	/// <summary>The hooks the host's fragment manager calls on a fragment of either kind.</summary>
	public interface IHostedFragment
	{
		void HostAttach(Activity activity);
		View HostCreateView(LayoutInflater inflater, ViewGroup container);
		void HostActivityCreated();
		void HostResume();
		void HostPause();
		void HostDestroy();
		bool HostOptionsItemSelected(IMenuItem item);
	}

	/// <summary>Runs fragment transactions against an activity's views.</summary>
	public partial class FragmentHost
	{
		readonly Activity activity;
		internal readonly List<(IHostedFragment Fragment, int ContainerId)> Added = new List<(IHostedFragment, int)>();

		public FragmentHost(Activity activity) { this.activity = activity; }

		public void Replace(int containerId, IHostedFragment fragment)
		{
			foreach (var old in Added.Where(a => a.ContainerId == containerId).ToList())
			{
				old.Fragment.HostPause();
				old.Fragment.HostDestroy();
				Added.Remove(old);
			}
			var container = activity.FindViewById<ViewGroup>(containerId) ?? throw new ArgumentException("No view found for id 0x" + containerId.ToString("x") + " (" + AppResources.NameOf(containerId) + ") for fragment " + fragment.GetType().Name);
			container.RemoveAllViews();
			Add(container, containerId, fragment);
		}

		public void Add(int containerId, IHostedFragment fragment)
		{
			var container = activity.FindViewById<ViewGroup>(containerId) ?? throw new ArgumentException("No view found for id 0x" + containerId.ToString("x") + " for fragment " + fragment.GetType().Name);
			Add(container, containerId, fragment);
		}

		void Add(ViewGroup container, int containerId, IHostedFragment fragment)
		{
			Added.Add((fragment, containerId));
			fragment.HostAttach(activity);
			var view = fragment.HostCreateView(activity.LayoutInflater, container);
			if (view != null && view.ParentGroup == null) container.AddView(view);
			fragment.HostActivityCreated();
			if (activity.IsResumed) fragment.HostResume();
		}

		internal void Resume() { foreach (var f in Added.ToList()) f.Fragment.HostResume(); }
		internal void Pause() { foreach (var f in Added.ToList()) f.Fragment.HostPause(); }
		internal void Destroy() { foreach (var f in Added.ToList()) f.Fragment.HostDestroy(); }
		internal bool OptionsItemSelected(IMenuItem item) => Added.ToList().Any(f => f.Fragment.HostOptionsItemSelected(item));
	}

	public partial class Activity : ContextThemeWrapper
	{
		public const int ContentId = 16908290;
		readonly FrameLayout contentParent;
		ActionBar actionBar;
		string title;

		public Activity()
		{
			Window = new Window(this);
			var holder = new FrameLayout(this);
			actionBar = new ActionBar(this, holder);
			contentParent = new FrameLayout(this) { Id = ContentId };
			Window.DecorView.AddView(holder);
			Window.DecorView.AddView(contentParent);
			Fragments = new FragmentHost(this);
		}

		public Intent Intent { get; set; }
		public Window Window { get; }
		public ActionBar ActionBar => actionBar;
		public FragmentHost Fragments { get; }
		public FragmentManager FragmentManager => new FragmentManager(Fragments);
		public LayoutInflater LayoutInflater => LayoutInflater.From(this);
		public virtual MenuInflater MenuInflater => new MenuInflater(this);
		public IWindowManager WindowManager => new WindowManagerImpl();
		public bool IsFinishing { get; internal set; }
		public bool IsDestroyed { get; internal set; }
		public bool IsResumed { get; internal set; }
		public Application Application => Application.Instance;

		public string Title
		{
			get => title ?? AppResources.GetStringByName("app_name") ?? GetType().Name;
			set => title = value;
		}

		public void SetTitle(int titleId) { Title = Resources.GetString(titleId); }

		internal IMenu OptionsMenu { get; set; }

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnPostCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnRestart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPostResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnNewIntent(Intent intent) { }
		protected virtual void OnSaveInstanceState(Bundle outState) { }
		public virtual void OnConfigurationChanged(Configuration newConfig) { }
		public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
		public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
		public virtual bool OnOptionsItemSelected(IMenuItem item) => Fragments.OptionsItemSelected(item);
		public virtual void OnBackPressed() => Finish();

		// The host drives the lifecycle through these.
		internal void PerformCreate(Bundle b) { OnCreate(b); OnPostCreate(b); }
		internal void PerformStart() => OnStart();
		internal void PerformRestart() => OnRestart();
		internal void PerformResume() { IsResumed = true; OnResume(); Fragments.Resume(); OnPostResume(); }
		internal void PerformPause() { IsResumed = false; Fragments.Pause(); OnPause(); }
		internal void PerformStop() => OnStop();
		internal void PerformDestroy() { IsDestroyed = true; Fragments.Destroy(); OnDestroy(); }
		internal void PerformNewIntent(Intent i) { Intent = i; OnNewIntent(i); }
		internal void PerformSaveInstanceState(Bundle b) => OnSaveInstanceState(b);

		public void SetContentView(int layoutResID)
		{
			contentParent.RemoveAllViews();
			LayoutInflater.Inflate(layoutResID, contentParent, true);
		}

		public virtual void SetContentView(View view)
		{
			contentParent.RemoveAllViews();
			contentParent.AddView(view);
		}

		public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

		public View FindViewById(int id) => Window.DecorView.FindViewById(id);

		public void Finish() => AndroidHost.Finish(this);

		public override void StartActivity(Intent intent) => AndroidHost.StartActivity(this, intent);

		public void RunOnUiThread(Action action)
		{
			if (MainLoop.IsUiThread) action();
			else MainLoop.Post(action);
		}

		/// <summary>
		/// Only checks that both animations exist in this stub, whereas Android plays them as the
		/// screen changes.
		/// </summary>
		public void OverridePendingTransition(int enterAnim, int exitAnim)
		{
			AppResources.RequireAnimation(enterAnim);
			AppResources.RequireAnimation(exitAnim);
		}

		/// <summary>
		/// Does nothing in this stub, whereas Android registers the view so a long press opens the
		/// context menu.
		/// </summary>
		public void RegisterForContextMenu(View view) { }

		public void InvalidateOptionsMenu() { OptionsMenu = null; }

		public override Java.Lang.Object GetSystemService(string name) => name == WindowService ? new WindowManagerImpl() : base.GetSystemService(name);
	}

	public partial class Application : ContextWrapper
	{
		public static readonly Application Instance = new Application();
		public static Context Context => Instance;
	}

	/// <summary>What both kinds of fragment (framework and support library) are.</summary>
	public abstract partial class HostedFragment : Java.Lang.Object, IHostedFragment
	{
		public Activity Activity { get; private set; }
		public View View { get; private set; }
		public Bundle Arguments { get; set; }
		public bool IsAdded => Activity != null;
		public Resources Resources => Activity?.Resources ?? Resources.Instance;

		public virtual void OnAttach(Activity activity) { }
		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnActivityCreated(Bundle savedInstanceState) { }
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnDestroy() { }
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
		/// <summary>
		/// Empty in this stub; on Android a long press on the registered view would bring up the
		/// fragment's context menu.
		/// </summary>
		public void RegisterForContextMenu(View view) { }
		public void StartActivity(Intent intent) => Activity.StartActivity(intent);

		void IHostedFragment.HostAttach(Activity activity) { Activity = activity; OnAttach(activity); OnCreate(null); }
		View IHostedFragment.HostCreateView(LayoutInflater inflater, ViewGroup container) => View = OnCreateView(inflater, container, null);
		void IHostedFragment.HostActivityCreated() => OnActivityCreated(null);
		void IHostedFragment.HostResume() => OnResume();
		void IHostedFragment.HostPause() => OnPause();
		void IHostedFragment.HostDestroy() => OnDestroy();
		bool IHostedFragment.HostOptionsItemSelected(IMenuItem item) => OnOptionsItemSelected(item);
	}

	public partial class Fragment : HostedFragment
	{
		public FragmentManager FragmentManager => Activity?.FragmentManager;
	}

	public partial class FragmentManager : Java.Lang.Object
	{
		readonly FragmentHost host;
		public FragmentManager(FragmentHost host) { this.host = host; }
		public FragmentTransaction BeginTransaction() => new FragmentTransaction(host);
	}

	public partial class FragmentTransaction : Java.Lang.Object
	{
		readonly FragmentHost host;
		readonly List<Action> ops = new List<Action>();
		public FragmentTransaction(FragmentHost host) { this.host = host; }
		public FragmentTransaction Replace(int containerViewId, HostedFragment fragment) { ops.Add(() => host.Replace(containerViewId, fragment)); return this; }
		public FragmentTransaction Add(int containerViewId, HostedFragment fragment) { ops.Add(() => host.Add(containerViewId, fragment)); return this; }
		/// <summary>
		/// Runs the operations at once and returns 0 in this stub, whereas Android schedules them
		/// on the main thread and returns a negative number unless the transaction was added to the
		/// back stack.
		/// </summary>
		public int Commit() { foreach (var op in ops) op(); return 0; }
	}

	public partial class Dialog : Java.Lang.Object, IDialogInterface
	{
		bool created;

		public Dialog(Context context) : this(context, 0) { }

		/// <summary>
		/// The theme argument is ignored in this stub, whereas Android applies it to the dialog.
		/// </summary>
		public Dialog(Context context, int theme)
		{
			Context = context;
			Window = new Window(context);
		}

		public Context Context { get; }
		public Window Window { get; }
		public bool IsShowing { get; private set; }
		public string Title { get; private set; }
		public bool Cancelable { get; private set; } = true;
		public bool CanceledOnTouchOutside { get; private set; }

		public event EventHandler DismissEvent;
		public event EventHandler CancelEvent;
		public event EventHandler ShowEvent;

		protected virtual void OnCreate(Bundle savedInstanceState) { }

		public bool RequestWindowFeature(int featureId) => true;

		public void SetContentView(int layoutResID)
		{
			Window.DecorView.RemoveAllViews();
			LayoutInflater.From(Context).Inflate(layoutResID, Window.DecorView, true);
		}

		public void SetContentView(View view)
		{
			Window.DecorView.RemoveAllViews();
			Window.DecorView.AddView(view);
		}

		public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

		public void SetTitle(string title) { Title = title; }
		public void SetCancelable(bool flag) { Cancelable = flag; }
		public void SetCanceledOnTouchOutside(bool cancel) { CanceledOnTouchOutside = cancel; }

		public virtual void Show()
		{
			if (IsShowing) return;
			if (!created) { created = true; OnCreate(null); }
			IsShowing = true;
			AndroidHost.OpenDialog(this);
			ShowEvent?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Does nothing in this stub, whereas Android hides the dialog's window without dismissing
		/// it.
		/// </summary>
		public void Hide() { }

		/// <summary>As on Android, the dismiss listener runs from the main looper.</summary>
		public void Dismiss()
		{
			if (!IsShowing) return;
			IsShowing = false;
			AndroidHost.CloseDialog(this);
			var handler = DismissEvent;
			if (handler != null) MainLoop.Post(() => handler(this, EventArgs.Empty));
		}

		public void Cancel()
		{
			if (!IsShowing) return;
			CancelEvent?.Invoke(this, EventArgs.Empty);
			Dismiss();
		}
	}

	public partial class AlertDialog : Dialog
	{
		public const int ButtonPositive = -1;
		public const int ButtonNegative = -2;
		public const int ButtonNeutral = -3;

		readonly Dictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> buttonSpecs = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
		readonly Dictionary<int, Button> buttons = new Dictionary<int, Button>();

		protected AlertDialog(Context context) : base(context) { }

		public string Message { get; private set; }
		public View CustomView { get; private set; }

		public void SetMessage(string message) { Message = message; }

		public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => buttonSpecs[whichButton] = (text, handler);

		public void SetView(View view) { CustomView = view; }

		protected override void OnCreate(Bundle savedInstanceState)
		{
			var root = new LinearLayout(Context);
			if (CustomView != null) root.AddView(CustomView);
			foreach (var which in new[] { ButtonPositive, ButtonNegative, ButtonNeutral })
			{
				if (!buttonSpecs.TryGetValue(which, out var spec)) continue;
				var b = new Button(Context) { Text = spec.Text };
				var w = which;
				b.Click += (s, e) =>
				{
					spec.Handler?.Invoke(this, new DialogClickEventArgs(w));
					Dismiss();
				};
				buttons[which] = b;
				root.AddView(b);
			}
			SetContentView(root);
		}

		/// <summary>Null until the dialog is shown, as on Android.</summary>
		public Button GetButton(int whichButton) => buttons.TryGetValue(whichButton, out var b) ? b : null;

		public IEnumerable<(int Which, Button Button)> Buttons => buttons.Select(kv => (kv.Key, kv.Value));

		public partial class Builder : Java.Lang.Object
		{
			readonly Context context;
			string title, message;
			bool cancelable = true;
			View view;
			readonly List<(int Which, string Text, EventHandler<DialogClickEventArgs> Handler)> specs = new List<(int, string, EventHandler<DialogClickEventArgs>)>();

			public Builder(Context context) { this.context = context; }
			/// <summary>
			/// The theme is ignored in this stub, whereas Android builds the dialog with it.
			/// </summary>
			public Builder(Context context, int theme) { this.context = context; }

			public Builder SetTitle(string title) { this.title = title; return this; }
			public Builder SetTitle(int titleId) { title = context.Resources.GetString(titleId); return this; }
			public Builder SetMessage(string message) { this.message = message; return this; }
			public Builder SetMessage(int messageId) { message = context.Resources.GetString(messageId); return this; }
			public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }
			public Builder SetView(View view) { this.view = view; return this; }
			public Builder SetIcon(int iconId) { context.Resources.GetDrawable(iconId); return this; }
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { specs.Add((ButtonPositive, text, handler)); return this; }
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { specs.Add((ButtonNegative, text, handler)); return this; }
			public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { specs.Add((ButtonNeutral, text, handler)); return this; }

			public AlertDialog Create()
			{
				var d = new AlertDialog(context);
				d.SetTitle(title);
				d.SetMessage(message);
				d.SetCancelable(cancelable);
				if (view != null) d.SetView(view);
				foreach (var s in specs) d.SetButton(s.Which, s.Text, s.Handler);
				return d;
			}

			public AlertDialog Show()
			{
				var d = Create();
				d.Show();
				return d;
			}
		}
	}

	public partial class ProgressDialog : AlertDialog
	{
		public ProgressDialog(Context context) : base(context) { }
		public bool Indeterminate { get; set; } = true;
		/// <summary>
		/// Ignored in this stub, whereas Android switches between a spinner and a horizontal bar.
		/// </summary>
		public void SetProgressStyle(ProgressDialogStyle style) { }

		public static ProgressDialog Show(Context context, string title, string message)
		{
			var d = new ProgressDialog(context);
			d.SetTitle(title);
			d.SetMessage(message);
			d.Show();
			return d;
		}
	}

	public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }
}
