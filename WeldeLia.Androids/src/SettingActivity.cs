/*
 * Binds three settings controls. The 3G/4G switch mirrors and sets CommonHelper.Is3GVNPT, and the
 * two buttons delete the cached pictures or the downloaded stories through
 * ChapterDetailActivity.DeleteCacheDataFromPath. The up arrow closes the screen.
 */
using System.IO;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using WeldeLia.Androids.Helpers;

namespace WeldeLia.Androids
{
	/// <summary>
	/// Settings: reading over 3G/4G of Vinaphone or Mobifone (page addresses go through the
	/// converter while it is on), emptying the cached pictures and removing the downloaded stories.
	/// </summary>
	[Activity(Theme = "@style/WeldeLia.Theme", MainLauncher = false)]
	public class SettingActivity : Activity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			ActionBar.SetDisplayOptions(ActionBarDisplayOptions.ShowCustom | ActionBarDisplayOptions.HomeAsUp, ActionBarDisplayOptions.ShowCustom | ActionBarDisplayOptions.ShowTitle | ActionBarDisplayOptions.HomeAsUp);
			ActionBar.SetCustomView(Resource.Layout.BackHeaderWhiteFontTextViewHeader);
			FindViewById<TextView>(Resource.Id.tvwHeaderBack).Text = "CÀI ĐẶT";
			SetContentView(Resource.Layout.SettingLayout);

			var sw3GVNPT = FindViewById<Switch>(Resource.Id.sw3GVNPT_Setting);
			// The state is set before the handler is attached, so opening the screen does not
			// write the flag again or show a toast.
			sw3GVNPT.Checked = CommonHelper.Is3GVNPT;
			sw3GVNPT.CheckedChange += (sender, e) =>
			{
				CommonHelper.Is3GVNPT = e.IsChecked;
				CommonHelper.ShowToast(this, e.IsChecked ? "Đã bật chế độ đọc truyện 3G/4G" : "Đã tắt chế độ đọc truyện 3G/4G", ToastLength.Short);
			};

			FindViewById<Button>(Resource.Id.btnClearCached_Setting).Click += delegate
			{
				// The cached pictures live in "Cached Images" under the personal Library folder.
				ChapterDetailActivity.DeleteCacheDataFromPath(Path.Combine(CommonHelper.GetPathPersonalFolder("Library"), "Cached Images"));
				CommonHelper.ShowToast(this, "Đã xoá dữ liệu trong cache", ToastLength.Short);
			};

			FindViewById<Button>(Resource.Id.btnClearOfflineStory_Setting).Click += delegate
			{
				// The story list reads the disk again in OnResume, so it shows empty after this.
				ChapterDetailActivity.DeleteCacheDataFromPath(CommonHelper.GetPathPersonalFolder("Offline Stories"));
				CommonHelper.ShowToast(this, "Đã xoá truyện đã tải về", ToastLength.Short);
			};
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == Android.Resource.Id.Home)
			{
				Finish();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}
	}
}
