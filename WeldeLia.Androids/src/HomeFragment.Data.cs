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

		/// <summary>
		/// Back on the grid, its rows are drawn again so a bookmark made meanwhile shows its ribbon.
		/// </summary>
		public override void OnResume()
		{
			base.OnResume();
			(GridViewHome?.Adapter as HomeAdapter)?.NotifyDataSetChanged();
		}

		/// <summary>
		/// The popup's button: follows or unfollows the held story as the story screen does, the
		/// popup itself standing for the confirmation.
		/// </summary>
		private void ContextItemClicked(bool isFollowing, StoryModel story)
		{
			if (isFollowing)
			{
				CommonHelper.FollowingStories.Add(new TruyenTheoDoiModel { StoryMongoID = story.MongoId, StoryName = story.StoryName, StoryImage = story.Image, StoryChapterLasted = story.UpdatedChapter, StoryUrlDetailLasted = story.StoryLatestChapterURL });
				if (!story.IsFull)
					CommonHelper.AddPushForFollowingStory(story.MongoId);
			}
			else
			{
				CommonHelper.FollowingStories.RemoveAll(x => x.StoryMongoID == story.MongoId);
				if (!story.IsFull)
					CommonHelper.RemovePushForFollowingStory(story.MongoId);
			}

			using (var xmlParser = new XmlParser())
				xmlParser.WriteXmlForReadingFollowStory(CommonHelper.XmlReadingFollowFilePath, CommonHelper.FollowingStories);
			CommonHelper.ShowToast(Activity, isFollowing ? "Theo dõi truyện thành công" : "Bỏ theo dõi truyện thành công", Android.Widget.ToastLength.Short);
		}
	}
}
