/*
 * Tests of logging in and out through the side menu, of the stay-logged-in file under Library, and
 * of the notifications list that needs a login. The constructor turns ads off and launches the
 * app, so every test starts on the home screen. Restart followed by Launch simulates a new start,
 * which reads the saved login file to decide whether to log in again.
 */
using System.IO;
using System.Linq;
using Android.App;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Widget;
using WeldeLia.Androids;
using WeldeLia.Androids.Helpers;
using Xunit;

namespace WeldeLia.Tests
{
	public class LoginTests : Phone
	{
		/// <summary>
		/// Menu group 0, child 0 shows the logged-in user name, or "Đăng nhập" when no one is
		/// logged in.
		/// </summary>
		string AccountRow() => AndroidHost.Find<ExpandableListView>("lvExp").Rows.Single(r => r.Group == 0 && r.Child == 0)
			.View.FindViewById<TextView>(WeldeLia.Resource.Id.childName).Text;

		/// <summary>
		/// Reads the saved login file; the read throws if no login has written it yet.
		/// </summary>
		string InfoLogin() => File.ReadAllText(Path.Combine(Storage, "Library", ConstHelper.ALL_REMEMBER_INFO_LOGIN));

		/// <summary>
		/// fromMenu is false when the login screen is already open, so that the menu row is not
		/// tapped a second time.
		/// </summary>
		void LogIn(string name, string password, bool fromMenu = true)
		{
			if (fromMenu) AndroidHost.Child("lvExp", 0, 0);
			AndroidHost.Type("userName", name);
			AndroidHost.Type("password", password);
			AndroidHost.Click("logIn");
		}

		public LoginTests()
		{
			Server.Data.AdsDisplay = false;
			Launch();
		}

