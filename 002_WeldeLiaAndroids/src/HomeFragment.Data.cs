using System.Collections.Generic;
using WeldeLia.Androids.Helpers;
using WeldeLia.Androids.Model;

namespace WeldeLia.Androids
{
	public partial class HomeFragment
	{
		/// <summary>
		/// Loads the grid for this fragment's listing: a category's stories, the completed ones, or
		/// the latest updates.
		/// </summary>
		private async void InitData()
		{
			List<StoryModel> items = null;
			try
			{
				using (var downloadXmlHelper = new DownloadXmlHelper())
				{
					if (!string.IsNullOrEmpty(mongoIdCate))
						items = await downloadXmlHelper.BeginDownloadingForGetStoryInCategory(ConstHelper.UrlApiWeldeLiaGetStoryInCategory, mongoIdCate, sPage: currentPageIndex.ToString());
					else if (isStoryCompleted)
						items = await downloadXmlHelper.BeginDownloadingForGetStoryByStatus(ConstHelper.UrlApiWeldeLiaGetStoryByStatus, iPage: currentPageIndex.ToString());
					else
						items = await downloadXmlHelper.BeginDownloadingForHomeItems(ConstHelper.UrlApiWeldeLiaGetTopStory, type: IsUpdateTopStory ? "0" : "1", iPage: currentPageIndex.ToString());
				}
			}
			catch
			{
			}

			if (Activity != null && GridViewHome != null)
				GridViewHome.Adapter = new HomeAdapter(Activity, items);
		}

		private void ContextItemClicked(bool isFollowing, StoryModel story)
		{
		}
	}
}
