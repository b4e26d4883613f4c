namespace WeldeLia.Androids
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Threading.Tasks;
	using System.Xml.Serialization;

	using Android.App;
	using Android.Content;
	using Android.Content.PM;
	using Android.Graphics;
	using Android.Net;
	using Android.OS;
	using Android.Support.V4.Content;
	using Android.Views;
	using Android.Widget;

	using Com.Facebook.Ads;

	using WeldeLia.Androids.Helpers;
	using WeldeLia.Androids.Model;

	using SlidingMenu;
	using Resource = WeldeLia.Resource;


	/// <summary>The StoryDetailActivity class.</summary>
	[Activity(MainLauncher = false, Theme = "@style/WeldeLia.Theme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class StoryDetailActivity : BaseActivity
	{
		/// <summary>
		/// The cst dang cap nhat.
		/// </summary>
		private const string CST_DANG_CAP_NHAT = "Đang cập nhật";

		/// <summary>
		/// The cst dang tien hanh.
		/// </summary>
		private const string CST_DANG_TIEN_HANH = "Đang tiến hành";

		/// <summary>
		/// The cst da hoan thanh
		/// </summary>
		private const string CST_DA_HOAN_THANH = "Đã hoàn thành";

		#region Fields

		/// <summary>
		/// The number of times the interstitial ads were requested.
		/// </summary>
		private static int countShowInterstitialAds = 0;

		/// <summary>
		/// The listview.
		/// </summary>
		private ListView listview;

		/// <summary>
		/// The story model.
		/// </summary>
		private StoryModel storyModel;

		/// <summary>
		/// The for sharing.
		/// </summary>
		private string menuIdForSharing = "1385";

		/// <summary>
		/// The story name k for sharing.
		/// </summary>
		private string storyNameKForSharing = "dau-pha-thuong-khung";

		/// <summary>
		/// The button reading_ story detail.
		/// </summary>
		private Button btnReading_StoryDetail;

		/// <summary>
		/// The txt theo doi truyen.
		/// </summary>
		private TextView txtTheoDoiTruyen;

		/// <summary>
		/// The connectivity manager.
		/// </summary>
		private ConnectivityManager _connectivityManager;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="StoryDetailActivity"/> class.
		/// </summary>
		public StoryDetailActivity() : base(Resource.Layout.Menu_RightSidebar_Alternate_Layout)
		{
		}

		#region Properties

		/// <summary>
		/// Gets the connectivity manager.
		/// </summary>
		protected ConnectivityManager ConnectivityManager
		{
			get
			{
				// The service is fetched once and reused on later reads.
				this._connectivityManager = this._connectivityManager ?? (ConnectivityManager)this.GetSystemService(ConnectivityService);
				return this._connectivityManager;
			}
		}

		/// <summary>
		/// Gets a value indicating whether is connected.
		/// </summary>
		private bool IsConnected
		{
			get
			{
				// Any failure reading the network state is treated as "not connected".
				try
				{
					var activeConnection = this.ConnectivityManager.ActiveNetworkInfo;
					return activeConnection != null && activeConnection.IsConnected;
				}
				catch
				{
					return false;
				}
			}
		}

		#endregion
		#region Methods

		/// <summary>
		/// The on create.
		/// </summary>
		/// <param name="bundle">
		/// The bundle.
		/// </param>
		protected override void OnCreate(Bundle bundle)
		{
			try
			{
				base.OnCreate(bundle);

				// Cached on CommonHelper so that ShowInterstitialAds can skip requesting ads when
				// offline.
				CommonHelper.IsConnectedInternet = this.IsConnected;

				//-- get info 
				using (var reader = new StringReader(this.Intent.GetStringExtra("STORY_MODEL")))
				{
					var serializer = new XmlSerializer(typeof(StoryModel));
					this.storyModel = serializer.Deserialize(reader) as StoryModel;
				}

				//-- set more option
				this.ActionBar.SetDisplayOptions(ActionBarDisplayOptions.ShowCustom | ActionBarDisplayOptions.HomeAsUp, ActionBarDisplayOptions.HomeAsUp | ActionBarDisplayOptions.ShowCustom | ActionBarDisplayOptions.ShowTitle);
				this.ActionBar.SetCustomView(Resource.Layout.ActionBar_Layout);
				// The title view belongs to the custom action bar layout set just above it, so it
				// can be found before SetContentView.
				this.FindViewById<TextView>(Resource.Id.txtTopTitle).Text = storyModel.StoryName.ToUpper();

				//-- set content
				this.SetContentView(Resource.Layout.HomePageNotScroll_Layout);
				this.listview = this.FindViewById<ListView>(Resource.Id.listview);

				//-- get history stories and compare
				CommonHelper.CurrentHistoryStories = this.GetHistoryOfCurrentStory(this.storyModel.MongoId);

				//-- fill data
				this.InitData();

				//-- bind event click item 
				this.listview.ItemClick += (sender, e) =>
					{
						try
						{
							// The tapped row is taken from the adapter by position and disposed
							// once the intent has been started.
							using (var item = (this.listview.Adapter as StoryDetailAdapter) [e.Position])
							{
								using (var intent = new Intent(this, typeof(ChapterDetailActivity)))
								{
									intent.PutExtra("chapterId", item.MongoId);
									intent.PutExtra("chapterName", item.ChapTitle);
									intent.PutExtra("storyName", item.StoryName);
									intent.PutExtra("storyId", this.storyModel.MongoId);
									//-- mo trang gioi thieu
									intent.PutExtra("isNeedCheckNotRead", e.Position == 0);
									this.StartActivity(intent);
								}
							}

						}
						catch
						{
						}
					};

				//-- Bắt đầu đọc
				this.btnReading_StoryDetail = this.FindViewById<Button>(Resource.Id.btnReading_StoryDetail);
				// Button text is "continue reading" when any history exists, otherwise "start
				// reading". OnResume recomputes it from the same list.
				if (this.btnReading_StoryDetail != null)
				{
					//-- set text button
					this.btnReading_StoryDetail.Text = CommonHelper.CurrentHistoryStories != null && CommonHelper.CurrentHistoryStories.Count > 0 ? "Đọc tiếp" : "Bắt đầu đọc"; //-- da doc truyen

					this.btnReading_StoryDetail.Click += (sender, e) =>
					{
						try
						{
							//-- check du lieu
							if (this.listview != null && this.listview.Adapter != null && (this.listview.Adapter as StoryDetailAdapter).StoryDetailItems.Count > 0)
							{
								using (var intent = new Intent(this, typeof(ChapterDetailActivity)))
								{
									if (CommonHelper.CurrentHistoryStories != null && CommonHelper.CurrentHistoryStories.Count > 0)
									{
										//-- lay chapter da doc truyen
										using (var historyItem = CommonHelper.CurrentHistoryStories.Where(x => x.StoryId == storyModel.MongoId).OrderBy(x => x.LastUpdateDate).LastOrDefault())
										{
											if (historyItem != null)
											{
												intent.PutExtra("chapterId", historyItem.ChapterId);
												intent.PutExtra("chapterName", historyItem.ChapterName);
												intent.PutExtra("storyName", historyItem.StoryName);
												intent.PutExtra("storyId", historyItem.StoryId);
												// Passes the saved row so the chapter screen can
												// scroll back to where reading stopped.
												intent.PutExtra("rowToScroll", historyItem.BookmarkRow);
												//-- vi doc truyen roài nên ko cần kiểm tra
												intent.PutExtra("isNeedCheckNotRead", false);
												this.StartActivity(intent);
											}
											else 
											{
												//-- nэu chua doc truyen thi mo chap 1 cua truyen nay
												using (var chapInfo = (this.listview.Adapter as StoryDetailAdapter).StoryDetailItems.LastOrDefault())
												{
													intent.PutExtra("chapterId", chapInfo.MongoId);
													intent.PutExtra("chapterName", chapInfo.ChapTitle);
													intent.PutExtra("storyName", chapInfo.StoryName);
													intent.PutExtra("storyId", this.storyModel.MongoId);
													intent.PutExtra("isNeedCheckNotRead", false);
													this.StartActivity(intent);
												}
											}
										}
									}
									else
									{
										//-- nэu chua doc truyen thi mo chap 1 cua truyen nay
										using (var chapInfo = (this.listview.Adapter as StoryDetailAdapter).StoryDetailItems.LastOrDefault())
										{
											intent.PutExtra("chapterId", chapInfo.MongoId);
											intent.PutExtra("chapterName", chapInfo.ChapTitle);
											intent.PutExtra("storyName", chapInfo.StoryName);
											intent.PutExtra("storyId", this.storyModel.MongoId);
											intent.PutExtra("isNeedCheckNotRead", false);
											this.StartActivity(intent);
										}
									}
								}
							}
						}
						catch 
						{
						}
					};
				}

				//-- Theo dõi truyện
				this.txtTheoDoiTruyen = this.FindViewById<TextView>(Resource.Id.txtTheoDoiTruyen);

				//-- Set text 
				if (CommonHelper.FollowingStories.Exists(x => x.StoryMongoID == this.storyModel.MongoId))
				{
					this.FindViewById<TextView>(Resource.Id.lblStoryDetail_Follow).Text = "Bỏ theo dõi";
					this.FindViewById<ImageView>(Resource.Id.btnStoryDetail_Follow).Selected = true;
				}
				else
				{
					this.FindViewById<TextView>(Resource.Id.lblStoryDetail_Follow).Text = "Theo dõi";
					this.FindViewById<ImageView>(Resource.Id.btnStoryDetail_Follow).Selected = false;
				}

				//-- set lại hinh theo dõi
				this.FindViewById<ImageView>(Resource.Id.btnStoryDetail_Follow).SetImageDrawable(ContextCompat.GetDrawable(this, Resource.Drawable.story_follow_btn_background));

			}
			catch
			{
			}
		}

		/// <summary>
		/// Shows the interstitial ads.
		/// </summary>
		private async void ShowInterstitialAds()
		{
			try
			{
				// IsConnectedInternet is only refreshed in OnCreate, so when this screen resumes it
				// still uses the value taken at creation.
				if (!CommonHelper.IsConnectedInternet)
				{
					return;
				}

				if (CommonHelper.AdsModelWeldeLia == null || !CommonHelper.AdsModelWeldeLia.Display)
				{
					return;
				}
				// The counter is read before it is incremented, so the very first call (count 0)
				// shows an ad. After that an ad is requested every 8th call when IsShowSkipAds is
				// set, otherwise every 16th. For example, with IsShowSkipAds set, calls 0, 8 and
				// 16 request an ad and calls 1 to 7 do not. The counter is static, so it is shared
				// by every instance of this screen for the life of the process.
				var count = StoryDetailActivity.countShowInterstitialAds++;
				if (count % (CommonHelper.IsShowSkipAds ? 8 : 16) == 0)
				{
					var interstitialAd = new InterstitialAd(this, CommonHelper.AdsModelWeldeLia.FbIDFull);
					interstitialAd.LoadAd();
					// The ad object is destroyed once its impression is reported, which means
					// after it has actually been displayed.
					interstitialAd.Impression += (sender, e) =>
					{
						try
						{
							interstitialAd.Destroy();
						}
						catch
						{
						}
					};
					// Polls about every 88 ms. The sleep runs on a pool thread so the UI thread
					// stays free between checks. The loop exits after IsAdLoaded reports true,
					// and Show is called just before that happens, or once the screen closes,
					// when an ad that never loaded is destroyed.
					while (!this.IsFinishing && !this.IsDestroyed)
					{
						await Task.Factory.StartNew(
							() =>
							{
								System.Threading.Thread.Sleep(88);
							});
						if (interstitialAd.IsAdLoaded)
						{
							interstitialAd.Show();
						}
						if (interstitialAd.IsAdLoaded)
						{
							break;
						}

					}
					if (!interstitialAd.IsAdLoaded)
					{
						interstitialAd.Destroy();
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// The init data.
		/// </summary>
		private async void InitData()
		{
			try
			{
				using (var xmlDownload = new DownloadXmlHelper())
				{
					var listStoryDetail = await xmlDownload.DownloadListStoryDetail(this.storyModel.MongoId);
					if (listStoryDetail != null && listStoryDetail.Count > 0)
					{
						this.menuIdForSharing = listStoryDetail[0].MenuID;
						this.storyNameKForSharing = listStoryDetail[0].StoryNameK;
					}
					// The adapter is assigned after the await, back on the calling context, so the
					// list is empty while the download is pending; a screen closed meanwhile has no
					// list any more.
					if (this.listview != null)
						this.listview.Adapter = new StoryDetailAdapter(this, listStoryDetail);
				}
			}
			catch
			{
			}
		}

		#endregion
		#region Button Events

		/// <summary>
		/// The on click.
		/// </summary>
		/// <param name="v">
		/// The v.
		/// </param>
		[Java.Interop.Export("OnClick")]
		public async void OnClick(View v)
		{
			if (v != null)
			{
				switch (v.Id)
				{
					case Resource.Id.btnReading_StoryDetail:
						try
						{
							//-- check du lieu
							if (this.listview != null && this.listview.Adapter != null && (this.listview.Adapter as StoryDetailAdapter).StoryDetailItems.Count > 0)
							{
								using (var intent = new Intent(this, typeof(ChapterDetailActivity)))
								{
									//-- nэu chua doc truyen thi mo chap 1 cua truyen nay
									var chapInfo = (this.listview.Adapter as StoryDetailAdapter).StoryDetailItems.LastOrDefault();
									intent.PutExtra("chapterId", chapInfo.MongoId);
									intent.PutExtra("chapterName", chapInfo.ChapTitle);
									intent.PutExtra("storyName", chapInfo.StoryName);
									intent.PutExtra("storyId", this.storyModel.MongoId);
									intent.PutExtra("isNeedCheckNotRead", false);
									this.StartActivity(intent);
								}
							}
						}
						catch
						{
						}
						break;
					case Resource.Id.btnStoryDetail_Follow:
					case Resource.Id.txtTheoDoiTruyen:
						// The button's Selected holds the following state, also when the label
						// is tapped. OnCreate sets it from FollowingStories, and the branches
						// below toggle it.
						if (this.FindViewById<ImageView>(Resource.Id.btnStoryDetail_Follow).Selected)
						{
							//-- Thông báo xác nhận
							var confirmed = await CommonHelper.ShowQuestionDialog(this, "Thông báo", "Bạn muốn bỏ theo dõi truyện này?");
							// If the user cancels, nothing changes: the label, the selection and
							// the saved list stay as they were.
							if (!confirmed)
							{
								return;
							}

							//-- bo theo doi
							this.FindViewById<TextView>(Resource.Id.lblStoryDetail_Follow).Text = "Theo dõi";
							this.FindViewById<ImageView>(Resource.Id.btnStoryDetail_Follow).Selected = false;
							var removeItem = CommonHelper.FollowingStories.FirstOrDefault(x => x.StoryMongoID == this.storyModel.MongoId);
							// The list is only saved when an entry for this story was actually
							// found and removed.
							if (removeItem != null)
							{
								CommonHelper.FollowingStories.Remove(removeItem);
								this.SaveFollowingStories();
							}

							// Completed stories never had notifications registered (see the follow
							// branch), so there is nothing to remove for them.
							if (this.storyModel.Status != CST_DA_HOAN_THANH)
							{
								//-- hủy notification luôn
								CommonHelper.RemovePushForFollowingStory(this.storyModel.MongoId);
							}

							CommonHelper.ShowToast(this, "Bỏ theo dõi truyện thành công", ToastLength.Short);
						}
						else
						{
							//-- theo dõi
							this.FindViewById<TextView>(Resource.Id.lblStoryDetail_Follow).Text = "Bỏ theo dõi";
							this.FindViewById<ImageView>(Resource.Id.btnStoryDetail_Follow).Selected = true;
							var followedStory = new TruyenTheoDoiModel();
							followedStory.StoryMongoID = this.storyModel.MongoId;
							followedStory.StoryName = this.storyModel.StoryName;
							followedStory.StoryImage = this.storyModel.Image;
							followedStory.StoryChapterLasted = this.storyModel.UpdatedChapter;
							followedStory.StoryUrlDetailLasted = this.storyModel.StoryLatestChapterURL;
							followedStory.StoryUrlDetail = this.storyModel.StoryDetailURL;
							// The new entry is appended without a duplicate check. The Selected
							// state is what normally keeps this branch from running for a story
							// that is already followed.
							CommonHelper.FollowingStories.Add(followedStory);
							this.SaveFollowingStories();

							// Push notifications are only added for stories whose status is not
							// the completed text, because a finished story gets no new chapters.
							if (this.storyModel.Status != CST_DA_HOAN_THANH)
							{
								//-- add notification
								CommonHelper.AddPushForFollowingStory(this.storyModel.MongoId);
							}
							CommonHelper.ShowToast(this, "Theo dõi truyện thành công", ToastLength.Short);
						}



						break;
				}
			}
		}

		#endregion
		#region MyRegion

		/// <summary>
		/// The on prepare options menu.
		/// </summary>
		/// <param name="menu">
		/// The menu.
		/// </param>
		/// <returns>
		/// The <see cref="bool"/>.
		/// </returns>
		public override bool OnPrepareOptionsMenu(IMenu menu)
		{
			// Returning true keeps the menu visible.
			return true;
		}

		/// <summary>
		/// The on create options menu.
		/// </summary>
		/// <param name="menu">
		/// The menu.
		/// </param>
		/// <returns>
		/// The <see cref="bool"/>.
		/// </returns>
		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			this.MenuInflater.Inflate(Resource.Menu.settings, menu);
			return true;
		}

		/// <summary>
		/// The on options item selected.
		/// </summary>
		/// <param name="item">
		/// The item.
		/// </param>
		/// <returns>
		/// The <see cref="bool"/>.
		/// </returns>
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			try
			{
				switch (item.ItemId)
				{
					// The up arrow enabled by HomeAsUp in OnCreate closes this screen.
					case Android.Resource.Id.Home:
						this.Finish();
						return true;
					case Resource.Id.menu_settings:
						string shareUrl = string.Format("{0}{1}-{2}{3}", "http://comicreader.example/", this.storyNameKForSharing, this.menuIdForSharing, ".html");

						//-- share 
						var shareIntent = new Intent(Intent.ActionSend);
						// NewTask is set on the send intent before it is wrapped in the chooser.
						shareIntent.SetFlags(ActivityFlags.NewTask);
						shareIntent.SetType("text/plain");

						shareIntent.PutExtra(Intent.ExtraSubject, "Reading more at");
						shareIntent.PutExtra(Intent.ExtraText, shareUrl);
						this.StartActivity(Intent.CreateChooser(shareIntent, "Share this story"));
						return true;
					default:
						return base.OnOptionsItemSelected(item);
				}
			}
			catch
			{
				return false;
			}
		}

		#endregion

		/// <summary>
		/// Called when the activity is becoming visible to the user. Followed by OnResume() if the activity comes to the foreground, or OnStop() if it becomes hidden. 
		/// </summary>
		protected override void OnResume()
		{
			try
			{
				base.OnResume();
				// Runs on every resume, including the first one right after OnCreate, so the ad
				// counter advances each time the screen returns to the foreground.
				this.ShowInterstitialAds();

				//-- set lại item 
				if (this.btnReading_StoryDetail != null)
				{
					//-- set text button
					this.btnReading_StoryDetail.Text =
						CommonHelper.CurrentHistoryStories != null && CommonHelper.CurrentHistoryStories.Count > 0 ?
							"Đọc tiếp" : "Bắt đầu đọc"; //-- da doc truyen							
				}

				//-- update listview
				var adapter = this.listview.Adapter as StoryDetailAdapter;
				if (adapter != null)
				{
					adapter.NotifyDataSetChanged();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Perform any final cleanup before an activity is destroyed.
		/// </summary>
		protected override void OnDestroy()
		{
			try
			{
				// The base cleanup runs first, and then the held view and model references are
				// released.
				base.OnDestroy();
				this.ReleaseAll();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Gets the reading history of the current story.
		/// </summary>
		/// <param name="storyId">
		/// The story id.
		/// </param>
		private List<HistoryModel> GetHistoryOfCurrentStory(string storyId)
		{
			try
			{
				//-- read the story's history file
				var historiesFolderPath = Path.Combine(CommonHelper.GetPathPersonalFolder("Library"), "Histories");
				using (var helper = new XmlParser())
				{
					// The history file path is Library/Histories/{storyId}.xml. Any exception
					// returns null, which callers treat the same as "no history".
					return helper.GetXmlForHistoryStories(historiesFolderPath + "/" + string.Format("{0}.xml", storyId));
				}
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Saves the followed stories to the followed-stories file on the phone.
		/// </summary>
		private void SaveFollowingStories()
		{
			using (var xmlParser = new XmlParser())
			{
				xmlParser.WriteXmlForReadingFollowStory(CommonHelper.XmlReadingFollowFilePath, CommonHelper.FollowingStories);
			}
		}

		/// <summary>
		/// The release all.
		/// </summary>
		private void ReleaseAll()
		{
			try
			{
				// Each reference is disposed and then nulled, so a repeated call skips it.
				if (this.listview != null)
				{
					this.listview.Dispose();
					this.listview = null;
				}
				if (this.storyModel != null)
				{
					this.storyModel.Dispose();
					this.storyModel = null;
				}
				if (this.btnReading_StoryDetail != null)
				{
					this.btnReading_StoryDetail.Dispose();
					this.btnReading_StoryDetail = null;
				}
				if (this.txtTheoDoiTruyen != null)
				{
					this.txtTheoDoiTruyen.Dispose();
					this.txtTheoDoiTruyen = null;
				}
			}
			catch
			{
			}
			finally
			{
				// The finally block forces a collection even if disposing throws.
				GC.GetTotalMemory(false);
				GC.Collect();
				GC.GetTotalMemory(true);
			}
		}
	}
}