		[Fact]
		public void LoginFromTheMenuWelcomesAndShowsTheAccount()
		{
			LogIn("reader", "matkhau1");

			Assert.IsType<HomeActivity>(AndroidHost.Current);
			// The welcome dialog shows the user name in capitals.
			Assert.Equal("Welcome READER to Sky manga", ((AlertDialog)AndroidHost.OpenDialogs.Single()).Message);
			AndroidHost.DialogButton(true);
			Assert.Equal("READER", AccountRow());
			Assert.Equal("u1", CommonHelper.UserInfo.UserId);
			Assert.Contains("<StayinStatus>1</StayinStatus>", InfoLogin());

			// Tapping the account row while logged in opens a dialog with the account details
			// instead of the login screen.
			AndroidHost.Child("lvExp", 0, 0);
			var account = (AlertDialog)AndroidHost.OpenDialogs.Single();
			Assert.Equal("READER", account.Title);
			Assert.Contains("Ngày sinh : 12/03/1998", account.Message);
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void TheHomeMenuLogsInAndOutAfterAnotherScreenWasOpened()
		{
			// A story screen is opened and closed first, so the menu is used after returning to
			// home, not on a fresh start.
			AndroidHost.Item("GridView", 0);
			AndroidHost.Back();
			LogIn("reader", "matkhau1");
			Assert.Single(AndroidHost.OpenDialogs);
			AndroidHost.DialogButton(true);
			Assert.Equal("READER", AccountRow());

			AndroidHost.Item("GridView", 0);
			AndroidHost.Back();
			// Tapping the account row and confirming the dialog logs out, so the row goes back to
			// "Đăng nhập".
			AndroidHost.Child("lvExp", 0, 0);
			AndroidHost.DialogButton(true);
			Assert.Equal("Đăng nhập", AccountRow());

			// The login screen is opened and cancelled, another menu entry is opened, and a login
			// from the menu must still give exactly one welcome dialog.
			AndroidHost.Child("lvExp", 0, 0);
			AndroidHost.Click("btnCancelLogin");
			AndroidHost.Child("lvExp", 1, 0);
			LogIn("reader", "matkhau1");
			Assert.Single(AndroidHost.OpenDialogs);
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void RefusedOrEmptyLoginStaysOnTheScreenWithAMessage()
		{
			LogIn("reader", "sai");
			Assert.Equal("Tên đăng nhập hoặc mật khẩu không đúng", AndroidHost.Toasts.Last());

			// A name of only spaces counts as empty and gets the "please enter" toast, not the
			// wrong-password one.
			AndroidHost.Type("userName", "  ");
			AndroidHost.Type("password", "matkhau1");
			AndroidHost.Click("logIn");
			Assert.Equal("Vui lòng nhập tên đăng nhập và mật khẩu", AndroidHost.Toasts.Last());

			Assert.IsType<LoginActivity>(AndroidHost.Current);
			Assert.Null(CommonHelper.UserInfo);
			// Failed logins must not write the saved login file.
			Assert.False(File.Exists(Path.Combine(Storage, "Library", ConstHelper.ALL_REMEMBER_INFO_LOGIN)));
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void StayLoggedInLogsInAgainAtStartUntilLogOut()
		{
			LogIn("reader", "matkhau1");
			AndroidHost.DialogButton(true);
			// The saved file keeps the login state but not the password.
			Assert.DoesNotContain("matkhau1", InfoLogin());

			// StayinStatus is 1, so the new start logs in again by itself.
			Restart();
			Launch();
			Assert.Equal("READER", AccountRow());

			AndroidHost.Child("lvExp", 0, 0);
			AndroidHost.DialogButton(true);
			Assert.Equal("Đăng nhập", AccountRow());
			Assert.Null(CommonHelper.UserInfo);
			// After logging out the file keeps StayinStatus 0, so the next start stays logged out
			// but fills in the saved user name.
			Assert.Contains("<StayinStatus>0</StayinStatus>", InfoLogin());

			Restart();
			Launch();
			Assert.Equal("Đăng nhập", AccountRow());
			AndroidHost.Child("lvExp", 0, 0);
			Assert.Equal("reader", AndroidHost.Find<EditText>("userName").Text);
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void WithoutStayLoggedInTheNextStartIsLoggedOut()
		{
			AndroidHost.Child("lvExp", 0, 0);
			// Tapping the check turns stay-logged-in off, and the image then shows the "uncheck"
			// drawable.
			AndroidHost.Click("btnViewCheck_StayinStatus");
			Assert.Equal("uncheck", AndroidHost.Find<ImageView>("imgViewCheck_StayinStatus").Drawable.ToString());
			LogIn("reader", "matkhau1", false);
			AndroidHost.DialogButton(true);

			Restart();
			Launch();
			Assert.Equal("Đăng nhập", AccountRow());
			Assert.Null(CommonHelper.UserInfo);
		}

		[Fact]
		public void NotificationsNeedALoginAndListTheUsersOwn()
		{
			// Group 1, child 2 is notifications; while logged out it only shows the login warning.
			AndroidHost.Child("lvExp", 1, 2);
			Assert.Equal("Cần đăng nhập để có thể sử dụng chức năng thông báo", ((AlertDialog)AndroidHost.OpenDialogs.Single()).Message);
			AndroidHost.DialogButton(false);

			LogIn("reader", "matkhau1");
			AndroidHost.DialogButton(true);
			AndroidHost.Child("lvExp", 1, 2);

			Assert.IsType<NotifyActivity>(AndroidHost.Current);
			var list = AndroidHost.Find<ListView>("listView_Notify");
			Assert.Equal(2, list.Count);
			var newest = list.GetChildAt(0);
			Assert.Equal("editor", newest.FindViewById<TextView>(WeldeLia.Resource.Id.txtViewUserName_Notify).Text);
			Assert.StartsWith(" đã trả lời bình luận của bạn trong", newest.FindViewById<TextView>(WeldeLia.Resource.Id.txtViewHeading_Notify).Text);
			Assert.Equal("08:00 - 20/05/2024", newest.FindViewById<TextView>(WeldeLia.Resource.Id.txtViewDateNotify_Notify).Text);
			// The newest notification gets a visible background colour and the second a fully
			// transparent one.
			Assert.NotEqual(0, ((ColorDrawable)newest.Background).Color.A);
			Assert.Equal(0, ((ColorDrawable)list.GetChildAt(1).Background).Color.A);
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void NotificationTextWithAnEscapedAmpersandOrBracketIsRead()
		{
			// The content is HTML escaped once by the XML. "&amp;lt;" and "&amp;amp;" are escaped
			// twice and must come out as "<" and "&". The parser must split the strong text, the
			// text before the link and the link text into three fields.
			var answer = "<ListNotification xmlns=\"http://tempuri.org/\"><Notification><UserName>Tom &amp; Jerry</UserName><DateCreate>2024-05-20T08:00:00</DateCreate>"
				+ "<ContentNotifyCation>&lt;strong&gt;editor &amp;lt;3&lt;/strong&gt; đã trả lời&lt;a href=\"x?a=1&amp;amp;b=2\"&gt;Chương 1 &amp;amp; 2&lt;/a&gt;</ContentNotifyCation></Notification></ListNotification>";
			var row = new XmlParser().ParseSoapXmlItemsForGetNotificationByUser(answer, false).Single();
			Assert.Equal(("Tom & Jerry", "editor <3", " đã trả lời", "Chương 1 & 2"), (row.UserName, row.UserNameComment, row.Heading, row.ContentNotification));
		}
	}
}
