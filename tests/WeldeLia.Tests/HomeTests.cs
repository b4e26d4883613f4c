/*
 * Tests of the home screen: the story grid, the side menu lvExp with its saved category list, the
 * menu entries for categories, completed stories and the version check, keyword search, and the
 * placeholder row that explains an empty grid. Menu rows are addressed by group and child index
 * through AndroidHost.Child, and menu items are read from ExpandableListView.Rows, where header
 * rows have Child below zero. Expected values come from Server.Data, so the tests follow whatever
 * stories and categories the fake service holds.
 */
using System.IO;
using System.Linq;
using Android.Host;
using Android.Widget;
using WeldeLia.Androids.Helpers;
using Xunit;

namespace WeldeLia.Tests
{
	public class HomeTests : Phone
	{
		/// <summary>
		/// Rows without a txtStoryName view, such as the placeholder row, give null instead of
		/// throwing.
		/// </summary>
		string[] GridNames() => AndroidHost.Find<GridView>("GridView").ChildViews()
			.Select(row => row.FindViewById<TextView>(WeldeLia.Resource.Id.txtStoryName)?.Text).ToArray();

		/// <summary>
		/// The placeholder shows as the grid's first child, and its reason is the text of the
		/// btnGetUsername button.
		/// </summary>
		string PlaceholderText() => AndroidHost.Find<GridView>("GridView").GetChildAt(0).FindViewById<Button>(WeldeLia.Resource.Id.btnGetUsername).Text;

		[Fact]
		public void StartShowsTheLatestUpdatedStoriesWithTheMenu()
		{
			Launch();

			var expected = Server.Data.Stories.OrderByDescending(s => s.UpdateTime).Select(s => s.Name).ToArray();
			Assert.Equal(expected, GridNames());
			// Only child rows (Child >= 0) are kept; group headers are dropped.
			var menu = AndroidHost.Find<ExpandableListView>("lvExp").Rows.Where(r => r.Child >= 0)
				.Select(r => r.View.FindViewById<TextView>(WeldeLia.Resource.Id.childName).Text).ToList();
			Assert.Equal(new[] { "Đăng nhập", "Trang chủ", "Tải về", "Thông báo", "Truyện đã hoàn thành", "Cài đặt", "Kiểm tra phiên bản", "Hướng dẫn sử dụng" },
				menu.Where(m => !m.StartsWith("Hướng dẫn đổi")).Take(8));
			Assert.Equal(Server.Data.Categories.Select(c => c.Name.ToLowerInvariant()), menu.Skip(9).Select(m => m.ToLowerInvariant()));
			// The menu's category list must also be saved under Library.
			Assert.True(File.Exists(Path.Combine(Storage, "Library", ConstHelper.MENU_CATEGORY)));
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void KeptCategoriesAreRefreshedFromTheServiceForTheNextMenu()
		{
			// The category is added after the first start. The next start refreshes the kept list
			// from the service, and the start after that shows it, title-cased from "Tình cảm &
			// học đường".
			Launch();
			Server.Data.Categories.Add(new WeldeLia.Server.ComicCategory { Id = "cat4", Name = "Tình cảm & học đường" });
			Restart();
			Launch();
			Restart();
			Launch();
			Assert.Contains(AndroidHost.Find<ExpandableListView>("lvExp").Rows.Where(r => r.Child >= 0),
				r => r.View.FindViewById<TextView>(WeldeLia.Resource.Id.childName).Text == "Tình Cảm & Học Đường");
		}

		[Fact]
		public void CategoryFromTheMenuListsOnlyItsStories()
		{
			Launch();
			AndroidHost.Menu("home");
			// Group 3, child 0 is the first category in Server.Data.
			AndroidHost.Child("lvExp", 3, 0);

			var category = Server.Data.Categories[0];
			Assert.Equal(category.Name.ToLowerInvariant(), AndroidHost.Current.Title.ToLowerInvariant());
			// Both sides are sorted, because only the set of stories matters here, not the order
			// of the grid.
			Assert.Equal(Server.Data.Stories.Where(s => s.CategoryIds.Contains(category.Id)).Select(s => s.Name).OrderBy(n => n), GridNames().OrderBy(n => n));
		}

		[Fact]
		public void CompletedStoriesFromTheMenu()
		{
			Launch();
			// Group 1, child 3 is the completed-stories entry.
			AndroidHost.Child("lvExp", 1, 3);

			Assert.Equal(Server.Data.Stories.Where(s => s.IsFull).Select(s => s.Name).OrderBy(n => n), GridNames().OrderBy(n => n));
			Assert.Single(AndroidHost.BackStack);
		}

		[Fact]
		public void VersionDialogShowsTheManifestVersion()
		{
			Launch();
			// Group 2, child 1 opens the version dialog, whose text must contain the manifest's
			// VersionName.
			AndroidHost.Child("lvExp", 2, 1);

			var dialog = (Android.App.AlertDialog)AndroidHost.OpenDialogs.Single();
			Assert.Contains("phiên bản " + AppResources.Manifest.VersionName + ".", dialog.Message);
			AndroidHost.DialogButton(false);
			Assert.Empty(AndroidHost.OpenDialogs);
		}

		[Fact]
		public void SearchMatchesCaseAndSpacesButLeavesAccentsToTheKey()
		{
			// Calls the search download on the thread pool and blocks on Result to get the parsed
			// stories.
			System.Collections.Generic.List<WeldeLia.Androids.Model.StoryModel> Search(string key)
				=> System.Threading.Tasks.Task.Run(() => new DownloadXmlHelper().BeginDownloadingForSearchItems(ConstHelper.UrlApiWeldeLiaFindStoryByKeyword, key)).Result;

			// Case and spaces are ignored ("võsĩ" finds "Võ Sĩ Giấy"), but accents are not: "kiem
			// khach" finds nothing.
			Assert.Equal(new[] { "Kiếm Khách Phương Nam" }, Search("kiếm khách").Select(s => s.StoryName));
			Assert.Equal(new[] { "Võ Sĩ Giấy" }, Search("võsĩ").Select(s => s.StoryName));
			Assert.Empty(Search("kiem khach"));
		}

		[Fact]
		public void PlaceholderRowTellsWhyThereAreNoStories()
		{
			// Three reasons for an empty grid are checked in turn, with a restart before each: the
			// service is stopped, the phone is offline, and the service asks for an update.
			Server.Stop();
			Launch();
			Assert.Equal("Hiện tại không có truyện nào", PlaceholderText());
			Assert.Empty(AndroidHost.Crashes);

			Restart();
			AndroidHost.Online = false;
			Launch();
			Assert.Equal("Kiểm tra lại kết nối wifi/3G/4G", PlaceholderText());

			Restart();
			Server.Start();
			Server.Data.Stories.Clear();
			Server.Data.IsUpdate = true;
			Server.Data.LatestVersion = "1.2.0";
			Launch();
			Assert.Equal("Ham truyện đã có Version 1.2.0, cập nhật để tiếp tục đọc truyện.", PlaceholderText());
			// The update button must open an external intent pointing at LinkUpdate.
			AndroidHost.Click("btnBoocMem");
			Assert.Equal(Server.Data.LinkUpdate, AndroidHost.ExternalIntents.Single().Data.ToString());
		}
	}
}
