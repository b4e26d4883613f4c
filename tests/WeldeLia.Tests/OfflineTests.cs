/*
 * Tests of downloading chapters and reading them without a connection, using story s1 from grid
 * row 1. Downloads start from the per-chapter icon in the chapter list. The downloads screen,
 * reached through the home menu, lists saved stories and their chapters, and settings can clear
 * the image cache and the saved stories. Stopping downloads is driven with direct taps so the
 * looper only runs when RunUntilIdle is called.
 */
using System.IO;
using System.Linq;
using Android.App;
using Android.Host;
using Android.Views;
using Android.Widget;
using RadialProgress;
using WeldeLia.Androids;
using WeldeLia.Androids.Helpers;
using WeldeLia.Androids.Model;
using Xunit;

namespace WeldeLia.Tests
{
	public class OfflineTests : Phone
	{
		// Grid row 1 is s1 "Kiếm Khách Phương Nam"; its chapter rows are 0 = chương 3, 1 = chương 2, 2 = chương 1.
		public OfflineTests() { Server.Data.AdsDisplay = false; }

		static View Row(string list, int n) => AndroidHost.Find<ListView>(list).GetChildAt(n);

		static string Text(View row, int id) => row.FindViewById<TextView>(id).Text;

		/// <summary>
		/// Home is opened first so the side menu is the home screen's; group 1, child 1 is the
		/// downloads entry.
		/// </summary>
		static void OpenDownloads()
		{
			AndroidHost.Menu("home");
			AndroidHost.Child("lvExp", 1, 1);
		}

