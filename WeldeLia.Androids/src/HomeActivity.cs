using System.Linq;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using SlidingMenu;
using WeldeLia.Androids.Helpers;

namespace WeldeLia.Androids
{
	/// <summary>
	/// The launcher: the home grid of stories (latest updates, a category's stories or the completed
	/// ones, from the intent's extras) with the sliding menu.
	/// </summary>
	[Activity(Label = "@string/app_name", Theme = "@style/WeldeLia.Theme", MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class HomeActivity : BaseActivity
	{
		private const string CST_TRUYEN_DA_HOAN_THANH = "Truyện đã hoàn thành";

		public HomeActivity() : base(Resource.String.ApplicationName)
		{
		}

		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.HomeLayout);

			var isComplete = Intent.GetBooleanExtra("isComplete", false);
			var mongoIdCate = Intent.GetStringExtra("mongoIdCate") ?? string.Empty;
			if (!string.IsNullOrEmpty(mongoIdCate))
				Title = Intent.GetStringExtra("titleCate");
			else if (isComplete)
				Title = CST_TRUYEN_DA_HOAN_THANH;

			var activeConnection = ((ConnectivityManager)GetSystemService(ConnectivityService)).ActiveNetworkInfo;
			CommonHelper.IsConnectedInternet = activeConnection != null && activeConnection.IsConnected;
			LoadLocalSettings();
			await RestoreRememberedLogin();
			await LoadVersionAndAds();
			await LoadFollowingStories();

			FragmentManager.BeginTransaction()
				.Replace(Resource.Id.home_frame, new HomeFragment(string.IsNullOrEmpty(mongoIdCate) && !isComplete, mongoIdCate, isComplete))
				.Commit();
		}

		/// <summary>
		/// The reading settings and the bookmarks kept on the phone.
		/// </summary>
		private void LoadLocalSettings()
		{
			using (var xmlParser = new XmlParser())
			{
				CommonHelper.SettingGeneral = xmlParser.GetXmlForSettingGeneral(Path.Combine(CommonHelper.GetPathPersonalFolder("Library"), ConstHelper.SETTING_GENERAL));
				CommonHelper.IsShowMessageFixVNPTNetwork = CommonHelper.SettingGeneral.IsShowMessageFixVNPTNetwork;
				CommonHelper.BookmarkStories = xmlParser.GetXmlForBookmarkStories(Path.Combine(CommonHelper.GetPathPersonalFolder("Library"), ConstHelper.BOOKMARK_STORIES)) ?? CommonHelper.BookmarkStories;
			}
		}

		/// <summary>
		/// A remembered user who chose to stay logged in is logged in again with the details saved
		/// in InfoLogin.xml and the password kept in the phone's secure storage; the menu, built
		/// before that, is built again to show the account.
		/// </summary>
		private async Task RestoreRememberedLogin()
		{
			if (CommonHelper.UserInfo != null)
				return;
			using (var xmlParser = new XmlParser())
			{
				var saved = xmlParser.GetXmlForRememberInfoLogin(Path.Combine(CommonHelper.GetPathPersonalFolder("Library"), ConstHelper.ALL_REMEMBER_INFO_LOGIN));
				if (saved == null || saved.StatusStayin != "1")
					return;
				try
				{
					CommonHelper.UserInfo = await new Login.LoginService().LoginAsync(saved.Username, saved.Password, ConstHelper.UrlApiWeldeLiaGetLogin);
				}
				catch
				{
				}
			}
			if (CommonHelper.UserInfo != null)
				SupportFragmentManager.BeginTransaction().Replace(Resource.Id.menu_frame, new MenuListFragment()).Commit();
		}

		/// <summary>
		/// The followed stories: the service's list for a logged-in user, else the list kept on the
		/// phone.
		/// </summary>
		private async Task LoadFollowingStories()
		{
			try
			{
				if (CommonHelper.UserInfo != null)
				{
					CommonHelper.FollowingStories = await CommonHelper.DownloadXmlHelper.GetFollowItemsFromServer(ConstHelper.UrlApiWeldeLiagetTruyenTheoDoi, CommonHelper.UserInfo.UserName) ?? CommonHelper.FollowingStories;
					return;
				}
			}
			catch
			{
			}
			using (var xmlParser = new XmlParser())
				CommonHelper.FollowingStories = xmlParser.ReadXmlForReadingFollowStory(CommonHelper.XmlReadingFollowFilePath) ?? CommonHelper.FollowingStories;
		}

		/// <summary>
		/// The service's version file (is this app the latest?) and its ads settings.
		/// </summary>
		private async Task LoadVersionAndAds()
		{
			try
			{
				using (var webClient = new WebClientHelper())
				using (var xmlParser = new XmlParser())
				{
					CommonHelper.VersionModelWeldeLia = xmlParser.GetXmlForVersion(await webClient.DownloadStringTaskAsync(ConstHelper.UPDATE_VERSION));
					var currentVersion = PackageManager.GetPackageInfo(PackageName, 0).VersionName;
					CommonHelper.IsLatestVersion = !CommonHelper.VersionModelWeldeLia.isupdate || CommonHelper.VersionModelWeldeLia.version == currentVersion;

					var ads = xmlParser.GetXmlForAds(await webClient.DownloadStringTaskAsync(ConstHelper.ADMOBS_SERVICE));
					CommonHelper.AdsModelWeldeLia = ads.FirstOrDefault() ?? CommonHelper.AdsModelWeldeLia;
				}
			}
			catch
			{
			}
		}
	}
}
