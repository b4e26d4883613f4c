/*
 * Shows one chapter's pages as images, either in a vertical ListView or in a horizontal
 * GalleryExtension, picking the view from the shared reading setting on CommonHelper. OnCreate
 * reads the intent. Online it downloads the chapter and its story detail asynchronously; offline
 * it deserializes a page list passed as XML. Both paths build a ChapterDetailAdapter and hand it
 * to LoadAdapter. Scrolling, taps and page selection toggle the header and footer and reapply
 * immersive mode, while the settings panel changes direction, theme flag and brightness. OnPause
 * records history, and OnDestroy writes settings, bookmarks and history to XML, empties the image
 * cache folder and releases the views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using System.IO;
using System.Xml.Serialization;
using Android.Provider;
using Android.Preferences;
using Android.Support.V4.Content;
using WeldeLia.Androids.Extension;
using Koush;
using WeldeLia.Androids.Helpers;
using Android.Views.InputMethods;
using System.Text.RegularExpressions;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Com.Facebook.Ads;
using Android.Support.V4.View;
using System.Threading;
using System.Threading.Tasks;
using WeldeLia.Androids.Model;
namespace WeldeLia.Androids
{
    /// <summary>
    /// Because orientation and screen-size changes are declared here, rotating the device does not
    /// recreate the activity; OnConfigurationChanged runs instead and resizes the pages.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, MainLauncher = false)]
    public class ChapterDetailActivity : Activity
    {
        /// <summary>
        /// Banner shown inside the skip-ads dialog. ShowDialogSkipAds creates it only while this
        /// field is null, and the dialog's dismiss handler disposes it and clears the field again.
        /// </summary>
        private AdView skipAdsBanner;
        /// <summary>
        /// Static, so it counts OnCreate calls across every instance for the life of the process.
        /// ShowDialogSkipAds raises it on each call and continues only when the old value is a
        /// multiple of 8.
        /// </summary>
        private static int countSkipAdsShow = 0;

        private ListView listview;
        private GalleryExtension gallery;
        /// <summary>
        /// The one adapter for the chapter. LoadAdapter attaches it to whichever of the list or the
        /// gallery is in use, so both views can end up holding the same instance.
        /// </summary>
        private ChapterDetailAdapter adapterChapterDetail;
        private TextView txtViewTitle;
        /// <summary>
        /// Bottom banner, created lazily by ShowBannerAds and destroyed in OnDestroy before
        /// ReleaseAll disposes the wrapper.
        /// </summary>
        private AdView bannerad;

        private string chapterId;
        private string chapterName;
        private string storyName;
        private string storyId;
        /// <summary>
        /// Set from the intent. When true, OnCreate raises the story's view count in the follow
        /// file and InitDataOnline adds the loaded chapter to history unless it is already the
        /// story's history entry.
        /// </summary>
        private bool isNeedCheckNotRead = false;

        /// <summary>
        /// Position to show first once online data is loaded. LoadAdapter only scrolls for values
        /// above zero, so 0 leaves the view at its start.
        /// </summary>
        private int rowToScroll = 0;
        private List<string> lstChapterId;
        /// <summary>
        /// Only tested for containing TRUYEN_ANH; that choice selects the image story type when
        /// InitDataOnline loads the story detail.
        /// </summary>
        private string nameKLastChap;

        /// <summary>
        /// True when the pages arrive as serialized models in the intent. It blocks comments and
        /// bookmarks, and it makes the adapter read each page from its ImagePath instead of a URL.
        /// </summary>
        private bool isOffline;
        private List<string> lstChapterPathId;
        private string chapterPathIdCurrent;

        /// <summary>
        /// Starts as the system brightness read in OnCreate. After a drag it holds the bar value
        /// with a floor of 20, and that value is what gets saved when the drag ends.
        /// </summary>
        private int brightness = 0;
        private ContentResolver cResolver;
        private Window window;
        private SeekBar brightbar;

        /// <summary>
        /// True while the header, footer and settings panel are hidden. Only ShowMoreOption and
        /// HideMoreOption set it, and the handlers check it so repeated events don't redo the same
        /// change.
        /// </summary>
        private bool isHideMoreOption = false;

        /// <summary>
        /// Screen size in dp, shared by all instances. OnCreate sets it, and OnConfigurationChanged
        /// compares against it so that only a real size change resizes the pages.
        /// </summary>
        public static int WidthInDp = 1;
        public static int HeightInDp = 1;
        /// <summary>
        /// Records whether the immersive flags were applied. Scroll and selection handlers reapply
        /// them only while it is false, and a long press resets it so the next scroll hides the
        /// bars again.
        /// </summary>
        private bool isHideNavBar = false;
        private ConnectivityManager _connectivityManager;

        protected ConnectivityManager ConnectivityManager
        {
            get
            {
                // The system service is looked up on first use and kept in the field for later
                // reads.
                _connectivityManager = _connectivityManager ?? (ConnectivityManager)GetSystemService(Context.ConnectivityService);
                return _connectivityManager;
            }
        }

        /// <summary>
        /// Reports false when there is no active network and also when the lookup throws.
        /// </summary>
        private bool IsConnected
        {
            get
            {
                try
                {
                    var info = ConnectivityManager.ActiveNetworkInfo;
                    return info != null && info.IsConnected;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The whole setup runs inside one try, so an exception at any step skips every later step,
        /// including handler wiring and the banner, without closing the screen.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                ShowDialogSkipAds();

                // Stores connectivity on the shared helper; ShowBannerAds reads this flag at the
                // end of OnCreate.
                CommonHelper.IsConnectedInternet = IsConnected;

                ActionBar.Hide();

                var metrics = Resources.DisplayMetrics;
                // These dp values are the baseline that OnConfigurationChanged compares against
                // after a rotation.
                WidthInDp = ConvertPixelsToDp(metrics.WidthPixels);
                HeightInDp = ConvertPixelsToDp(metrics.HeightPixels);

                SetContentView(Resource.Layout.ChapterDetail);

                listview = FindViewById<ListView>(Resource.Id.chapter_detail_listview);
                gallery = FindViewById<GalleryExtension>(Resource.Id.chapter_detail_gallery);
                // A 12 ms animation makes a gallery page change almost instant.
                if (gallery != null) gallery.SetAnimationDuration(12);

                // This flag chooses between the two intent layouts: chapter and story ids for
                // online reading, or serialized page models for offline reading.
                isOffline = Intent.GetBooleanExtra("isOffline", false);
                if (!isOffline)
                {
                    chapterId = Intent.GetStringExtra("chapterId");
                    chapterName = Intent.GetStringExtra("chapterName");
                    storyName = Intent.GetStringExtra("storyName");
                    storyId = Intent.GetStringExtra("storyId");

                    nameKLastChap = Intent.GetStringExtra("nameKLastChap");

                    rowToScroll = Intent.GetIntExtra("rowToScroll", 0);

                    isNeedCheckNotRead = Intent.GetBooleanExtra("isNeedCheckNotRead", isNeedCheckNotRead);

                    if (isNeedCheckNotRead) UpdateStoryHaveBeenRead(storyId);

                    // Async void, so it returns at its first await and OnCreate goes on wiring
                    // handlers. The adapter only exists once the download completes.
                    InitDataOnline();
                }
                else
                {
                    chapterPathIdCurrent = Intent.GetStringExtra("chapterPathIdCurrent");

                    // The extra is required here, because ToList on a null list throws. The outer
                    // catch would then skip the rest of OnCreate.
                    lstChapterPathId = Intent.GetStringArrayListExtra("lstChapterPathId").ToList();

                    storyName = Intent.GetStringExtra("storyName");

                    chapterName = Intent.GetStringExtra("chapterName");

                    // CHAPTER_MODELS carries an XML-serialized List of ChapterDetailModel. If the
                    // cast yields null, the adapter gets a null list and its Count reports 0.
                    using (StringReader reader = new StringReader(Intent.GetStringExtra("CHAPTER_MODELS")))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(List<ChapterDetailModel>));
                        InitDataOffline(serializer.Deserialize(reader) as List<ChapterDetailModel>);
                    }
                }

                txtViewTitle = FindViewById<TextView>(Resource.Id.TitleDetail);
                // Set once from the intent value. InitDataOnline later changes the chapterName
                // field but does not touch this text.
                txtViewTitle.Text = chapterName;

                FindViewById<ImageButton>(Resource.Id.btnBack).Click += delegate
                {
                    Finish();
                };

                // Comments can be opened only for an online chapter, because CommentActivity
                // receives the chapter id, which the offline path never reads.
                FindViewById<ImageButton>(Resource.Id.btnShowComment).Click += (sender, e) =>
                {
                    try
                    {
                        if (!isOffline)
                        {
                            using (var intent = new Intent(this, typeof(CommentActivity)))
                            {
                                intent.PutExtra("chapterId", chapterId);
                                intent.PutExtra("chapterName", chapterName);
                                intent.PutExtra("storyName", storyName);
                                StartActivity(intent);
                            }
                        }
                        else
                        {
                            Toast.MakeText(this, "Không thể xem được bình luận khi đọc offline", ToastLength.Short).Show();
                        }
                    }
                    catch
                    {
                    }
                };

                if (listview != null)
                {
                    listview.Scroll += (object sender, AbsListView.ScrollEventArgs e) =>
                    {
                        try
                        {
                            if (e.TotalItemCount > 0)
                            {
                                // Shows the bars at either end of the list and hides them in
                                // between. With 10 rows, first visible 7 and 3 visible, 7+3 ≥ 10
                                // shows them. With first visible 3, 3+3 = 6 and the first row is
                                // not 0, so they hide.
                                if (e.FirstVisibleItem + e.VisibleItemCount >= e.TotalItemCount || e.FirstVisibleItem == 0)
                                {
                                    if (isHideMoreOption)
                                        ShowMoreOption();
                                }
                                else
                                {
                                    if (!isHideMoreOption)
                                        HideMoreOption();
                                }
                            }

                            // Reapplies immersive mode after a long-press dialog cleared the flag,
                            // so the bars disappear again on the first scroll.
                            if (!isHideNavBar)
                                HideNavBar();
                        }
                        catch
                        {
                        }
                    };

                    // A long press on a row opens that page's image in a zoomable full-screen
                    // dialog.
                    listview.ItemLongClick += (object sender, AdapterView.ItemLongClickEventArgs e) =>
                    {
                        try
                        {
                            LongPressImageViewAtListView(sender as ListView, e.Position);

                            // Cleared after the dialog opens, so the next scroll or selection
                            // calls HideNavBar again.
                            isHideNavBar = false;
                        }
                        catch
                        {
                        }
                    };

                    // A tap on a row toggles the header, footer and settings panel.
                    listview.ItemClick += (object sender, AdapterView.ItemClickEventArgs e) =>
                    {
                        try
                        {
                            if (isHideMoreOption)
                                ShowMoreOption();
                            else
                                HideMoreOption();
                        }
                        catch
                        {
                        }
                    };
                }

                if (gallery != null)
                {
                    // With this on, ItemSelected fires for each page passed during a fling and not
                    // only for the page where it stops, so the bars follow the fling.
                    gallery.SetCallbackDuringFling(true);

                    gallery.ItemSelected += (object sender, AdapterView.ItemSelectedEventArgs e) =>
                    {
                        try
                        {
                            if (adapterChapterDetail != null && adapterChapterDetail.Count > 0)
                            {
                                // The first and last pages show the bars and middle pages hide
                                // them. With 5 pages, positions 0 and 4 show them and positions 1
                                // to 3 hide them.
                                if (e.Position == 0 || e.Position >= (adapterChapterDetail.Count - 1))
                                {
                                    if (isHideMoreOption)
                                        ShowMoreOption();
                                }
                                else
                                {
                                    if (!isHideMoreOption)
                                        HideMoreOption();
                                }

                                // Unlike the list handler, immersive mode is reapplied here only
                                // when the adapter has pages.
                                if (!isHideNavBar)
                                    HideNavBar();
                            }
                        }
                        catch
                        {
                        }
                    };

                    gallery.ItemLongClick += (object sender, AdapterView.ItemLongClickEventArgs e) =>
                    {
                        try
                        {
                            LongPressImageViewInGallery(gallery, e.Position);

                            isHideNavBar = false;
                        }
                        catch
                        {
                        }
                    };

                    // A tap on a page toggles the bars; this handler has no try block of its own.
                    gallery.ItemClick += (object sender, AdapterView.ItemClickEventArgs e) =>
                    {
                        if (isHideMoreOption)
                            ShowMoreOption();
                        else
                            HideMoreOption();
                    };
                }

                if (FindViewById<RadioButton>(Resource.Id.rbSimple) != null)
                {
                    // rbSimple stands for horizontal reading. With no settings object yet, this
                    // button starts checked.
                    FindViewById<RadioButton>(Resource.Id.rbSimple).Checked = CommonHelper.SettingGeneral == null ? true : !CommonHelper.SettingGeneral.IsVerticalDirection;
                    FindViewById<RadioButton>(Resource.Id.rbSimple).Click += (sender, e) =>
                    {
                        try
                        {
                            if (CommonHelper.SettingGeneral == null)
                                CommonHelper.SettingGeneral = new Model.SettingGeneralModel(false);

                            CommonHelper.SettingGeneral.IsVerticalDirection = false;

                            // Switching to the gallery passes the list's first visible row, so the
                            // gallery opens on the same page.
                            if (listview != null)
                                LoadAdapter(listview.FirstVisiblePosition);
                            else
                                LoadAdapter(0);
                        }
                        catch
                        {
                        }
                    };
                }

                if (FindViewById<RadioButton>(Resource.Id.rbFollow) != null)
                {
                    // rbFollow stands for vertical reading, and it starts unchecked when there is
                    // no settings object.
                    FindViewById<RadioButton>(Resource.Id.rbFollow).Checked = CommonHelper.SettingGeneral == null ? false : CommonHelper.SettingGeneral.IsVerticalDirection;
                    FindViewById<RadioButton>(Resource.Id.rbFollow).Click += (sender, e) =>
                    {
                        try
                        {
                            if (CommonHelper.SettingGeneral == null)
                                CommonHelper.SettingGeneral = new Model.SettingGeneralModel(true);

                            CommonHelper.SettingGeneral.IsVerticalDirection = true;

                            // Switching to the list passes the gallery's first visible position,
                            // so the list opens on the same page.
                            if (gallery != null)
                                LoadAdapter(gallery.FirstVisiblePosition);
                            else
                                LoadAdapter(0);
                        }
                        catch
                        {
                        }
                    };
                }

                if (FindViewById<CheckBox>(Resource.Id.cbAnimation) != null)
                {
                    // The checkbox only stores its value on the shared settings, which OnDestroy
                    // saves.
                    FindViewById<CheckBox>(Resource.Id.cbAnimation).Checked = CommonHelper.SettingGeneral == null ? false : CommonHelper.SettingGeneral.IsAnimated;
                    FindViewById<CheckBox>(Resource.Id.cbAnimation).CheckedChange += (sender, e) =>
                    {
                        if (CommonHelper.SettingGeneral == null)
                            CommonHelper.SettingGeneral = new Model.SettingGeneralModel(true);

                        CommonHelper.SettingGeneral.IsAnimated = e.IsChecked;
                    };
                }

                if (FindViewById<CheckBox>(Resource.Id.cbNeedChangeTheme) != null)
                {
                    // IsTheme1 is read when an adapter is built and when a page view is inflated,
                    // so a change applies only to views and adapters created afterwards.
                    FindViewById<CheckBox>(Resource.Id.cbNeedChangeTheme).Checked = CommonHelper.SettingGeneral == null ? false : CommonHelper.SettingGeneral.IsTheme1;
                    FindViewById<CheckBox>(Resource.Id.cbNeedChangeTheme).CheckedChange += (sender, e) =>
                    {
                        if (CommonHelper.SettingGeneral == null)
                            CommonHelper.SettingGeneral = new Model.SettingGeneralModel(true);

                        CommonHelper.SettingGeneral.IsTheme1 = e.IsChecked;
                    };
                }

                brightbar = FindViewById<SeekBar>(Resource.Id.seekBarBrightness);
                cResolver = ContentResolver;
                window = Window;
                // A maximum of 255 matches the range of the system brightness setting, so progress
                // and setting values map one to one.
                brightbar.Max = 255;
                brightbar.KeyProgressIncrement = 1;
                // This read has no default value and throws when the setting is missing. The outer
                // catch would then skip the rest of OnCreate.
                brightness = Settings.System.GetInt(cResolver, Settings.System.ScreenBrightness);
                brightbar.Progress = brightness;
                brightbar.ProgressChanged += (sender, e) =>
                {
                    try
                    {
                        // The stored value has a floor of 20 but the live preview does not. A drag
                        // to 5 sets the window to 5/255 ≈ 0.02 while 20 is kept for saving.
                        if (e.Progress <= 20)
                            brightness = 20;
                        else
                            brightness = e.Progress;

                        if (e.FromUser)
                        {
                            // While dragging, the window brightness follows the bar's 0–255 range.
                            var attributes = Window.Attributes;
                            attributes.ScreenBrightness = e.Progress / 255f;
                            Window.Attributes = attributes;
                        }
                    }
                    catch
                    {
                    }
                };
                brightbar.StopTrackingTouch += (sender, e) =>
                {
                    try
                    {
                        // On release the stored value is written to the system setting and to this
                        // window, giving a minimum of 20/255 ≈ 0.078. If the system write throws,
                        // the catch also skips the window update.
                        Settings.System.PutInt(cResolver, Settings.System.ScreenBrightness, brightness);

                        WindowManagerLayoutParams lp = window.Attributes;
                        lp.ScreenBrightness = brightness / 255.0f;
                        window.Attributes = lp;
                    }
                    catch
                    {
                    }
                };

                if (FindViewById<ImageButton>(Resource.Id.btnSettingAppearance) != null)
                {
                    FindViewById<ImageButton>(Resource.Id.btnSettingAppearance).Click += (sender, e) =>
                    {
                        // Toggles the settings panel between visible and invisible. HideMoreOption
                        // also hides it, but ShowMoreOption does not reopen it.
                        if (FindViewById<LinearLayout>(Resource.Id.rlSettingAppearance) != null)
                            FindViewById<LinearLayout>(Resource.Id.rlSettingAppearance).Visibility = FindViewById<LinearLayout>(Resource.Id.rlSettingAppearance).Visibility == ViewStates.Visible ? ViewStates.Invisible : ViewStates.Visible;
                    };
                }

                if (FindViewById<ImageButton>(Resource.Id.btnSaveBookmarkIcon) != null)
                {
                    FindViewById<ImageButton>(Resource.Id.btnSaveBookmarkIcon).Click += (sender, e) =>
                    {
                        try
                        {
                            if (!isOffline)
                            {
                                // The button's Selected state works as the toggle: unselected adds
                                // or updates the bookmark, selected removes it, and the state is
                                // flipped after either branch.
                                if (!(sender as ImageButton).Selected)
                                {
                                    (sender as ImageButton).SetImageDrawable(ContextCompat.GetDrawable(this, Resource.Drawable.ic_action_bookmark_light));


                                    if (CommonHelper.BookmarkStories == null)
                                        CommonHelper.BookmarkStories = new List<BookmarkModel>();

                                    int bookmarkIndex = -1;

                                    var position = 0;
                                    // The visible view decides the saved row; when neither view is
                                    // visible the row stays 0.
                                    if (listview != null && listview.Visibility == ViewStates.Visible)
                                        position = listview.FirstVisiblePosition;
                                    else if (gallery != null && gallery.Visibility == ViewStates.Visible)
                                        position = gallery.FirstVisiblePosition;

                                    // Each story keeps at most one bookmark, so an existing one is
                                    // moved to the current chapter and row instead of being added
                                    // again.
                                    if ((bookmarkIndex = CommonHelper.BookmarkStories.FindIndex(x => x.StoryId == storyId)) >= 0)
                                    {
                                        CommonHelper.BookmarkStories[bookmarkIndex].ChapterId = chapterId;
                                        CommonHelper.BookmarkStories[bookmarkIndex].ChapterName = chapterName;
                                        CommonHelper.BookmarkStories[bookmarkIndex].BookmarkRow = position;
                                    }
                                    else
                                    {
                                        // BookmarkRow stores the first visible list or gallery
                                        // position at the moment of the click.
                                        CommonHelper.BookmarkStories.Add(new Model.BookmarkModel { ChapterId = chapterId, StoryName = storyName, ChapterName = chapterName, StoryId = storyId, BookmarkRow = position });
                                    }
                                }
                                else
                                {
                                    (sender as ImageButton).SetImageDrawable(ContextCompat.GetDrawable(this, Resource.Drawable.ic_action_bookmark_light));

                                    // Removes every bookmark for this story, whatever chapter it
                                    // points to.
                                    if (CommonHelper.BookmarkStories != null && CommonHelper.BookmarkStories.Count > 0)
                                        CommonHelper.BookmarkStories.RemoveAll(x => x.StoryId == storyId);
                                }

                                (sender as ImageButton).Selected = !(sender as ImageButton).Selected;
                            }
                            else
                            {
                                Toast.MakeText(this, "Không thể đánh dấu trang khi đọc offline", ToastLength.Short).Show();
                            }
                        }
                        catch
                        {
                        }
                    };
                }

                // Runs last, after the layout and handlers are in place, because it adds the
                // banner into a layout found by id.
                ShowBannerAds();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each return to this screen reapplies immersive mode, since the bars may have come back
        /// while another screen was in front.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            try
            {
                HideNavBar();
            }
            catch
            {
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            try
            {
                // The visit is recorded as the reader leaves, before the screen below resumes and
                // reads the history; OnDestroy then writes it to the story's history file. A chapter
                // read offline names no story and keeps no history.
                if (!string.IsNullOrEmpty(storyId))
                    UpdateHistory(new HistoryModel { ChapterId = chapterId, ChapterName = chapterName, StoryId = storyId, StoryName = storyName });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves settings, bookmarks and, when a story id is known, that story's history to XML
        /// files under Library. Each story's history goes to a file named by its id.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            try
            {
                using (XmlParser xmlParser = new XmlParser())
                {
                    if (CommonHelper.SettingGeneral != null)
                        CommonHelper.SettingGeneral.IsShowMessageFixVNPTNetwork = CommonHelper.IsShowMessageFixVNPTNetwork;

                    xmlParser.WriteXmlForSettingGeneral(Path.Combine(CommonHelper.GetPathPersonalFolder("Library"), "SettingGeneral.xml"), CommonHelper.SettingGeneral);

                    xmlParser.WriteXmlForBookmarkStories(Path.Combine(CommonHelper.GetPathPersonalFolder("Library"), "BookmarkStory.xml"), CommonHelper.BookmarkStories);

                    if (!string.IsNullOrEmpty(storyId))
                        xmlParser.WriteXmlForHistoryStories(CommonHelper.GetPathPersonalFolder("Library/Histories") + "/" + string.Format("{0}.xml", storyId), CommonHelper.CurrentHistoryStories);
                }

                // Empties the shared download queue when the reader closes.
                if (CommonHelper.QueueChapterToDownloading != null && CommonHelper.QueueChapterToDownloading.Count > 0)
                    CommonHelper.QueueChapterToDownloading.Clear();

                // Empties the same Cached Images folder the adapter checks before downloading, so
                // the next chapter screen starts with no cached pages; the adapter constructor
                // recreates the folder.
                DeleteCacheDataFromPath(Path.Combine(CommonHelper.GetPathPersonalFolder("Library"), "") + "/Cached Images/");

                // The ads are destroyed before ReleaseAll disposes the managed wrappers and clears
                // the fields.
                if (bannerad != null)
                    bannerad.Destroy();

                if (skipAdsBanner != null)
                    skipAdsBanner.Destroy();

                ReleaseAll();
            }
            catch
            {
            }
        }

        protected override void OnStop()
        {
            base.OnStop();
        }

        /// <summary>
        /// Async void. The 800 ms pause runs on a pool thread while the UI thread stays free, and
        /// the rest continues afterwards. Rotating a 360x640 dp screen to 640x360 dp changes both
        /// sizes and triggers the resize.
        /// </summary>
        public override async void OnConfigurationChanged(Android.Content.Res.Configuration config)
        {
            base.OnConfigurationChanged(config);
            try
            {
                var metrics = Resources.DisplayMetrics;
                var newWidthInDp = ConvertPixelsToDp(metrics.WidthPixels);
                var newHeightInDp = ConvertPixelsToDp(metrics.HeightPixels);

                var needChange = WidthInDp != newWidthInDp || HeightInDp != newHeightInDp;
                if (needChange && adapterChapterDetail != null)
                {
                    var display = WindowManager.DefaultDisplay;
                    var size = new Point();
                    display.GetSize(size);
                    // The size measured before the pause is the one handed to the adapter after
                    // it.
                    await Task.Run(() => Thread.Sleep(800));
                    adapterChapterDetail.SetSizeOfScreen(size.X, size.Y);
                    // Resetting the list's adapter makes it rebuild its rows at the new size; the
                    // gallery is only notified.
                    if (listview != null && listview.Visibility == ViewStates.Visible)
                        listview.Adapter = adapterChapterDetail;
                    else if (gallery != null)
                        (gallery.Adapter as ChapterDetailAdapter).NotifyDataSetChanged();

                    // The baseline is updated only after a successful resize, so an exception
                    // leaves the old values and the next configuration change tries again.
                    WidthInDp = newWidthInDp;
                    HeightInDp = newHeightInDp;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Disposes the managed wrappers of the views and the adapter and clears their fields.
        /// Later calls that use these fields throw and end in their own catch blocks.
        /// </summary>
        private void ReleaseAll()
        {
            try
            {
                if (listview != null)
                {
                    listview.Dispose();
                    listview = null;
                }
                if (gallery != null)
                {
                    gallery.Dispose();
                    gallery = null;
                }
                if (adapterChapterDetail != null)
                {
                    adapterChapterDetail.Dispose();
                    adapterChapterDetail = null;
                }
                if (txtViewTitle != null)
                {
                    txtViewTitle.Dispose();
                    txtViewTitle = null;
                }
                if (bannerad != null)
                {
                    bannerad.Dispose();
                    bannerad = null;
                }
                if (cResolver != null)
                {
                    cResolver.Dispose();
                    cResolver = null;
                }
                if (window != null)
                {
                    window.Dispose();
                    window = null;
                }
                if (brightbar != null)
                {
                    brightbar.Dispose();
                    brightbar = null;
                }
            }
            catch
            {
            }
            finally
            {
                // GC.Collect forces a collection, and GetTotalMemory(true) lets collection and
                // finalizers run before it returns, so memory held by the released views is
                // reclaimed now.
                GC.GetTotalMemory(false);
                GC.Collect();
                GC.GetTotalMemory(true);
            }
        }

        /// <summary>
        /// Keeps one history entry per chapter id in the shared list. The row comes from whichever
        /// view is visible, and LastUpdateDate is stamped with the current time on both add and
        /// update.
        /// </summary>
        private void UpdateHistory(HistoryModel model)
        {
            try
            {
                if (CommonHelper.CurrentHistoryStories == null)
                    CommonHelper.CurrentHistoryStories = new List<HistoryModel>();

                int historyIndex = -1;

                var position = 0;
                if (listview != null && listview.Visibility == ViewStates.Visible)
                    position = listview.FirstVisiblePosition;
                else if (gallery != null && gallery.Visibility == ViewStates.Visible)
                    position = gallery.FirstVisiblePosition;

                // A repeat visit to a chapter updates its entry in place. Reading chapter A, then
                // B, then A again leaves two entries, with A holding the newest date and row.
                if ((historyIndex = CommonHelper.CurrentHistoryStories.FindIndex(x => x.ChapterId == model.ChapterId)) >= 0)
                {
                    CommonHelper.CurrentHistoryStories[historyIndex].ChapterId = model.ChapterId;
                    CommonHelper.CurrentHistoryStories[historyIndex].ChapterName = model.ChapterName;
                    CommonHelper.CurrentHistoryStories[historyIndex].BookmarkRow = position;
                    CommonHelper.CurrentHistoryStories[historyIndex].LastUpdateDate = DateTime.Now;
                }
                else
                {
                    CommonHelper.CurrentHistoryStories.Add(new HistoryModel { ChapterId = model.ChapterId, StoryName = model.StoryName, ChapterName = model.ChapterName, StoryId = model.StoryId, BookmarkRow = position, LastUpdateDate = DateTime.Now });
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows the header and footer and clears the hidden flag; the settings panel stays as it
        /// was.
        /// </summary>
        private void ShowMoreOption()
        {
            try
            {
                isHideMoreOption = false;

                if (FindViewById<RelativeLayout>(Resource.Id.hictan_header_chapter_detail) != null)
                    FindViewById<RelativeLayout>(Resource.Id.hictan_header_chapter_detail).Visibility = ViewStates.Visible;

                if (FindViewById<RelativeLayout>(Resource.Id.hictan_footer_chapter_detail) != null)
                    FindViewById<RelativeLayout>(Resource.Id.hictan_footer_chapter_detail).Visibility = ViewStates.Visible;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Hides the header, the footer and also the settings panel, and sets the hidden flag that
        /// the tap handlers check.
        /// </summary>
        private void HideMoreOption()
        {
            try
            {
                isHideMoreOption = true;

                if (FindViewById<RelativeLayout>(Resource.Id.hictan_header_chapter_detail) != null)
                    FindViewById<RelativeLayout>(Resource.Id.hictan_header_chapter_detail).Visibility = ViewStates.Invisible;

                if (FindViewById<RelativeLayout>(Resource.Id.hictan_footer_chapter_detail) != null)
                    FindViewById<RelativeLayout>(Resource.Id.hictan_footer_chapter_detail).Visibility = ViewStates.Invisible;

                // The panel is hidden along with the bars, so it never stays open once the reader
                // scrolls into the middle.
                if (FindViewById<LinearLayout>(Resource.Id.rlSettingAppearance) != null)
                    FindViewById<LinearLayout>(Resource.Id.rlSettingAppearance).Visibility = ViewStates.Invisible;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens a dialog with the pressed row's current image, taken from the visible row view
        /// instead of being decoded again.
        /// </summary>
        private void LongPressImageViewAtListView(ListView _listview, int position = 0)
        {
            try
            {
                using (var view = LayoutInflater.Inflate(Resource.Layout.chapter_picture_detail, null))
                {
                    // The pressed row as an index relative to the first visible child. For
                    // example, with rows 4–7 visible a press on row 6 picks child 2.
                    position -= _listview.FirstVisiblePosition;

                    // GetChildAt returns null for a position outside the visible rows, and the
                    // following call then throws into the catch, so no dialog opens.
                    using (var drawable = _listview.GetChildAt(position).FindViewById<ImageView>(Resource.Id.img_chapter_detail).Drawable)
                    {
                        view.FindViewById<ScaleImageView>(Resource.Id.chapter_image_picture).SetImageDrawable(drawable);
                        // Passes the drawable's own width and height to the zoom view.
                        view.FindViewById<ScaleImageView>(Resource.Id.chapter_image_picture).SetIntrinsic(drawable.IntrinsicWidth, drawable.IntrinsicHeight);
                        Dialog dialog = new Dialog(this, Android.Resource.Style.ThemeLight);
                        dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                        // The immersive flags are set on the dialog's window before its content is
                        // set and it is shown, so it opens without system bars.
                        HideNavBarForDialog(dialog);
                        dialog.SetContentView(view);
                        dialog.Show();
                        // A tap outside the image closes the dialog, as the close button does.
                        dialog.SetCanceledOnTouchOutside(true);

                        view.FindViewById<ImageButton>(Resource.Id.hictan_btn_close_dialog).Click += delegate
                        {
                            if (dialog.IsShowing)
                                dialog.Dismiss();
                        };

                        // On dismissal the dialog is disposed and immersive mode is reapplied to
                        // the activity window, since the bars may have reappeared while the dialog
                        // was open.
                        dialog.DismissEvent += delegate
                        {
                            dialog.Dispose();
                            dialog = null;

                            HideNavBar();
                        };
                    }
                }
            }
            catch
            {
            }
            finally
            {
            }
        }

        /// <summary>
        /// Same as the list version, but for the gallery, and it does nothing when no gallery is
        /// given.
        /// </summary>
        private void LongPressImageViewInGallery(GalleryExtension _gallery, int position = 0)
        {
            if (_gallery != null)
            {
                try
                {
                    using (var view = LayoutInflater.Inflate(Resource.Layout.chapter_picture_detail, null))
                    {
                        // The pressed page as an index relative to the first visible child, as in
                        // the list version.
                        position -= _gallery.FirstVisiblePosition;

                        using (var drawable = _gallery.GetChildAt(position).FindViewById<ImageView>(Resource.Id.img_chapter_detail).Drawable)
                        {
                            view.FindViewById<ScaleImageView>(Resource.Id.chapter_image_picture).SetImageDrawable(drawable);
                            view.FindViewById<ScaleImageView>(Resource.Id.chapter_image_picture).SetIntrinsic(drawable.IntrinsicWidth, drawable.IntrinsicHeight);
                            Dialog dialog = new Dialog(this, Android.Resource.Style.ThemeLight);
                            dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                            HideNavBarForDialog(dialog);
                            dialog.SetContentView(view);
                            dialog.Show();
                            dialog.SetCanceledOnTouchOutside(true);

                            view.FindViewById<ImageButton>(Resource.Id.hictan_btn_close_dialog).Click += delegate
                            {
                                if (dialog.IsShowing)
                                    dialog.Dismiss();
                            };

                            dialog.DismissEvent += delegate
                            {
                                dialog.Dispose();
                                dialog = null;

                                HideNavBar();
                            };
                        }
                    }
                }
                catch
                {

                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Deletes every file and subfolder under the path but keeps the folder itself. The first
        /// failed deletion ends the loop through the catch, and later entries stay on disk.
        /// </summary>
        internal static void DeleteCacheDataFromPath(string path)
        {
            try
            {
                if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
                {
                    DirectoryInfo di = new DirectoryInfo(path);
                    foreach (FileInfo file in di.GetFiles())
                    {
                        file.Delete();
                    }
                    foreach (DirectoryInfo subDirectory in di.GetDirectories())
                    {
                        subDirectory.Delete(true);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces the shown pages with a new list and returns to the first page. The vertical
        /// list gets a new adapter, but only when one is already attached. The gallery keeps its
        /// adapter, whose item list is swapped. The title prefers the chapter name and falls back
        /// to the story name.
        /// </summary>
        private void LoadChapterDetail(List<ChapterDetailModel> _detailItems, string _storyName, string _chapterName)
        {
            try
            {
                if (CommonHelper.SettingGeneral == null || CommonHelper.SettingGeneral.IsVerticalDirection)
                {
                    if (listview != null && listview.Adapter != null && adapterChapterDetail != null)
                    {
                        adapterChapterDetail.Dispose();
                        adapterChapterDetail = null;

                        adapterChapterDetail = new ChapterDetailAdapter(this, _detailItems, isOffline);
                        listview.Adapter = adapterChapterDetail;
                        listview.SetSelection(0);
                    }
                }
                else
                {
                    if (gallery != null && gallery.Adapter != null && adapterChapterDetail != null)
                    {
                        // The gallery's adapter is the same instance as this field, so swapping
                        // the list here and notifying the gallery's adapter refreshes that one
                        // adapter.
                        adapterChapterDetail.ChapterDetailItems = _detailItems;

                        (gallery.Adapter as ChapterDetailAdapter).NotifyDataSetChanged();
                        gallery.SetSelection(0);
                    }
                }

                storyName = _storyName;
                chapterName = _chapterName;

                if (txtViewTitle != null)
                {
                    txtViewTitle.Text = string.IsNullOrEmpty(_chapterName) ? _storyName : _chapterName;
                }
            }
            catch
            {
            }
            finally
            {
                GC.GetTotalMemory(false);
                GC.Collect();
                GC.GetTotalMemory(true);
            }
        }

        /// <summary>
        /// On KitKat and later, sticky immersive mode hides both bars, and a swipe from the edge
        /// shows them only for a moment. Older versions get fullscreen and translucent window flags
        /// instead. It uses the window field, which OnCreate assigns only after the data setup; an
        /// earlier call ends in the catch and leaves isHideNavBar false, so the next scroll tries
        /// again.
        /// </summary>
        private void HideNavBar()
        {
            try
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
                {
                    window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LayoutFullscreen | SystemUiFlags.ImmersiveSticky | SystemUiFlags.HideNavigation | SystemUiFlags.LayoutStable | SystemUiFlags.LayoutHideNavigation | SystemUiFlags.Fullscreen);
                }
                else
                {
                    window.AddFlags(WindowManagerFlags.Fullscreen | WindowManagerFlags.TurnScreenOn | WindowManagerFlags.TranslucentStatus | WindowManagerFlags.TranslucentNavigation);
                }

                isHideNavBar = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies the same flags to a dialog's own window, because a dialog does not inherit the
        /// activity's system UI flags.
        /// </summary>
        private void HideNavBarForDialog(Dialog dialog)
        {
            try
            {
                if (dialog != null)
                {
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
                    {
                        dialog.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LayoutFullscreen | SystemUiFlags.ImmersiveSticky | SystemUiFlags.HideNavigation | SystemUiFlags.LayoutStable | SystemUiFlags.LayoutHideNavigation | SystemUiFlags.Fullscreen);
                    }
                    else
                    {
                        dialog.Window.AddFlags(WindowManagerFlags.Fullscreen | WindowManagerFlags.TurnScreenOn | WindowManagerFlags.TranslucentStatus | WindowManagerFlags.TranslucentNavigation);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows a progress dialog, loads the chapter and then its story detail for the name, sorts
        /// the pages and attaches a new adapter at rowToScroll. The progress dialog closes on a
        /// delayed callback.
        /// </summary>
        private async void InitDataOnline()
        {
            ProgressDialog progress = null;
            try
            {
                progress = new ProgressDialog(this);
                progress.Show();

                // The awaits resume on the UI thread, so the views can be touched after them
                // without posting.
                var chapter = await CommonHelper.DownloadXmlHelper.LoadChapterDetail(chapterId, ChapterType.ChapterDetail, needCheckingExisting: true);
                // The chapter answer names no story; the story is the one this screen was opened for.
                chapter.StoryId = storyId;
                if (isNeedCheckNotRead)
                {
                    // Takes the first history entry for this story. History is added only when
                    // there is none or when that entry points to another chapter, so opening the
                    // chapter already on record adds nothing here.
                    var storyHistory = CommonHelper.CurrentHistoryStories != null && CommonHelper.CurrentHistoryStories.Any(x => x.StoryId == storyId) ? CommonHelper.CurrentHistoryStories.FirstOrDefault(x => x.StoryId == storyId) : null;
                    if (storyHistory == null || storyHistory.ChapterId != chapter.MongoId)
                    {
                        UpdateHistory(new HistoryModel { ChapterId = chapter.MongoId, ChapterName = chapter.Name, StoryId = storyId, StoryName = storyName });
                    }
                }
                chapterName = chapter.Name;
                // The marker in nameKLastChap chooses the image story type; a null or empty value
                // uses the plain one.
                var storyModels = await CommonHelper.DownloadXmlHelper.LoadStoryDetail(chapter.StoryId, !string.IsNullOrEmpty(nameKLastChap) && nameKLastChap.Contains("TRUYEN_ANH") ? StoryType.StoryDetailWithImage : StoryType.StoryDetail);
                // The name comes from the story whose MongoId matches and is empty when none
                // matches. A null or empty result leaves the name from the intent.
                if (storyModels != null && storyModels.Count > 0)
                    storyName = storyModels.Any(x => x.MongoId == chapter.StoryId) ? storyModels.FirstOrDefault(x => x.MongoId == chapter.StoryId).Name : string.Empty;

                // Online pages have no ImagePath; they are ordered by their page number.
                var sortedDetailItems = chapter.ChapterDetailItems.OrderBy(x => x.Position).ToList();

                adapterChapterDetail = new ChapterDetailAdapter(this, sortedDetailItems, isOffline);
                // LoadAdapter picks the list or the gallery from the current setting and scrolls
                // only when rowToScroll is above 0.
                LoadAdapter(rowToScroll);

                // The progress dialog is closed 2680 ms later, without holding up the thread
                // that owns this Handler meanwhile.
                new Handler().PostDelayed(() =>
                {
                    // The null check and reset keep a second run of this callback from touching a
                    // disposed dialog.
                    if (progress != null)
                    {
                        progress.Dismiss();
                        progress.Dispose();
                        progress = null;
                    }
                    HideNavBar();
                }, 2680);
            }
            catch
            {
                // A chapter that did not load leaves no progress dialog over the empty screen.
                if (progress != null)
                    progress.Dismiss();
            }
            finally
            {
                // Runs once the try or catch has finished, so immersive mode is applied right
                // after the adapter is attached and again when the delayed callback fires.
                HideNavBar();
            }
        }

        /// <summary>
        /// Raises SoLanXem by one for the matching story in the follow file, then writes the file
        /// back. It has no awaits, so it runs to the end before returning.
        /// </summary>
        private async void UpdateStoryHaveBeenRead(string _storyId)
        {
            try
            {
                using (var xmlParser = new XmlParser())
                {
                var listFollow = xmlParser.ReadXmlForReadingFollowStory(CommonHelper.XmlReadingFollowFilePath);
                if (listFollow != null && listFollow.Any(x => x.StoryMongoID == _storyId))
                {
                    listFollow.FirstOrDefault(x => x.StoryMongoID == _storyId).SoLanXem += 1;
                }

                // The file is rewritten even when no story matched and the list is unchanged.
                xmlParser.WriteXmlForReadingFollowStory(CommonHelper.XmlReadingFollowFilePath, listFollow);
                }
            }
            catch { }
        }

        /// <summary>
        /// Offline pages come already ordered from the intent and always open at the first page.
        /// </summary>
        private void InitDataOffline(List<ChapterDetailModel> models)
        {
            try
            {
                adapterChapterDetail = new ChapterDetailAdapter(this, models, isOffline);
                LoadAdapter(0);
            }
            catch
            {
            }
            finally
            {
                HideNavBar();
            }
        }

        /// <summary>
        /// With no settings object, or with vertical reading set, the list is used; otherwise the
        /// gallery is. The other view is hidden but keeps its adapter, so switching back shows the
        /// same pages.
        /// </summary>
        private void LoadAdapter(int row)
        {
            try
            {
                if (CommonHelper.SettingGeneral == null || CommonHelper.SettingGeneral.IsVerticalDirection)
                {
                    if (gallery != null)
                    {
                        gallery.Visibility = ViewStates.Invisible;
                    }
                    if (listview != null)
                    {
                        // The adapter is attached only when none is set yet, so later calls just
                        // change visibility and scroll position.
                        if (listview.Adapter == null)
                            listview.Adapter = adapterChapterDetail;

                        listview.Visibility = ViewStates.Visible;
                        // Position 0 is not set explicitly, so a view that was already attached
                        // keeps its current scroll.
                        if (row > 0)
                            listview.SetSelection(row);
                    }
                }
                else
                {
                    if (gallery != null)
                    {
                        if (gallery.Adapter == null)
                            gallery.Adapter = adapterChapterDetail;

                        gallery.Visibility = ViewStates.Visible;

                        if (row > 0)
                            gallery.SetSelection(row);
                    }

                    if (listview != null)
                        listview.Visibility = ViewStates.Invisible;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Divides by the density and truncates. For example, 1080 px at density 3.0 gives 360 dp,
        /// and 1081 px still gives 360.
        /// </summary>
        private int ConvertPixelsToDp(float pixelValue)
        {
            return (int)(pixelValue / Resources.DisplayMetrics.Density);
        }

        /// <summary>
        /// Adds the bottom banner only when online and when the shared ad model says to display
        /// ads. The banner is created once per instance, and the bottom layout and close button are
        /// made visible on every call that gets past the checks.
        /// </summary>
        private void ShowBannerAds()
        {
            try
            {
                if (!CommonHelper.IsConnectedInternet)
                    return;

                if (CommonHelper.AdsModelWeldeLia == null || !CommonHelper.AdsModelWeldeLia.Display)
                    return;

                // The close button is wired only after an ad has loaded; it hides the whole bottom
                // layout together with itself.
                if (bannerad == null)
                {
                    bannerad = new AdView(this, CommonHelper.AdsModelWeldeLia.FbIDBanner, AdSize.BannerHeight50);
                    bannerad.AdLoaded += (sender, e) =>
                    {
                        FindViewById<ImageButton>(Resource.Id.btnCloseBanner).BringToFront();
                        FindViewById<ImageButton>(Resource.Id.btnCloseBanner).Click += (o, args) =>
                        {
                            try
                            {
                                FindViewById<LinearLayout>(Resource.Id.layoutBottomDetail).Visibility = ViewStates.Invisible;

                                (o as ImageButton).Visibility = ViewStates.Invisible;
                            }
                            catch
                            {
                            }
                        };
                    };
                    bannerad.Error += (sender, e) =>
                    {
                    };
                    ((LinearLayout)FindViewById(Resource.Id.layoutBottomDetail)).AddView(bannerad);
                    bannerad.LoadAd();
                }

                // The layout and close button are made visible at once, before any ad has loaded.
                FindViewById<LinearLayout>(Resource.Id.layoutBottomDetail).Visibility = ViewStates.Visible;
                FindViewById<ImageButton>(Resource.Id.btnCloseBanner).Visibility = ViewStates.Visible;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows a dialog with a larger banner that the reader can skip, subject to the same online
        /// and display checks as the bottom banner plus a shared IsShowSkipAds flag.
        /// </summary>
        private void ShowDialogSkipAds()
        {
            // The counter rises before any other check, even when a later check returns. Calls
            // that see 0 and 8 pass, while the calls seeing 1 to 7 return here.
            if (countSkipAdsShow++ % 8 != 0)
                return;

            if (!CommonHelper.IsConnectedInternet)
                return;

            if (CommonHelper.AdsModelWeldeLia == null || !CommonHelper.AdsModelWeldeLia.Display)
                return;

            if (!CommonHelper.IsShowSkipAds)
                return;

            if (skipAdsBanner == null)
            {
                // The dialog gets its content and is shown only when the ad loads, so a failed
                // load never shows it.
                var dialog = new Dialog(this, Android.Resource.Style.ThemeLight);
                skipAdsBanner = new AdView(this, CommonHelper.AdsModelWeldeLia.FbIDBanner, AdSize.BannerHeight90);
                skipAdsBanner.LoadAd();
                // Fills the dialog's layout with the loaded banner, wires the skip button to
                // dismiss it and shows it.
                skipAdsBanner.AdLoaded += (sender, e) =>
                {
                    try
                    {
                        dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                        dialog.SetContentView(Resource.Layout.skip_ads_layout);
                        dialog.FindViewById<LinearLayout>(Resource.Id.bannerForSkipAds).AddView(skipAdsBanner);
                        dialog.FindViewById<ImageButton>(Resource.Id.skipAds).Click += (o, args) =>
                        {
                            try
                            {
                                if (dialog != null)
                                    dialog.Dismiss();
                            }
                            catch
                            {
                            }
                        };
                        dialog.Show();
                        // On dismissal, immersive mode is reapplied and the dialog and banner are
                        // disposed. Clearing the field lets a later call create a new banner.
                        dialog.DismissEvent += (o, args) =>
                        {
                            try
                            {
                                HideNavBar();

                                if (dialog != null)
                                {
                                    dialog.Dispose();
                                    dialog = null;
                                }
                                if (skipAdsBanner != null)
                                {
                                    skipAdsBanner.Dispose();
                                    skipAdsBanner = null;
                                }
                            }
                            catch
                            {
                            }
                        };
                    }
                    catch
                    {
                    }
                };
                skipAdsBanner.Error += (sender, e) =>
                {
                };
                // A click on the ad turns off the skip-ads dialog for the rest of the process and
                // stamps LastVisited on the settings, which OnDestroy saves.
                skipAdsBanner.AdClicked += (sender, e) =>
                {
                    try
                    {
                        CommonHelper.IsShowSkipAds = false;

                        if (CommonHelper.SettingGeneral != null)
                            CommonHelper.SettingGeneral.LastVisited = DateTime.Now;

                        if (dialog != null)
                            dialog.Dismiss();
                    }
                    catch
                    {
                    }
                };
            }
        }

        /// <summary>
        /// Supplies one full-width page view per chapter image, sized from the screen. Images are
        /// loaded from the cache folder, from a URL, or from a local path when offline.
        /// </summary>
        private class ChapterDetailAdapter : BaseAdapter<ChapterDetailModel>
        {
            Activity context;
            public List<ChapterDetailModel> ChapterDetailItems;
            private int widthScreen;
            private int heightScreen;
            /// <summary>
            /// Computed in the field initializer; the constructor appends the cache folder name to
            /// it.
            /// </summary>
            string pathRelative = Path.Combine(CommonHelper.GetPathPersonalFolder("Library"), "");
            /// <summary>
            /// Replaced in the constructor by the full cache folder path, which ends with a slash.
            /// </summary>
            string pathFromCachedImageFolder = "weldelia";

            private bool isOffline = false;
            /// <summary>
            /// Position of the last page view built, compared with the next position in GetView.
            /// </summary>
            private int prePosition = 0;

            /// <summary>
            /// Background resource id from the MyGallery styleable attribute. It is filled only
            /// when the theme flag is on and stays 0 otherwise.
            /// </summary>
            private int itemBackground;

            /// <summary>
            /// Reads the screen size now, so later size changes must go through SetSizeOfScreen.
            /// The cache folder is created if missing, which matters after OnDestroy has emptied
            /// it.
            /// </summary>
            public ChapterDetailAdapter(Activity _context, List<ChapterDetailModel> _chapterDetailItems, bool _isOffline = false)
            {
                try
                {
                    context = _context;
                    ChapterDetailItems = _chapterDetailItems;
                    isOffline = _isOffline;

                    using (var display = context.WindowManager.DefaultDisplay)
                    {
                        var size = new Point();
                        display.GetSize(size);

                        widthScreen = size.X;
                        heightScreen = size.Y;
                    }

                    if (CommonHelper.SettingGeneral != null && CommonHelper.SettingGeneral.IsTheme1)
                    {
                        Android.Content.Res.TypedArray themeAttributes = context.ObtainStyledAttributes(Resource.Styleable.MyGallery);
                        itemBackground = themeAttributes.GetResourceId(Resource.Styleable.MyGallery_android_galleryItemBackground, 0);
                        themeAttributes.Recycle();
                    }

                    // The trailing slash lets GetView append a page's MongoId and file name
                    // directly.
                    pathFromCachedImageFolder = pathRelative + "/" + "Cached Images" + "/";
                    if (!Directory.Exists(pathFromCachedImageFolder))
                    {
                        Directory.CreateDirectory(pathFromCachedImageFolder);
                    }
                }
                catch
                {
                }
            }

            public void SetSizeOfScreen(int width, int height)
            {
                widthScreen = width;
                heightScreen = height;
            }

            public override int Count
            {
                get
                {
                    // A null or empty list counts as zero pages.
                    return ChapterDetailItems != null && ChapterDetailItems.Count > 0 ? ChapterDetailItems.Count : 0;
                }
            }

            /// <summary>
            /// Each position is its own view type, so a recycled view passed back to GetView was
            /// built for that same position.
            /// </summary>
            public override int ViewTypeCount { get { return Count; } }
            public override int GetItemViewType(int position) { return position; }
            public override long GetItemId(int position)
            {
                return position;
            }

            public override ChapterDetailModel this[int index]
            {
                get { return ChapterDetailItems[index]; }
            }
            /// <summary>
            /// A recycled view is returned as it is, because its single view type means it already
            /// shows this position's image. Only a new view is sized and loaded.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // The new view is inflated with the parent but not attached to it, so the layout
                // params are the ones the parent type expects.
                if (convertView == null)
                {
                    convertView = context.LayoutInflater.Inflate(Resource.Layout.chapter_picture_detail_2, parent, false);
                }
                else
                {
                    return convertView;
                }

                try
                {
                    using (var contentLayout = convertView.FindViewById<LinearLayout>(Resource.Id.contentChapter))
                    {
                        if (CommonHelper.SettingGeneral != null && CommonHelper.SettingGeneral.IsTheme1)
                        {
                            contentLayout.SetBackgroundResource(itemBackground);
                        }

                        using (var lp = contentLayout.LayoutParameters)
                        {
                            if (prePosition <= position)
                            {
                                lp.Height = heightScreen * 2 / 3;
                            }
                            else
                            {
                                lp.Height = heightScreen * 6 / 5;
                            }

                            lp.Width = widthScreen;

                            prePosition = position;

                            // The final height replaces the one set above. Gallery pages fill the
                            // screen, and list rows get three screen heights shared among the
                            // pages. For example, 1920 px and 12 pages give 480 px per row.
                            if (CommonHelper.SettingGeneral != null && !CommonHelper.SettingGeneral.IsVerticalDirection)
                            {
                                lp.Height = heightScreen;
                            }
                            else
                            {
                                lp.Height = ((3 * heightScreen) / Count);
                            }
                        }
                    }

                    // Cached file path is the cache folder, then the page MongoId, then
                    // Position/10 and Position%10, then an underscore and the URL's file name
                    // without extension. Position 23 of page.jpg gives 23_page, and position 7
                    // gives 07_page.
                    var pathToCheckExistFile = string.Format(pathFromCachedImageFolder + this[position].MongoId + "/" + "{0}{1}_" + Path.GetFileNameWithoutExtension(this[position].ImageUrl), this[position].Position / 10, (this[position].Position % 10));
                    // Online, a cached file is used when present, otherwise the URL is downloaded,
                    // and a page with no URL stays empty. Offline, the page's ImagePath is always
                    // read.
                    if (!isOffline)
                    {
                        if (!string.IsNullOrEmpty(this[position].ImageUrl))
                        {
                            if (File.Exists(pathToCheckExistFile))
                            {
                                LoadImageFromLocal(convertView, pathToCheckExistFile, position);
                            }
                            else
                            {
                                BeginDownloadingImage(convertView, this[position].ImageUrl, position);
                            }
                        }
                    }
                    else
                    {
                        LoadImageFromLocal(convertView, this[position].ImagePath, position);
                    }
                }
                catch
                {
                    return convertView;
                }
                return convertView;
            }

            /// <summary>
            /// Loads the URL into the image view through UrlImageViewHelper, with a displayer sized
            /// to the screen width. The callback shows the image or the retry button depending on
            /// whether a bitmap arrived.
            /// </summary>
            private async void BeginDownloadingImage(View view, string imageUrl, int position = 0, int _inSampleSize = 1)
            {
                var imageView = view.FindViewById<ImageView>(Resource.Id.img_chapter_detail);
                try
                {
                    UrlImageViewHelper.SetUrlDrawable(imageView, imageUrl, "errorSizeImage.jpg", new OptimalBitmapDisplayer(widthScreen, false, false, (loadedBitmap) =>
                    {
                        if (loadedBitmap != null)
                        {
                            view.FindViewById<Button>(Resource.Id.btnDownloadAgain).Visibility = ViewStates.Gone;
                            imageView.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            view.FindViewById<Button>(Resource.Id.btnDownloadAgain).Visibility = ViewStates.Visible;
                            imageView.Visibility = ViewStates.Invisible;
                        }

                        // The retry button hides itself and requests the same URL again for the
                        // same view.
                        view.FindViewById<Button>(Resource.Id.btnDownloadAgain).Click += (sender, e) =>
                        {
                            (sender as Button).Visibility = ViewStates.Invisible;
                            BeginDownloadingImage(view, imageUrl, position, _inSampleSize = 3);
                        };
                    }));
                }
                catch
                {
                }
            }

            /// <summary>
            /// Decodes the file, resizes it to the screen width and shows it stretched with FitXy.
            /// A null result or an exception shows the retry button, which calls this method again
            /// for the same path.
            /// </summary>
            async void LoadImageFromLocal(View view, string imagePath, int position, int _inSampleSize = 1)
            {
                var imageView = view.FindViewById<ImageView>(Resource.Id.img_chapter_detail);
                try
                {
                    // The retry handler is attached before decoding, so the button works even when
                    // decoding throws.
                    view.FindViewById<Button>(Resource.Id.btnDownloadAgain).Click += (sender, e) =>
                    {
                        (sender as Button).Visibility = ViewStates.Invisible;
                        LoadImageFromLocal(view, imagePath, position, 3);
                    };

                    if (!string.IsNullOrEmpty(imagePath))
                    {
                        // An empty path skips decoding and leaves the view as inflated. A file
                        // that cannot be decoded ends in the catch, which shows the retry button.
                        using (var bitmapImage = BitmapFactory.DecodeFile(imagePath).GetResizedBitmap(widthScreen, 0))
                        {
                            if (bitmapImage != null)
                            {
                                view.FindViewById<Button>(Resource.Id.btnDownloadAgain).Visibility = ViewStates.Gone;
                                imageView.SetImageBitmap(bitmapImage);
                                imageView.Visibility = ViewStates.Visible;
                                imageView.SetScaleType(ImageView.ScaleType.FitXy);
                            }
                            else
                            {
                                view.FindViewById<Button>(Resource.Id.btnDownloadAgain).Visibility = ViewStates.Visible;
                                imageView.Visibility = ViewStates.Invisible;
                            }
                        }
                        // A collection is forced after each decoded page, so the memory of the
                        // disposed bitmap wrapper is reclaimed before the next page decodes.
                        GC.GetTotalMemory(false);
                        GC.Collect();
                        GC.GetTotalMemory(true);
                    }
                }
                catch
                {
                    view.FindViewById<Button>(Resource.Id.btnDownloadAgain).Visibility = ViewStates.Visible;
                    imageView.Visibility = ViewStates.Invisible;
                }
            }
        }
    }
}
