/*
 * Tests of the chapter comment screens: listing, rendering, posting, replying and the logged-out
 * and no-service cases. They open CommentActivity directly with chapter extras, log in by calling
 * the login service rather than through the UI, and check the rows of lvwComment and the comments
 * stored in Server.Data. Posting goes through PostCommentActivity; once it succeeds the comment
 * screen is current again with the new comment first.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Host;
using Android.Widget;
using WeldeLia.Androids;
using WeldeLia.Androids.Helpers;
using WeldeLia.Androids.Login;
using Xunit;

namespace WeldeLia.Tests
{
	public class CommentTests : Phone
	{
		/// <summary>
		/// The message of the dialog shown when a logged-out user tries to write a comment.
		/// </summary>
		const string Warning = "Cần đăng nhập để có thể sử dụng chức năng viết bình luận.";

		/// <summary>
		/// Turns ads off so no ad dialog covers the screen, then starts CommentActivity straight
		/// away. Chapter c1c is the default, and the name extras only feed the titles.
		/// </summary>
		void OpenComments(string chapterId = "c1c")
		{
			Server.Data.AdsDisplay = false;
			var intent = new Intent();
			intent.PutExtra("chapterId", chapterId);
			intent.PutExtra("chapterName", "Chương 3");
			intent.PutExtra("storyName", "Kiếm Khách Phương Nam");
			AndroidHost.Launch(typeof(CommentActivity), intent);
		}

		/// <summary>
		/// Logs in without the UI: the async login runs on the thread pool and is awaited through
		/// Result, and the user it returns is stored in CommonHelper.UserInfo.
		/// </summary>
		void LogIn() => CommonHelper.UserInfo = Task.Run(() => new LoginService().LoginAsync("reader", "matkhau1", ConstHelper.UrlApiWeldeLiaGetLogin)).Result;

		/// <summary>
		/// DisplayText is the rendered text, in which emoticon codes show as [icon_NNNN] markers,
		/// as the asserts below expect.
		/// </summary>
		string Text(int row, int id) => AndroidHost.Find<ListView>("lvwComment").GetChildAt(row).FindViewById<TextView>(id).DisplayText;

		void Post(string text)
		{
			AndroidHost.Type("txtEdit_PostComment", text);
			AndroidHost.Click("btnPost_PostComment");
		}

		/// <summary>
		/// Replies are indented by a left padding of 132 on llContentComment, while top-level
		/// comments have 0.
		/// </summary>
		[Fact]
		public void ChapterCommentsShowNewestFirstWithEmoticonsLevelsAndIndentedReplies()
		{
			Server.Data.Comments.Single(c => c.Id == "cm3").Content = "Buồn:sad:quá:59:luôn";
			OpenComments();

			var list = AndroidHost.Find<ListView>("lvwComment");
			Assert.Equal(4, list.Count);
			Assert.Equal(new[] { "editor", "reader", "editor", "reader" }, Enumerable.Range(0, 4).Select(i => Text(i, WeldeLia.Resource.Id.txtUserNameComment)));
			Assert.Equal("VIP", Text(0, WeldeLia.Resource.Id.txtUserTypeComment));
			Assert.Equal(" - Biên tập viên", Text(0, WeldeLia.Resource.Id.txtUserLevelComment));
			Assert.Equal("[icon_0071] Chương sau vui hơn", Text(0, WeldeLia.Resource.Id.txtContentComment));
			Assert.Equal("Buồn[icon_0062]quá[icon_0058]luôn", Text(1, WeldeLia.Resource.Id.txtContentComment));
			Assert.StartsWith("- Lúc ", Text(3, WeldeLia.Resource.Id.txtDatePostComment));
			// cm4 and cm2 answer cm3 and cm1.
			Assert.Equal(new[] { 132, 0, 132, 0 }, Enumerable.Range(0, 4).Select(i => list.GetChildAt(i).FindViewById<LinearLayout>(WeldeLia.Resource.Id.llContentComment).PaddingLeft));
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void WritingACommentPostsItAndShowsItFirstOnReturn()
		{
			// TZ is set to the Vietnam time zone and the cached zone data cleared, so the "time
			// ago" text is worked out in that zone. The finally block restores TZ for later tests.
			var tz = Environment.GetEnvironmentVariable("TZ");
			Environment.SetEnvironmentVariable("TZ", "Asia/Ho_Chi_Minh");
			TimeZoneInfo.ClearCachedData();
			try
			{
				LogIn();
				OpenComments();
				AndroidHost.Menu("miBoockart");
				Post("Đọc xong rồi & #1? :hoho:");

				// The new comment is appended last on the server, with ParentId "0" because it
				// answers no one.
				var posted = Server.Data.Comments.Last();
				Assert.Equal(("c1c", "u1", "0", "Đọc xong rồi & #1? :hoho:"), (posted.ChapterId, posted.UserId, posted.ParentId, posted.Content));
				Assert.IsType<CommentActivity>(AndroidHost.Current);
				Assert.Equal("Đọc xong rồi & #1? [icon_0071]", Text(0, WeldeLia.Resource.Id.txtContentComment));
				// The pattern allows a few seconds, minutes or an hour, so that the check does not
				// fail when the clock moves on during the test.
				Assert.Matches(@"^- (\d+ (giây|phút)|1 giờ) trước$", Text(0, WeldeLia.Resource.Id.txtDatePostComment));
				Assert.Empty(AndroidHost.Crashes);
			}
			finally
			{
				Environment.SetEnvironmentVariable("TZ", tz);
				TimeZoneInfo.ClearCachedData();
			}
		}

		[Fact]
		public void AReplyCarriesTheTopLevelCommentAsParent()
		{
			LogIn();
			OpenComments();
			// Answering row 0, which is itself a reply, must still give the top-level comment cm3
			// as parent.
			AndroidHost.Click("btnAnswerComment", 0);   // cm4, a reply to cm3
			Post("Đồng ý");
			AndroidHost.Click("btnAnswerComment", 2);   // cm3 itself
			Post("Mình cũng thấy vậy");

			Assert.Equal(new[] { "cm3", "cm3" }, Server.Data.Comments.Skip(5).Select(c => c.ParentId));
			Assert.Equal(new[] { 132, 132 }, Enumerable.Range(0, 2).Select(i => AndroidHost.Find<ListView>("lvwComment").GetChildAt(i).FindViewById<LinearLayout>(WeldeLia.Resource.Id.llContentComment).PaddingLeft));
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void LoggedOutWritingWarnsAndAnEmptyTextIsNotSent()
		{
			// Chapter c1a has no comments, so the placeholder button stands in for the list.
			OpenComments("c1a");
			var placeholder = AndroidHost.Find<Button>("btnGetUsername");
			Assert.Equal("Chưa bóc tem, click để được bóc tem", placeholder.Text);
			// Both ways of starting to write, the placeholder button and the menu item, must show
			// the warning and stay on the comment screen.
			foreach (var write in new Action[] { () => AndroidHost.Click("btnGetUsername"), () => AndroidHost.Menu("miBoockart") })
			{
				write();
				Assert.Equal(Warning, ((AlertDialog)AndroidHost.OpenDialogs.Single()).Message);
				AndroidHost.DialogButton(false);
			}
			Assert.IsType<CommentActivity>(AndroidHost.Current);

			LogIn();
			AndroidHost.Click("btnGetUsername");
			// A text of only spaces counts as empty: a toast is shown, the post screen stays open
			// and nothing reaches the server.
			Post("  ");

			Assert.Equal("Bạn chưa nhập nội dung bình luận", AndroidHost.Toasts.Last());
			Assert.IsType<PostCommentActivity>(AndroidHost.Current);
			Assert.Equal(5, Server.Data.Comments.Count);
			Post("Tem!");
			Assert.Equal("Tem!", Text(0, WeldeLia.Resource.Id.txtContentComment));
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void ACommentWithoutAvatarRootOrLevelIsReadAndNoServiceShowsTheEmptyRow()
		{
			// A minimal SOAP item with no avatar, parent or level: the parser must fill UserLevel
			// with an empty string and UrlAvatar with the bare users picture path.
			var answer = "<GetListCommentResult xmlns=\"http://tempuri.org/\"><CommentStory><MongoId>cm9</MongoId><CommentContent>Hay</CommentContent></CommentStory></GetListCommentResult>";
			var comment = new XmlParser().ParseSoapXmlItemsForComment(answer, false).Single();
			Assert.Equal(("cm9", "Hay", string.Empty, "http://weldelia.example/Pictures/Users"), (comment.MongoId, comment.CommentContent, comment.UserLevel, comment.UrlAvatar));

			// With the service stopped, the list comes back empty and the placeholder row is
			// shown, with no crash.
			Server.Stop();
			OpenComments();
			Assert.Equal("Chưa bóc tem, click để được bóc tem", AndroidHost.Find<Button>("btnGetUsername").Text);
			Assert.Empty(AndroidHost.Crashes);
		}
	}
}
