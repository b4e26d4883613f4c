// Stand-in for the Android support library v4 the app uses: support fragments hosted by a
// FragmentActivity, and ContextCompat.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
	using View = Android.Views.View;

	public partial class FragmentActivity : Android.App.Activity
	{
		public FragmentManager SupportFragmentManager => new FragmentManager(Fragments);
	}

	public partial class Fragment : Java.Lang.Object, IHostedFragment
	{
		public Fragment() { }
		public Android.App.Activity Activity { get; private set; }
		public View View { get; private set; }
		public Bundle Arguments { get; set; }
		public bool IsAdded => Activity != null;
		public Android.Content.Res.Resources Resources => Activity?.Resources ?? Android.Content.Res.Resources.Instance;

		public virtual void OnAttach(Android.App.Activity activity) { }
		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnActivityCreated(Bundle savedInstanceState) { }
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnDestroy() { }
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
		public void StartActivity(Intent intent) => Activity.StartActivity(intent);

		void IHostedFragment.HostAttach(Android.App.Activity activity) { Activity = activity; OnAttach(activity); OnCreate(null); }
		View IHostedFragment.HostCreateView(LayoutInflater inflater, ViewGroup container) => View = OnCreateView(inflater, container, null);
		void IHostedFragment.HostActivityCreated() => OnActivityCreated(null);
		void IHostedFragment.HostResume() => OnResume();
		void IHostedFragment.HostPause() => OnPause();
		void IHostedFragment.HostDestroy() => OnDestroy();
		bool IHostedFragment.HostOptionsItemSelected(IMenuItem item) => OnOptionsItemSelected(item);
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
		readonly System.Collections.Generic.List<Action> ops = new System.Collections.Generic.List<Action>();
		public FragmentTransaction(FragmentHost host) { this.host = host; }
		public FragmentTransaction Replace(int containerViewId, Fragment fragment) { ops.Add(() => host.Replace(containerViewId, fragment)); return this; }
		public FragmentTransaction Add(int containerViewId, Fragment fragment) { ops.Add(() => host.Add(containerViewId, fragment)); return this; }
		public int Commit() { foreach (var op in ops) op(); return 0; }
	}
}

namespace Android.Support.V4.Content
{
	public static partial class ContextCompat
	{
		public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);
	}
}

namespace Android.Support.V4.View { internal static class NamespaceMarker { } }
namespace Android.Support.V4.Widget { internal static class NamespaceMarker { } }
