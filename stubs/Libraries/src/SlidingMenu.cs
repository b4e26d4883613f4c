// Stand-in for the SlidingMenu library (its Resource ids, the SlidingMenu drawer object and
// SlidingFragmentActivity): the menu drawer is a view beside the activity's content that opens and
// closes; no sliding animation.
using System;
using Android.Host;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace SlidingMenu
{
	/// <summary>The library's R; the app's Resource.UpdateIdValues fills these at start.</summary>
	public partial class Resource
	{
		public partial class Attribute
		{
			public static int behindOffset, behindScrollScale, behindWidth, fadeDegree, fadeEnabled, mode, selectorDrawable, selectorEnabled, shadowDrawable, shadowWidth, touchModeAbove, touchModeBehind, viewAbove, viewBehind;
		}

		public partial class Id
		{
			public static int fullscreen, left, margin, right, selected_view, slidingmenumain;
		}

		public partial class Layout
		{
			public static int slidingmenumain;
		}

		public partial class String
		{
			public static int library_name;
		}

		public partial class Styleable
		{
			public static int[] SlidingMenu;
			public static int SlidingMenu_behindOffset, SlidingMenu_behindScrollScale, SlidingMenu_behindWidth, SlidingMenu_fadeDegree, SlidingMenu_fadeEnabled, SlidingMenu_mode, SlidingMenu_selectorDrawable, SlidingMenu_selectorEnabled, SlidingMenu_shadowDrawable, SlidingMenu_shadowWidth, SlidingMenu_touchModeAbove, SlidingMenu_touchModeBehind, SlidingMenu_viewAbove, SlidingMenu_viewBehind;
		}
	}
}

namespace SlidingMenu.Lib
{
	public enum TouchMode { Margin = 0, Fullscreen = 1, None = 2 }

	public enum MenuMode { Left = 0, Right = 1, LeftRight = 2 }

	/// <summary>The drawer: a container holding the behind view, shown while the menu is open.</summary>
	public partial class SlidingMenu : Java.Lang.Object
	{
		internal readonly FrameLayout Drawer;

		internal SlidingMenu(FrameLayout drawer) { Drawer = drawer; Drawer.Visibility = ViewStates.Gone; }

		public bool IsMenuShowing => Drawer.Visibility == ViewStates.Visible;
		public TouchMode TouchModeAbove { get; set; } = TouchMode.Margin;
		public MenuMode Mode { get; set; } = MenuMode.Left;
		/// <summary>
		/// FadeDegree, ShadowWidthRes, BehindOffsetRes and TouchModeAbove are only stored here. The
		/// library uses them to fade, shadow, offset and drag the menu.
		/// </summary>
		public float FadeDegree { get; set; }
		public int ShadowWidthRes { get; set; }
		public int BehindOffsetRes { get; set; }

		public void ShowMenu() => Drawer.Visibility = ViewStates.Visible;
		public void ShowContent() => Drawer.Visibility = ViewStates.Gone;
		public void Toggle() { if (IsMenuShowing) ShowContent(); else ShowMenu(); }
	}
}

namespace SlidingMenu.Lib.App
{
	public partial class SlidingFragmentActivity : Android.Support.V4.App.FragmentActivity
	{
		Lib.SlidingMenu slidingMenu;

		public Lib.SlidingMenu SlidingMenu
		{
			get
			{
				if (slidingMenu == null)
				{
					var drawer = new FrameLayout(this);
					Window.DecorView.AddView(drawer);
					AndroidHost.RegisterDrawer(this, drawer);
					slidingMenu = new Lib.SlidingMenu(drawer);
				}
				return slidingMenu;
			}
		}

		public void SetBehindContentView(int layoutResID)
		{
			SlidingMenu.Drawer.RemoveAllViews();
			LayoutInflater.Inflate(layoutResID, SlidingMenu.Drawer, true);
		}

		public void SetBehindContentView(View view)
		{
			SlidingMenu.Drawer.RemoveAllViews();
			SlidingMenu.Drawer.AddView(view);
		}

		/// <summary>
		/// Does nothing here; in the SlidingMenu library it sets whether the action bar slides
		/// along with the content when the menu opens.
		/// </summary>
		public void SetSlidingActionBarEnabled(bool slidingActionBarEnabled) { }

		public void Toggle() => SlidingMenu.Toggle();
		public void ShowMenu() => SlidingMenu.ShowMenu();
		public void ShowContent() => SlidingMenu.ShowContent();

		public override void OnBackPressed()
		{
			if (slidingMenu != null && slidingMenu.IsMenuShowing) ShowContent();
			else base.OnBackPressed();
		}
	}
}
