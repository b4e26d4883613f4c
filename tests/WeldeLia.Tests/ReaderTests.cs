/*
 * Drives the reader screen through the host's simulated taps, starting from the home grid, and
 * checks both what the screen shows and what the app writes to the phone's storage: bookmarks,
 * reading history and the followed-stories file. Phone gives each test fresh storage, server and
 * app state. Restart in the middle of a test clears the app's static state but keeps the files, so
 * a check after the next Launch shows the data was read back from disk. Server data is edited
 * before Launch, and most tests end by checking that the host recorded no crash.
 */
using System.IO;
using System.Linq;
using Android.Graphics;
using Android.Host;
using Android.Views;
using Android.Widget;
using WeldeLia.Androids.Helpers;
using WeldeLia.Androids.Model;
using WeldeLia.Server;
using Xunit;

namespace WeldeLia.Tests
{
	public class ReaderTests : Phone
	{
		/// <summary>
		/// Set by OpenChapter to the story it opened, so later asserts can compare saved bookmarks
		/// with its Id and Name.
		/// </summary>
		ComicStory story;

		/// <summary>From the home grid: the first story, then the chapter at that row of its list.</summary>
		ComicChapter OpenChapter(int row)
		{
			// Changed before Launch, as are the other server edits in these tests.
			Server.Data.AdsDisplay = false;
			Launch();
			// Mirrors the grid's order, latest update first, so this is the story in grid cell 0.
			story = Server.Data.Stories.OrderByDescending(s => s.UpdateTime).First();
			AndroidHost.Item("GridView", 0);
			AndroidHost.Item("listview", row);
			// The chapter list runs by descending Number, so row 0 is the newest chapter and row 1
			// the one before it; the same ordering picks the chapter the tap opened.
			return story.Chapters.OrderByDescending(c => c.Number).ElementAt(row);
		}

