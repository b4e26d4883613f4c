/*
 * Tests of two static help screens, each launched directly: the DNS guide list with its five steps
 * and the usage guide with eleven groups, all expanded, each holding one child row.
 */
using System.Linq;
using Android.Host;
using Android.Widget;
using WeldeLia.Androids;
using Xunit;

namespace WeldeLia.Tests
{
	public class InfoScreenTests : Phone
	{
		[Fact]
		public void DnsGuideShowsFiveStepsWithTheOverviewOnTheFirstRowOnly()
		{
			AndroidHost.Launch(typeof(GuidelineModifyDnsActivity));

			Assert.Equal("HƯỚNG DẪN ĐỔI DNS WIFI MẠNG VNPT", AndroidHost.Find<TextView>("actionbar_title").Text);
			var list = AndroidHost.Find<ListView>("lst_content_page");
			Assert.Equal(5, list.Count);
			for (int i = 0; i < 5; i++)
			{
				var row = list.GetChildAt(i);
				Assert.Equal("Bước " + (i + 1) + ":", row.FindViewById<TextView>(WeldeLia.Resource.Id.textview_heading).Text);
				Assert.False(string.IsNullOrEmpty(row.FindViewById<TextView>(WeldeLia.Resource.Id.textview_content).Text));
				Assert.NotNull(row.FindViewById<ImageView>(WeldeLia.Resource.Id.image_content).Drawable);
				var overview = row.FindViewById<TextView>(WeldeLia.Resource.Id.textview_overview).Text;
				// Only the first step carries overview text; on every other row it must be empty.
				Assert.Equal(i == 0, overview.Length > 0);
			}
			// The fifth row's picture must be the drawable whose name contains
			// guideline_modify_dns_step6_new.
			Assert.Contains("guideline_modify_dns_step6_new", list.GetChildAt(4).FindViewById<ImageView>(WeldeLia.Resource.Id.image_content).Drawable.ToString());
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void HelpScreenShowsElevenExpandedGroups()
		{
			AndroidHost.Launch(typeof(SupportActivity));

			Assert.Equal("HƯỚNG DẪN SỬ DỤNG", AndroidHost.Find<TextView>("tvChucNang").Text);
			var list = AndroidHost.Find<ExpandableListView>("expandlableList");
			var rows = list.Rows;
			// Header rows have Child below zero, so these two counts mean eleven groups, each with
			// exactly one child row.
			Assert.Equal(11, rows.Count(r => r.Child < 0));
			Assert.Equal(11, rows.Count(r => r.Child == 0));
			Assert.All(Enumerable.Range(0, 11), g => Assert.True(list.IsGroupExpanded(g)));
			var first = rows.Single(r => r.Group == 0 && r.Child == 0).View.FindViewById<TextView>(WeldeLia.Resource.Id.tvNameItemChild).Text;
			Assert.StartsWith("\tBạn vuốt màn hình xuống", first);
			Assert.Equal("Trang chủ - cập nhật truyện mới", rows.Single(r => r.Group == 0 && r.Child < 0).View.FindViewById<TextView>(WeldeLia.Resource.Id.tvNameItemParent).Text);
			Assert.Empty(AndroidHost.Crashes);
		}
	}
}
