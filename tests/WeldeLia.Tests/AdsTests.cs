/*
 * Tests of when the app creates, shows and tears down its ad views, driven through AndroidHost
 * taps and back presses and checked against the records AdStandIn keeps for each ad. Each test
 * launches the app, walks from the story grid to a story and into its reader, then asserts on the
 * placement id, size, load, click, show and destroy state of those records. Settings on the server
 * data or on CommonHelper are changed before the screens that read them are opened.
 */
using System;
using Android.Host;
using Android.Views;
using Android.Widget;
using Com.Facebook.Ads;
using Com.Facebook.Ads.JavaSide;
using WeldeLia.Androids.Helpers;
using Xunit;

namespace WeldeLia.Tests
{
	public class AdsTests : Phone
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so this reset gives each test empty ad
		/// records and a Created count that starts at zero.
		/// </summary>
		public AdsTests() { AdStandIn.Reset(); }

		static void OpenStory() => AndroidHost.Item("GridView", 0);

		static void OpenReader() => AndroidHost.Item("listview", 0);

		/// <summary>
		/// Takes the first child of the named container, fails the test unless it is an AdView, and
		/// looks up that view's record by its native handle.
		/// </summary>
		static AdStandIn.AdRecord AdIn(string container) => AdStandIn.Find(Assert.IsType<AdView>(AndroidHost.Find<LinearLayout>(container).GetChildAt(0)).Handle);

		[Fact]
		public void ReaderBannerSitsInTheBottomBarWhichItsCloseButtonHides()
		{
			Launch();
			OpenStory();
			OpenReader();
			// Closes the skip-ads dialog that opens with the reader, so that the banner in the
			// bottom bar is what gets checked.
			AndroidHost.Click("skipAds");

			var banner = AdIn("layoutBottomDetail");
			Assert.Equal((CommonHelper.AdsModelWeldeLia.FbIDBanner, "BANNER_HEIGHT_50", true), (banner.PlacementId, banner.Size, banner.IsLoaded));
			AndroidHost.Click("btnCloseBanner");
			Assert.Equal(ViewStates.Invisible, AndroidHost.Current.FindViewById(WeldeLia.Resource.Id.layoutBottomDetail).Visibility);
			AndroidHost.Back();
			Assert.True(banner.IsDestroyed);
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void SkipAdsDialogShowsOnTheFirstAndNinthOnlineOpeningAndATapOnItsAdTurnsItOff()
		{
			Launch();
			OpenStory();
			OpenReader();
			Assert.Equal("BANNER_HEIGHT_90", AdIn("bannerForSkipAds").Size);
			// Tapping skipAds closes the dialog without touching its 90-high ad.
			AndroidHost.Click("skipAds");
			Assert.Empty(AndroidHost.OpenDialogs);
			AndroidHost.Back();
			AndroidHost.Back();

			// Openings two to eight happen offline: they still count as openings, but the
			// unchanged Created count shows that no ad is made for them.
			AndroidHost.Online = false;
			var made = AdStandIn.Created;
			OpenStory();
			for (int i = 2; i <= 8; i++)
			{
				OpenReader();
				AndroidHost.Back();
			}
			Assert.Equal(made, AdStandIn.Created);
			AndroidHost.Back();

			// Back online, this ninth opening brings the dialog and its ad back.
			AndroidHost.Online = true;
			OpenStory();
			OpenReader();
			var ad = AdIn("bannerForSkipAds");
			// A tap on the dialog's ad records one click, closes the dialog, turns IsShowSkipAds
			// off and stamps LastVisited with the current time.
			AndroidHost.Click("bannerForSkipAds");
			Assert.Equal(1, ad.Clicks);
			Assert.Empty(AndroidHost.OpenDialogs);
			Assert.False(CommonHelper.IsShowSkipAds);
			Assert.InRange(CommonHelper.SettingGeneral.LastVisited, DateTime.Now.AddMinutes(-1), DateTime.Now);
			Assert.Empty(AndroidHost.Crashes);
		}

		/// <summary>
		/// Nine story openings: with skip ads on, an interstitial comes on the 1st and 9th resume
		/// (every 8th), which gives 2. With it off, one comes only every 16th, so only the 1st,
		/// which gives 1. Each interstitial must be shown once, count one impression and be
		/// destroyed.
		/// </summary>
		[Theory]
		[InlineData(true, 2)]
		[InlineData(false, 1)]
		public void StoryScreenShowsAnInterstitialOnTheFirstResumeThenEvery8thOr16thWithoutSkipAds(bool showSkipAds, int expected)
		{
			Launch();
			CommonHelper.IsShowSkipAds = showSkipAds;
			for (int i = 0; i < 9; i++)
			{
				OpenStory();
				AndroidHost.Back();
			}

			Assert.Equal(expected, AdStandIn.Interstitials.Count);
			Assert.All(AdStandIn.Interstitials, a => Assert.Equal((CommonHelper.AdsModelWeldeLia.FbIDFull, 1, 1, true), (a.PlacementId, a.Shows, a.Impressions, a.IsDestroyed)));
			Assert.Empty(AndroidHost.Crashes);
		}

		[Fact]
		public void NoAdIsMadeWhenTheAdsFileTurnsDisplayOff()
		{
			// Ads are turned off before Launch so that the start-up read of the ads file already
			// sees them disabled. The bottom bar then stays invisible and no ad object is created.
			Server.Data.AdsDisplay = false;
			Launch();
			OpenStory();
			OpenReader();

			Assert.Equal(0, AdStandIn.Created);
			Assert.Empty(AndroidHost.OpenDialogs);
			Assert.Equal(ViewStates.Invisible, AndroidHost.Current.FindViewById(WeldeLia.Resource.Id.layoutBottomDetail).Visibility);
			Assert.Empty(AndroidHost.Crashes);
		}
	}
}