		[Fact]
		public void DownloadedChaptersAreListedOfflineWithTheirPages()
		{
			Launch();
			AndroidHost.Item("GridView", 1);
			// Chapter 1 (row 2) and then chapter 2 (row 1) are downloaded. The finished progress
			// view and the empty queue show both are done before the checks.
			AndroidHost.Click("DownloadEachChapter", 2);
			AndroidHost.Click("DownloadEachChapter", 1);
			var progress = (RadialProgressView)((ViewGroup)Row("listview", 2).FindViewById(WeldeLia.Resource.Id.ProgressBarDownload)).GetChildAt(0);
			Assert.True(progress.IsDone);
			Assert.Empty(CommonHelper.QueueStoryToDownloading);

			OpenDownloads();
			var story = Row("listView_OfflineStory", 0);
			Assert.Equal("Kiếm Khách Phương Nam", Text(story, WeldeLia.Resource.Id.txtViewStoryName_OfflineStory));
			Assert.Equal("2 chương", Text(story, WeldeLia.Resource.Id.txtViewNumberOfChapters_OfflineStory));
			Assert.NotNull(story.FindViewById<ImageView>(WeldeLia.Resource.Id.imgViewStory_OfflineStory).Drawable);
			AndroidHost.Item("listView_OfflineStory", 0);
			var chapters = Enumerable.Range(0, 2).Select(n => Row("listView_OfflineChapter", n))
				.Select(r => Text(r, WeldeLia.Resource.Id.txtViewChapterName_OfflineChapter) + " - " + Text(r, WeldeLia.Resource.Id.txtViewNumberOfPages_OfflineChapter));
			// Offline chapters are listed oldest first, each with its three saved pages.
			Assert.Equal(new[] { "Chương 1: Lên đường - 3 trang", "Chương 2: Bến đò đêm - 3 trang" }, chapters);
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void AChapterIsReadOfflineFromItsSavedPages()
		{
			Launch();
			AndroidHost.Item("GridView", 1);
			AndroidHost.Click("DownloadEachChapter", 0);
			// Stopping the service and going offline makes the pages come only from the saved
			// files.
			Server.Stop();
			AndroidHost.Online = false;
			OpenDownloads();
			AndroidHost.Item("listView_OfflineStory", 0);
			AndroidHost.Item("listView_OfflineChapter", 0);

			Assert.IsType<ChapterDetailActivity>(AndroidHost.Current);
			Assert.Equal("Chương 3: Trận chiến trên đèo", AndroidHost.Find<TextView>("TitleDetail").Text);
			var pages = AndroidHost.Find<ListView>("chapter_detail_listview");
			Assert.Equal(3, pages.Count);
			Assert.All(Enumerable.Range(0, 3), n => Assert.NotNull(pages.GetChildAt(n).FindViewById<ImageView>(WeldeLia.Resource.Id.img_chapter_detail).Drawable));
			AndroidHost.Click("btnShowComment");
			AndroidHost.Click("btnSaveBookmarkIcon");
			// Both actions are refused with toasts, in the order they were tapped.
			Assert.Equal(new[] { "Không thể xem được bình luận khi đọc offline", "Không thể đánh dấu trang khi đọc offline" }, AndroidHost.Toasts);
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void StoppingCancelsTheRunningDownloadAndSkipsAQueuedOne()
		{
			Launch();
			AndroidHost.Item("GridView", 1);
			View Icon(int row) => Row("listview", row).FindViewById(WeldeLia.Resource.Id.DownloadEachChapter);
			void Stop(int row)
			{
				// Tapping a busy chapter's icon again asks for confirmation; the positive button
				// stops it.
				Icon(row).PerformClick();
				((AlertDialog)AndroidHost.OpenDialogs.Last()).GetButton(AlertDialog.ButtonPositive).PerformClick();
			}

			// Taps between which the looper does not run: chương 1 is downloading, chương 2 waits.
			Icon(2).PerformClick();
			Icon(1).PerformClick();
			// The waiting chương 2 is stopped first, then the running chương 1. Only RunUntilIdle
			// lets the looper handle both.
			Stop(1);
			Stop(2);
			AndroidHost.RunUntilIdle();

			// No partial folder may remain, the queue must be empty, and both rows must show their
			// download icon again.
			Assert.Empty(Directory.GetDirectories(Path.Combine(Storage, "Offline Stories")));
			Assert.Empty(CommonHelper.QueueStoryToDownloading);
			Assert.All(new[] { 1, 2 }, n => Assert.Equal(ViewStates.Visible, Row("listview", n).FindViewById(WeldeLia.Resource.Id.IconTaiVe).Visibility));

			// A new download after the stops must still work and be listed as one chapter.
			AndroidHost.Click("DownloadEachChapter", 1);
			OpenDownloads();
			Assert.Equal("1 chương", Text(Row("listView_OfflineStory", 0), WeldeLia.Resource.Id.txtViewNumberOfChapters_OfflineStory));
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void SettingsTurnOn3GModeAndClearTheCacheAndTheDownloads()
		{
			Launch();
			AndroidHost.Item("GridView", 1);
			AndroidHost.Click("DownloadEachChapter", 0);
			// A file is planted in the image cache so there is something for the clear-cache
			// button to remove.
			var cached = Path.Combine(CommonHelper.GetPathPersonalFolder("Library/Cached Images"), "c1c");
			Directory.CreateDirectory(cached);
			File.WriteAllText(Path.Combine(cached, "00_1.png"), "x");
			AndroidHost.Menu("home");
			AndroidHost.Child("lvExp", 2, 0);

			AndroidHost.Check("sw3GVNPT_Setting");
			Assert.True(CommonHelper.Is3GVNPT);
			// With 3G mode on, ChapterDetailModel rewrites a blogspot image URL to go through the
			// converter page.
			Assert.Equal("http://admin.comicreader.example/convertl.aspx?urlload=http://a.blogspot.com/1.jpg", new ChapterDetailModel { ImageUrl = "http://a.blogspot.com/1.jpg" }.ImageUrl);
			AndroidHost.Click("btnClearCached_Setting");
			// The clear removes the cache's contents but keeps the folder itself.
			Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(Storage, "Library", "Cached Images")));
			AndroidHost.Click("btnClearOfflineStory_Setting");
			Assert.Equal(new[] { "Đã bật chế độ đọc truyện 3G/4G", "Đã xoá dữ liệu trong cache", "Đã xoá truyện đã tải về" }, AndroidHost.Toasts);

			// After clearing downloads, the downloads screen must list no stories.
			AndroidHost.Back();
			AndroidHost.Child("lvExp", 1, 1);
			Assert.Equal(0, AndroidHost.Find<ListView>("listView_OfflineStory").Count);
		}
	}
}
