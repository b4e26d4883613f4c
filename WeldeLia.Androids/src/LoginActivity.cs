/*
 * Shows the login form and fills it from the saved file when that file's remember status is "1".
 * LogIn checks the fields, calls LoginService, and tells a failed connection (an exception) apart
 * from refused details (a null user). On success it stores the user in CommonHelper, rewrites the
 * file and raises UpdateLoginSucceed before closing. The two check marks only flip a local or a
 * shared flag, and their values reach the file only when a login succeeds.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using WeldeLia.Androids.Helpers;
using WeldeLia.Androids.Login;
using WeldeLia.Androids.Model;

namespace WeldeLia.Androids
{
	/// <summary>
	/// The login screen: remember (fills the fields next time) and stay logged in (logs in again at
	/// start), both kept in InfoLogin.xml.
	/// </summary>
	[Activity(Theme = "@style/WeldeLia.Theme", MainLauncher = false)]
	public class LoginActivity : Activity
	{
		/// <summary>Raised once a user has logged in; the menu shows the account then.</summary>
		public static event EventHandler UpdateLoginSucceed;

		private EditText userName;
		private EditText password;
		private ProgressBar loginProgress;
		/// <summary>
		/// Starts true, so with no saved file the remember box shows as checked.
		/// </summary>
		private bool isRemember = true;

		/// <summary>
		/// The file sits in the personal "Library" folder under the name held by
		/// ConstHelper.ALL_REMEMBER_INFO_LOGIN, and both OnCreate and LogIn read it from there.
		/// </summary>
		private static string InfoLoginPath
		{
			get { return Path.Combine(CommonHelper.GetPathPersonalFolder("Library"), ConstHelper.ALL_REMEMBER_INFO_LOGIN); }
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.LoginLayout);
			userName = FindViewById<EditText>(Resource.Id.userName);
			password = FindViewById<EditText>(Resource.Id.password);
			loginProgress = FindViewById<ProgressBar>(Resource.Id.loginProgress);

			RememberUserInfo saved;
			using (var xmlParser = new XmlParser())
				saved = xmlParser.GetXmlForRememberInfoLogin(InfoLoginPath);
			if (saved != null)
			{
				// Any status other than "1", such as "0", leaves the fields empty and shows the
				// box unchecked.
				isRemember = saved.StatusRemember == "1";
				if (isRemember)
				{
					userName.Text = saved.Username;
					password.Text = saved.Password;
				}
			}
			ShowCheck(Resource.Id.imgViewCheck, isRemember);
			// The stay-logged-in mark comes from the shared CommonHelper flag and not from the
			// file, so it shows whatever is currently set in memory.
			ShowCheck(Resource.Id.imgViewCheck_StayinStatus, CommonHelper.IsUserStayinStatus);

			// The assignment inside the call flips the flag first and then draws the new value, so
			// a flag that was true is drawn unchecked.
			FindViewById(Resource.Id.btnViewCheck).Click += (sender, e) => ShowCheck(Resource.Id.imgViewCheck, isRemember = !isRemember);
			FindViewById(Resource.Id.btnViewCheck_StayinStatus).Click += (sender, e) =>
				ShowCheck(Resource.Id.imgViewCheck_StayinStatus, CommonHelper.IsUserStayinStatus = !CommonHelper.IsUserStayinStatus);
			FindViewById(Resource.Id.logIn).Click += (sender, e) => LogIn();
			FindViewById(Resource.Id.btnCancelLogin).Click += (sender, e) => Finish();
			FindViewById(Resource.Id.btnForgetPass).Click += (sender, e) => OpenOutside(ConstHelper.QUEN_MAT_KHAU);
			FindViewById(Resource.Id.btnRegister).Click += (sender, e) => OpenOutside(ConstHelper.DANG_KY);
		}

		private void ShowCheck(int imageId, bool isChecked)
		{
			FindViewById<ImageView>(imageId).SetImageResource(isChecked ? Resource.Drawable.check : Resource.Drawable.uncheck);
		}

		private void OpenOutside(string url)
		{
			StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
		}

		private async void LogIn()
		{
			var name = userName.Text.Trim();
			// Only the name is trimmed, so a password made only of spaces still passes this check
			// and is sent as typed.
			if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password.Text))
			{
				CommonHelper.ShowToast(this, "Vui lòng nhập tên đăng nhập và mật khẩu", ToastLength.Short);
				return;
			}

			loginProgress.Visibility = ViewStates.Visible;
			UserInfo user = null;
			try
			{
				// Any exception, including a parse failure, ends up in the connection message
				// below; the finally block hides the spinner even on that early return.
				user = await new LoginService().LoginAsync(name, password.Text, ConstHelper.UrlApiWeldeLiaGetLogin);
			}
			catch
			{
				CommonHelper.ShowToast(this, "Không kết nối được máy chủ, vui lòng thử lại", ToastLength.Short);
				return;
			}
			finally
			{
				loginProgress.Visibility = ViewStates.Gone;
			}
			// A null user means the service refused the details; the entered values are kept so
			// the user can correct them.
			if (user == null)
			{
				CommonHelper.ShowToast(this, "Tên đăng nhập hoặc mật khẩu không đúng", ToastLength.Short);
				return;
			}

			CommonHelper.UserInfo = user;
			using (var xmlParser = new XmlParser())
				xmlParser.SetXmlForRememberInfoLogin(InfoLoginPath, new RememberUserInfo(name, password.Text, isRemember ? "1" : "0", CommonHelper.IsUserStayinStatus ? "1" : "0"));
			// The event is raised before Finish so that listeners, such as the menu, can show the
			// account while this screen closes.
			UpdateLoginSucceed?.Invoke(this, EventArgs.Empty);
			Finish();
		}
	}
}