		[Fact]
		public void PagesShowInPageOrderAndZoomAndCommentsOpen()
		{
			// Gives the first story's newest chapter 12 pages before the app loads it, so the
			// reader should build exactly 12 rows.
			Server.Data.Stories.OrderByDescending(s => s.UpdateTime).First().LastChapter.Pages = 12;
			var chapter = OpenChapter(0);

			var list = AndroidHost.Find<ListView>("chapter_detail_listview");
			// Reads the adapter's items rather than the views, to check the URLs the app built.
			var pages = Enumerable.Range(0, 12).Select(i => ((BaseAdapter<ChapterDetailModel>)list.Adapter)[i]).ToList();
			// Page numbers in the URLs start at 1: for a chapter with Id c, row 0 must end in
			// c/1.png and row 11 in c/12.png, taking the part after /Chapters/.
			Assert.Equal(Enumerable.Range(1, 12).Select(n => chapter.Id + "/" + n + ".png"), pages.Select(p => p.ImageUrl.Split("/Chapters/")[1]));
			// No page may arrive with a local image path.
			Assert.All(pages, p => Assert.Null(p.ImagePath));
			Assert.All(list.ChildViews(), row => Assert.Equal(ViewStates.Visible, row.FindViewById<ImageView>(WeldeLia.Resource.Id.img_chapter_detail).Visibility));

			// A long press on row 1 opens the zoom dialog; Assert.Same requires that it show the
			// very Drawable object of that row, not another copy.
			AndroidHost.LongItem("chapter_detail_listview", 1);
			Assert.Same(list.GetChildAt(1).FindViewById<ImageView>(WeldeLia.Resource.Id.img_chapter_detail).Drawable, AndroidHost.Find<ImageView>("chapter_image_picture").Drawable);
			AndroidHost.Click("hictan_btn_close_dialog");
			Assert.Empty(AndroidHost.OpenDialogs);

			// Rotation rebuilds the screen, and the new list must again hold all 12 rows.
			AndroidHost.Rotate();
			Assert.Equal(12, AndroidHost.Find<ListView>("chapter_detail_listview").ChildCount);
			// The comment button opens CommentActivity; Back returns to the reader, and btnBack
			// leaves it for the story screen.
			AndroidHost.Click("btnShowComment");
			Assert.Equal("CommentActivity", AndroidHost.Current.GetType().Name);
			AndroidHost.Back();
			AndroidHost.Click("btnBack");
			Assert.Equal("StoryDetailActivity", AndroidHost.Current.GetType().Name);
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void ReadingOptionsSwitchListAndGalleryKeepingThePage()
		{
			OpenChapter(0);
			// rbSimple switches to the gallery, which the shared setting records as
			// IsVerticalDirection false and which hides the list.
			AndroidHost.Click("btnSettingAppearance");
			AndroidHost.Click("rbSimple");
			Assert.False(CommonHelper.SettingGeneral.IsVerticalDirection);
			Assert.Equal(ViewStates.Invisible, AndroidHost.Current.FindViewById(WeldeLia.Resource.Id.chapter_detail_listview).Visibility);
			// Selecting gallery page 2 hides the footer.
			AndroidHost.Item("chapter_detail_gallery", 2);
			Assert.Equal(ViewStates.Invisible, AndroidHost.Current.FindViewById(WeldeLia.Resource.Id.hictan_footer_chapter_detail).Visibility);
			AndroidHost.Item("chapter_detail_gallery", 2);
			AndroidHost.Click("btnSettingAppearance");

			// Back to the vertical list, which must open at the page chosen in the gallery,
			// position 2.
			AndroidHost.Click("rbFollow");
			Assert.True(CommonHelper.SettingGeneral.IsVerticalDirection);
			Assert.Equal(2, AndroidHost.Find<ListView>("chapter_detail_listview").FirstVisiblePosition);

			// Read first, so the check below passes whichever value the setting started with.
			var animated = CommonHelper.SettingGeneral.IsAnimated;
			AndroidHost.Check("cbAnimation");
			AndroidHost.Check("cbNeedChangeTheme");
			// Seek position 5 is expected to reach the host's system setting screen_brightness as
			// 20.
			AndroidHost.Seek("seekBarBrightness", 5);
			Assert.NotEqual(animated, CommonHelper.SettingGeneral.IsAnimated);
			Assert.Equal(20, AndroidHost.SystemSettings["screen_brightness"]);
			// The same button toggles the panel, so this tap hides it.
			AndroidHost.Click("btnSettingAppearance");
			Assert.Equal(ViewStates.Invisible, AndroidHost.Current.FindViewById(WeldeLia.Resource.Id.rlSettingAppearance).Visibility);
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void BookmarkShowsTheRibbonWhichReopensTheChapterAtThatPage()
		{
			// Row 1 is the second-newest chapter, so the ribbon cannot pass just by opening the
			// newest one.
			var chapter = OpenChapter(1);
			AndroidHost.Click("btnSettingAppearance");
			AndroidHost.Click("rbSimple");
			AndroidHost.Item("chapter_detail_gallery", 2);
			AndroidHost.Item("chapter_detail_gallery", 2);
			AndroidHost.Click("btnSaveBookmarkIcon");
			AndroidHost.Back();
			AndroidHost.Back();
			// After two Backs, child 0 of group 1 in lvExp is chosen, which must lead back to this
			// chapter's bookmark.
			AndroidHost.Child("lvExp", 1, 0);

			AndroidHost.Click("btnBookmark");
			Assert.Equal(chapter.Title, AndroidHost.Find<TextView>("TitleDetail").Text);
			Assert.Equal(2, AndroidHost.Find<Gallery>("chapter_detail_gallery").FirstVisiblePosition);
			// The bookmark file under Library must hold exactly one entry: this story and chapter
			// at page 2.
			var saved = new XmlParser().GetXmlForBookmarkStories(Path.Combine(Storage, "Library", ConstHelper.BOOKMARK_STORIES));
			Assert.Equal((story.Id, story.Name, chapter.Id, 2), saved.Select(b => (b.StoryId, b.StoryName, b.ChapterId, b.BookmarkRow)).Single());
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void ClosingTheReaderWritesTheHistoryTheStoryScreenReadsBack()
		{
			var chapter = OpenChapter(1);
			AndroidHost.Back();
			Assert.Equal("Đọc tiếp", AndroidHost.Find<Button>("btnReading_StoryDetail").Text);
			AndroidHost.Back();
			// Restart drops the app's in-memory state, so the label and colors after it can only
			// come from the history file written on closing the reader.
			Restart();
			Launch();
			AndroidHost.Item("GridView", 0);

			Assert.Equal("Đọc tiếp", AndroidHost.Find<Button>("btnReading_StoryDetail").Text);
			var rows = AndroidHost.Find<ListView>("listview").ChildViews().Select(r => r.FindViewById<TextView>(WeldeLia.Resource.Id.NameStory).CurrentTextColor).ToList();
			// Only row 1, the chapter that was read, has the color 99,100,99.
			Assert.Equal(new[] { false, true, false }, rows.Select(c => c.ToArgb() == Color.Rgb(99, 100, 99).ToArgb()));
			AndroidHost.Click("btnReading_StoryDetail");
			Assert.Equal(chapter.Title, AndroidHost.Find<TextView>("TitleDetail").Text);
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void ABookmarkOfANameWithAnAmpersandIsReadBackAndRemovingTheLastOneIsKept()
		{
			// The name holds & and <, which XML must escape. It is set before the story is opened
			// so the bookmark stores it.
			Server.Data.Stories.OrderByDescending(s => s.UpdateTime).First().Name = "Tom & Jerry <3";
			OpenChapter(0);
			AndroidHost.Click("btnSaveBookmarkIcon");
			AndroidHost.Back();
			Restart();
			Launch();
			// Read after a restart, so the name comes from the file and proves the escaping
			// round-trips.
			Assert.Equal("Tom & Jerry <3", CommonHelper.BookmarkStories.Single().StoryName);

			AndroidHost.Item("GridView", 0);
			AndroidHost.Item("listview", 0);
			// After these taps and a restart the list must be empty: removing the only bookmark
			// has to reach the file too.
			AndroidHost.Click("btnSaveBookmarkIcon");
			AndroidHost.Click("btnSaveBookmarkIcon");
			AndroidHost.Back();
			Restart();
			Launch();
			Assert.Empty(CommonHelper.BookmarkStories);
		}

		[Fact]
		public void AChapterThatDoesNotLoadLeavesNoProgressDialog()
		{
			Server.Data.AdsDisplay = false;
			Launch();
			AndroidHost.Item("GridView", 0);
			// The server stops after the story screen has loaded, so only the chapter's own load
			// fails. The reader must still open, with its progress dialog closed.
			Server.Stop();
			AndroidHost.Item("listview", 0);
			Assert.Equal("ChapterDetailActivity", AndroidHost.Current.GetType().Name);
			Assert.Empty(AndroidHost.OpenDialogs);
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void ContinueReadingOpensTheChapterReadLast()
		{
			Server.Data.AdsDisplay = false;
			var s = Server.Data.Stories.OrderByDescending(x => x.UpdateTime).First();
			var (older, newer) = (s.Chapters[0], s.Chapters[1]);
			// The newer chapter's entry is an hour more recent than the older one's, so continue
			// reading must choose it.
			new XmlParser().WriteXmlForHistoryStories(Path.Combine(CommonHelper.GetPathPersonalFolder("Library/Histories"), s.Id + ".xml"), new()
			{
				new HistoryModel { StoryId = s.Id, ChapterId = newer.Id, ChapterName = newer.Title, LastUpdateDate = System.DateTime.Now },
				new HistoryModel { StoryId = s.Id, ChapterId = older.Id, ChapterName = older.Title, LastUpdateDate = System.DateTime.Now.AddHours(-1) },
			});
			Launch();
			AndroidHost.Item("GridView", 0);
			AndroidHost.Click("btnReading_StoryDetail");

			Assert.Equal(newer.Title, AndroidHost.Find<TextView>("TitleDetail").Text);
		}

		[Fact]
		public void TheGridsNewestChapterButtonOpensThatChapterWithItsPages()
		{
			Server.Data.AdsDisplay = false;
			var second = Server.Data.Stories.OrderByDescending(s => s.UpdateTime).ElementAt(1);
			second.LastChapter.Pages = 5;
			Launch();
			// Taps btnNewChapStory in grid cell 1, the second story, whose newest chapter was
			// given 5 pages.
			AndroidHost.Click("btnNewChapStory", 1);

			var list = AndroidHost.Find<ListView>("chapter_detail_listview");
			Assert.Equal(5, list.Count);
			Assert.EndsWith(second.LastChapter.Id + "/5.png", ((BaseAdapter<ChapterDetailModel>)list.Adapter)[4].ImageUrl);
			// Back returns straight to the home grid, not to a story screen.
			AndroidHost.Back();
			Assert.Equal("HomeActivity", AndroidHost.Current.GetType().Name);
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void OpeningTheNewestChapterCountsAVisitInTheFollowedStoriesFile()
		{
			Server.Data.AdsDisplay = false;
			var id = Server.Data.Stories.OrderByDescending(s => s.UpdateTime).First().Id;
			// Writes the followed-stories file before Launch, holding only the first story, with
			// no visit count set.
			new XmlParser().WriteXmlForReadingFollowStory(CommonHelper.XmlReadingFollowFilePath, new() { new TruyenTheoDoiModel { StoryMongoID = id } });
			Launch();
			AndroidHost.Click("btnNewChapStory");

			Assert.Equal(Server.Data.Stories.OrderByDescending(s => s.UpdateTime).First().LastChapter.Title, AndroidHost.Find<TextView>("TitleDetail").Text);
			// Opening the newest chapter from the grid must raise that story's SoLanXem in the
			// file to 1.
			Assert.Equal(1, new XmlParser().ReadXmlForReadingFollowStory(CommonHelper.XmlReadingFollowFilePath).Single().SoLanXem);
			Assert.Empty(AndroidHost.Crashes);
		}
	}
}
