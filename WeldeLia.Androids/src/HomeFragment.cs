/*
 * Shows stories in a grid, opening a detail screen on tap and a follow popup on long press. The
 * parameterised constructor stores its options both in fields and in Arguments, and OnCreateView
 * reads them back from Arguments, so a fragment the system rebuilds through the empty constructor
 * gets the same options. A long press saves the row position and the follow mode in fields, and
 * the popup button reads them later, so it always acts on the row that was last long-pressed.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using WeldeLia.Androids.Helpers;
using WeldeLia.Androids.Model;
using System.IO;
using System.Xml;

namespace WeldeLia.Androids
{
    public partial class HomeFragment : Fragment
    {
        public GridView GridViewHome;
        SurfaceOrientation surfaceOrientation;
        PopupWindow popupWindow;
        /// <summary>
        /// True when the popup button should follow the long-pressed story, false when it should
        /// unfollow it.
        /// </summary>
        bool needFollowing = false;
        private int currentPageIndex = 1;
        public bool IsUpdateTopStory = true;
        int longPressPosition = 0;
        string mongoIdCate = string.Empty;
        public bool isStoryCompleted = false;

        /// <summary>
        /// The system builds the fragment again through this constructor after a restart, and
        /// hands back the Arguments that the other constructor kept.
        /// </summary>
        public HomeFragment()
        {
        }

        /// <summary>
        /// Bundle keys written here must match those read in OnCreateView; a call with no arguments
        /// picks the empty constructor instead, which leaves Arguments unset.
        /// </summary>
        public HomeFragment(bool _isStoryUpdateLatest = true, string _mongoIdCate = "", bool _isStoryCompleted = false)
        {
            this.IsUpdateTopStory = _isStoryUpdateLatest;
            this.mongoIdCate = _mongoIdCate;
            this.isStoryCompleted = _isStoryCompleted;
            this.Arguments = new Bundle();
            this.Arguments.PutBoolean("isStoryUpdateLatest", _isStoryUpdateLatest);
            this.Arguments.PutString("mongoIdCate", _mongoIdCate);
            this.Arguments.PutBoolean("isStoryCompleted", _isStoryCompleted);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Any exception during setup falls to the catch at the end, which returns a fresh copy
            // of the layout without the popup or any handlers.
            try
            {
                // Values in Arguments replace the fields; a missing "isStoryUpdateLatest" reads as
                // true and a missing "isStoryCompleted" as false, matching the constructor
                // defaults, while a missing "mongoIdCate" reads as null rather than empty.
                if (this.Arguments != null)
                {
                    this.IsUpdateTopStory = this.Arguments.GetBoolean("isStoryUpdateLatest", true);
                    this.mongoIdCate = this.Arguments.GetString("mongoIdCate");
                    this.isStoryCompleted = this.Arguments.GetBoolean("isStoryCompleted");
                }
                View view = inflater.Inflate(Resource.Layout.HomeFragment, container, false);
                GridViewHome = view.FindViewById<GridView>(Resource.Id.GridView);
                RegisterForContextMenu(GridViewHome);
                // Popup item long press
                surfaceOrientation = Activity.WindowManager.DefaultDisplay.Rotation;
                LayoutInflater layoutInflater = (LayoutInflater)Activity.BaseContext.GetSystemService(Context.LayoutInflaterService);
                var popupView = layoutInflater.Inflate(Resource.Layout.PopupWindow, null);
                // One popup is made per view; each long press reuses it, only moving it and
                // changing its button text.
                popupWindow = new PopupWindow(popupView, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                // Dong nay quan trong nhat, dong nay thi Show duoc, neu FALSE thi khong show duoc len ListView
                popupWindow.SetBackgroundDrawable(new Android.Graphics.Drawables.BitmapDrawable());
                // Define the popup behavior
                popupWindow.OutsideTouchable = true;
                // Acts on the story at longPressPosition in the mode in needFollowing, both set by
                // the last long press.
                popupView.FindViewById<Button>(Resource.Id.button1).Click += delegate
                {
                    ContextItemClicked(this.needFollowing, ((HomeAdapter)GridViewHome.Adapter).StoryItems[longPressPosition]);
                    popupWindow.Dismiss();
                };

                InitData();
                // The item handlers check the adapter for null before casting it to HomeAdapter,
                // so taps do nothing while the grid has no items.
                GridViewHome.ItemClick += delegate (object sender, AdapterView.ItemClickEventArgs args)
                {
                    if (GridViewHome.Adapter != null && ((HomeAdapter)GridViewHome.Adapter).StoryItems != null && ((HomeAdapter)GridViewHome.Adapter).StoryItems.Count > 0)
                    {
                        Intent intent = new Intent(this.Activity, typeof(StoryDetailActivity));
                        // The tapped story reaches StoryDetailActivity as an XML string under
                        // "STORY_MODEL", so the detail screen receives a serialized copy of the
                        // StoryModel, not the object itself.
                        using (StringWriter textWriter = new StringWriter())
                        {
                            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(StoryModel));
                            serializer.Serialize(textWriter, ((HomeAdapter)GridViewHome.Adapter)[args.Position]);
                            intent.PutExtra("STORY_MODEL", textWriter.ToString());

                            StartActivity(intent);
                        }
                    }
                };
                GridViewHome.ItemLongClick += (object sender, AdapterView.ItemLongClickEventArgs e) =>
                {
                    try
                    {
                        if (GridViewHome.Adapter != null && ((HomeAdapter)GridViewHome.Adapter).StoryItems != null && ((HomeAdapter)GridViewHome.Adapter).StoryItems.Count > 0)
                        {
                            needFollowing = false;
                            longPressPosition = e.Position;
                            if (((HomeAdapter)GridViewHome.Adapter).StoryItems != null && ((HomeAdapter)GridViewHome.Adapter).StoryItems.Count > 0)
                            {
                                // A story counts as followed when FollowingStories has an entry
                                // whose StoryMongoID equals the row's MongoId; the button then
                                // works in unfollow mode, otherwise in follow mode.
                                if (CommonHelper.FollowingStories.Exists(x => x.StoryMongoID == ((HomeAdapter)GridViewHome.Adapter).StoryItems[longPressPosition].MongoId))
                                {
                                    // A y offset of minus the row height minus 110 lifts the popup
                                    // above the row: for a row 200 pixels high it is -310. The x
                                    // offset is -19 here and 5 in the follow branch.
                                    popupWindow.ShowAsDropDown(e.View, -30 + 11, -e.View.Height - 110);
                                    popupView.FindViewById<Button>(Resource.Id.button1).Text = "Bỏ theo dõi truyện";
                                    needFollowing = false;
                                }
                                else
                                {
                                    popupWindow.ShowAsDropDown(e.View, -30 + 35, -e.View.Height - 110);
                                    popupView.FindViewById<Button>(Resource.Id.button1).Text = "Theo dõi truyện";
                                    needFollowing = true;
                                }
                            }
                        }
                    }
                    catch { }
                };

                return view;
            }
            catch { return inflater.Inflate(Resource.Layout.HomeFragment, container, false); }
        }

        public override void OnPause()
        {
            base.OnPause();
        }
    }
}
