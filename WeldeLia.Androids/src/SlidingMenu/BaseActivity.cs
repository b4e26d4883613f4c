using Android.OS;
using Android.Views;
using SlidingMenu.Lib;
using SlidingMenu.Lib.App;

namespace SlidingMenu
{
	/// <summary>
	/// Base of the screens with the sliding menu: the menu list sits behind the content and the up
	/// button opens or closes it.
	/// </summary>
	public class BaseActivity : SlidingFragmentActivity
	{
		private readonly int titleRes;

		public BaseActivity(int titleRes)
		{
			this.titleRes = titleRes;
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetTitle(titleRes);

			SetBehindContentView(WeldeLia.Resource.Layout.menu_frame);
			SupportFragmentManager.BeginTransaction().Replace(WeldeLia.Resource.Id.menu_frame, new MenuListFragment()).Commit();
			SlidingMenu.TouchModeAbove = TouchMode.Fullscreen;
			ActionBar.SetDisplayHomeAsUpEnabled(true);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == Android.Resource.Id.Home)
			{
				Toggle();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}
	}
}
