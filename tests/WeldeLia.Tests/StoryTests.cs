/*
 * Checks the story screen and the follow feature through the host. It covers the chapter list,
 * starting and continuing to read, sharing, and following or unfollowing a story both from its
 * screen and from a long press on the grid. Results are checked on screen and in the files the app
 * keeps, read back with XmlParser. Restart between steps shows that the state came from those
 * files. The last test logs in first, so the followed list goes to and from the service instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.Host;
using Android.Widget;
using WeldeLia.Androids;
using WeldeLia.Androids.Helpers;
using WeldeLia.Androids.Login;
using WeldeLia.Androids.Model;
using Xunit;

namespace WeldeLia.Tests
{
	public class StoryTests : Phone
	{
		// Grid order (latest update first): 0 = s3 "Hành Tinh Thứ Bảy", 1 = s1 "Kiếm Khách Phương Nam".
		public StoryTests() { Server.Data.AdsDisplay = false; }

		static string FollowLabel => AndroidHost.Find<TextView>("lblStoryDetail_Follow").Text;

		/// <summary>
		/// Ids stored in the local followed-stories file.
		/// </summary>
		static string[] Saved() => new XmlParser().ReadXmlForReadingFollowStory(CommonHelper.XmlReadingFollowFilePath).Select(f => f.StoryMongoID).ToArray();

		/// <summary>
		/// The question keeps OnClick's await open, which the host's idle wait would sit out to its
		/// time-out; so the tap and the answer go straight to the views, then the looper runs.
		/// </summary>
		static void TapAndAnswer(string id, bool yes)
		{
			// PerformClick skips the host's Click, so no idle wait runs. The question must then be
			// the only open dialog.
			AndroidHost.Find(id).PerformClick();
			var question = (AlertDialog)AndroidHost.OpenDialogs.Single();
			Assert.Equal("Bạn muốn bỏ theo dõi truyện này?", question.Message);
			// Presses the positive or negative button; RunUntilIdle then lets the awaiting OnClick
			// finish.
			question.GetButton(yes ? AlertDialog.ButtonPositive : AlertDialog.ButtonNegative).PerformClick();
			AndroidHost.RunUntilIdle();
		}

		/// <summary>
		/// The chapter-name TextView of row n in the story screen's chapter list.
		/// </summary>
		static TextView Row(int n) => AndroidHost.Find<ListView>("listview").GetChildAt(n).FindViewById<TextView>(WeldeLia.Resource.Id.NameStory);

		[Fact]
		public void StoryScreenListsChaptersStartsOrContinuesReadingAndShares()
		{
			// History for s3 written before Launch: chapter c3b with BookmarkRow 2, which continue
			// reading must reopen.
			new XmlParser().WriteXmlForHistoryStories(CommonHelper.GetPathPersonalFolder("Library/Histories") + "/s3.xml",
				new List<HistoryModel> { new HistoryModel { StoryId = "s3", StoryName = "Hành Tinh Thứ Bảy", ChapterId = "c3b", ChapterName = "Chương 2: Rừng kim loại", BookmarkRow = 2, LastUpdateDate = DateTime.Now } });
			Launch();
			// Cell 1 is s1, which has no history, so its button shows the start label checked
			// below.
			AndroidHost.Item("GridView", 1);

			var story = Server.Data.FindStory("s1");
			Assert.Equal(story.Name.ToUpper(), AndroidHost.Find<TextView>("txtTopTitle").Text);
			Assert.Equal(story.Chapters.OrderByDescending(c => c.Number).Select(c => c.Title), Enumerable.Range(0, 3).Select(n => Row(n).Text));
			// The settings menu item shares the story. The host records one external intent, whose
			// wrapped ExtraIntent carries the story link as ExtraText.
			AndroidHost.Menu("menu_settings");
			var shared = AndroidHost.ExternalIntents.Single().GetParcelableExtraIntent(Android.Content.Intent.ExtraIntent);
			Assert.Equal("http://comicreader.example/kiem-khach-phuong-nam-cat1.html", shared.GetStringExtra(Android.Content.Intent.ExtraText));
			Assert.Equal("Bắt đầu đọc", AndroidHost.Find<Button>("btnReading_StoryDetail").Text);
			AndroidHost.Click("btnReading_StoryDetail");
			Assert.IsType<ChapterDetailActivity>(AndroidHost.Current);
			// With no history, reading starts at chapter c1a.
			Assert.Equal("c1a", AndroidHost.Current.Intent.GetStringExtra("chapterId"));

			Restart();
			Launch();
			AndroidHost.Item("GridView", 0);
			Assert.Equal("Đọc tiếp", AndroidHost.Find<Button>("btnReading_StoryDetail").Text);
			// Row 1, chapter c3b from the history, takes the read color; row 0 keeps 172,177,192.
			Assert.Equal(Color.Rgb(99, 100, 99), Row(1).CurrentTextColor);
			Assert.Equal(Color.Rgb(172, 177, 192), Row(0).CurrentTextColor);
			AndroidHost.Click("btnReading_StoryDetail");
			Assert.Equal("c3b", AndroidHost.Current.Intent.GetStringExtra("chapterId"));
			// The history's BookmarkRow 2 is passed on as rowToScroll.
			Assert.Equal(2, AndroidHost.Current.Intent.GetIntExtra("rowToScroll", 0));
		}

		[Fact]
		public void WithoutTheServiceTheStoryScreenOpensWithoutACrash()
		{
			Launch();
			// Stopped after Launch, so the grid is shown but the story screen's own requests fail.
			Server.Stop();
			AndroidHost.Item("GridView", 1);
			Assert.IsType<StoryDetailActivity>(AndroidHost.Current);
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void TheFollowFileKeepsEscapedValuesAndStaysAsItWasWhenAnEditFails()
		{
			var helper = new DownloadXmlHelper();
			var file = Path.Combine(CommonHelper.GetPathPersonalFolder("Library"), "FollowStory.xml");
			var story = new StoryModel { MongoId = "s9", StoryName = "Tom <3 Jerry", StoryImage = "a.png?w=1&h=2", StoryTitleLastChap = "Chương 1", StoryLinkImageSmall = "http://x/S?a&b", StoryLinkImageLarge = "http://x/L" };
			// Values holding < and & must come back unchanged from ParseSoapXmlForHomeItems.
			Assert.True(helper.SetAllItemsForFollowStoryLocal(new List<StoryModel> { story }));
			var read = new XmlParser().ParseSoapXmlForHomeItems(file, true).Single();
			Assert.Equal(("Tom <3 Jerry", "a.png?w=1&h=2"), (read.StoryName, read.StoryImage));

			// No result element to hold the picture roots: the story is not added, and not half-added.
			var partial = "<ListStories xmlns=\"http://tempuri.org/\"><Story><MongoId>s1</MongoId></Story></ListStories>";
			File.WriteAllText(file, partial);
			// The edit must report false and leave the file exactly as written before it.
			Assert.False(helper.SetItemForFollowStoryLocal(story));
			Assert.Equal(partial, File.ReadAllText(file));
		}

		[Fact]
		public void FollowAndUnfollowOnTheStoryScreenAreSavedAndReadBackAtStart()
		{
			Launch();
			AndroidHost.Item("GridView", 0);
			AndroidHost.Click("btnStoryDetail_Follow");
			Assert.Equal("Bỏ theo dõi", FollowLabel);
			Assert.Equal("Theo dõi truyện thành công", AndroidHost.Toasts.Last());
			Assert.Equal(new[] { "s3" }, Saved());

			// After a restart the label comes from the file. Answering yes empties the file and
			// shows the unfollow toast.
			Restart();
			Launch();
			AndroidHost.Item("GridView", 0);
			Assert.Equal("Bỏ theo dõi", FollowLabel);
			TapAndAnswer("btnStoryDetail_Follow", true);
			Assert.Equal("Theo dõi", FollowLabel);
			Assert.Equal("Bỏ theo dõi truyện thành công", AndroidHost.Toasts.Last());
			Assert.Empty(Saved());
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void UnfollowAnsweredNoChangesNothingAlsoWhenTheLabelIsTapped()
		{
			// s3 starts out followed through the file, so a tap asks the unfollow question.
			new XmlParser().WriteXmlForReadingFollowStory(CommonHelper.XmlReadingFollowFilePath, new List<TruyenTheoDoiModel> { new TruyenTheoDoiModel { StoryMongoID = "s3" } });
			Launch();
			AndroidHost.Item("GridView", 0);

			// Tapping the label rather than the button must ask the same question. Answering no
			// leaves no dialog and no toast, and the file is unchanged.
			TapAndAnswer("txtTheoDoiTruyen", false);
			Assert.Empty(AndroidHost.OpenDialogs);
			Assert.Equal("Bỏ theo dõi", FollowLabel);
			Assert.Empty(AndroidHost.Toasts);
			Assert.Equal(new[] { "s3" }, Saved());
		}

		[Fact]
		public void HoldingAStoryOnTheGridFollowsAndUnfollowsIt()
		{
			Launch();
			// A long press on cell 1 (s1) opens a popup whose button1 text depends on whether s1
			// is followed.
			AndroidHost.LongItem("GridView", 1);
			Assert.Equal("Theo dõi truyện", AndroidHost.Find<Button>("button1").Text);
			AndroidHost.Click("button1");
			Assert.Empty(AndroidHost.OpenPopups);
			Assert.Equal("Theo dõi truyện thành công", AndroidHost.Toasts.Last());
			Assert.Equal(new[] { "s1" }, Saved());

			AndroidHost.LongItem("GridView", 1);
			Assert.Equal("Bỏ theo dõi truyện", AndroidHost.Find<Button>("button1").Text);
			AndroidHost.Click("button1");
			Assert.Empty(Saved());
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void LoggedInTheFollowedListComesFromAndGoesToTheService()
		{
			// Logs in through the service before Launch; Task.Run runs the async call and Result
			// waits for the user info.
			CommonHelper.UserInfo = Task.Run(() => new LoginService().LoginAsync("reader", "matkhau1", ConstHelper.UrlApiWeldeLiaGetLogin)).Result;
			Launch();
			AndroidHost.LongItem("GridView", 1);
			// Logged in, s1 already shows as followed, so the state comes from the service's list
			// for this user.
			Assert.Equal("Bỏ theo dõi truyện", AndroidHost.Find<Button>("button1").Text);
			AndroidHost.Click("button1");

			AndroidHost.Item("GridView", 0);
			AndroidHost.Click("btnStoryDetail_Follow");

			var listed = Task.Run(() => new DownloadXmlHelper().GetFollowItemsFromServer(ConstHelper.UrlApiWeldeLiagetTruyenTheoDoi, "reader")).Result;
			// The service's list must now be s1 removed, s3 added and s2 kept, sorted for the
			// comparison.
			Assert.Equal(new[] { "s2", "s3" }, listed.Select(f => f.StoryMongoID).OrderBy(id => id));
			Assert.Empty(AndroidHost.Crashes);
		}
	}
}
