// Stand-in for the Android support library v4 the app uses: support fragments hosted by a
// FragmentActivity, and ContextCompat.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
	public partial class FragmentActivity : Android.App.Activity
	{
		public Android.App.FragmentManager SupportFragmentManager => FragmentManager;
	}

	public partial class Fragment : HostedFragment
	{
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
