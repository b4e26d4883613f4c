/*
 * Shows a fixed, step-by-step Wi-Fi DNS guide as a scrolling list. OnCreate builds a custom action
 * bar, loads the content layout, finds the list view and then calls InitData, which binds an
 * adapter over five hard-coded steps. The nested adapter inflates or reuses rows through a view
 * holder kept in each row's Tag, and it puts the overview text only on the first row. When it has
 * no items, it shows a single empty-state row instead. The Home button finishes the activity, and
 * most lifecycle and setup code swallows any exception.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using SlidingMenu;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;
using WeldeLia.Androids.Model;

namespace WeldeLia.Androids
{
    /// <summary>
    /// Guideline modify DNS activity.
    /// </summary>
    [Activity(MainLauncher = false, Theme = "@style/WeldeLia.Theme", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class GuidelineModifyDnsActivity : BaseActivity
    {
        /// <summary>
        /// Written into the custom action bar's actionbar_title TextView in OnCreate.
        /// </summary>
        private const string HUONG_DAN_DOI_DNS_WIFI_MANG_VNPT = "HƯỚNG DẪN ĐỔI DNS WIFI MẠNG VNPT";

        /// <summary>
        /// Set in OnCreate before InitData, which assumes it is non-null. ReleaseAll disposes it
        /// and resets it to null.
        /// </summary>
        private ListView listview;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeldeLia.Androids.GuidelineModifyDnsActivity"/> class.
        /// </summary>
        public GuidelineModifyDnsActivity()
                : base(Resource.Layout.SlidingMenuLayout)
        {
        }

        /// <summary>
        /// Ons the create.
        /// </summary>
        /// <param name="bundle">Bundle.</param>
        protected override void OnCreate(Bundle bundle)
        {
            // Every exception in setup is swallowed, so a failure leaves the activity partly built
            // rather than crashing. For example, if lst_content_page is missing, listview is null,
            // setting ChoiceMode throws, and InitData never runs.
            try
            {
                base.OnCreate(bundle);
                // The first argument holds the flags to turn on and the second is the mask of
                // flags affected. ShowTitle is in the mask but not in the options, so the default
                // title is hidden while the custom view and the up arrow are shown.
                ActionBar.SetDisplayOptions(ActionBarDisplayOptions.ShowCustom | ActionBarDisplayOptions.HomeAsUp, ActionBarDisplayOptions.ShowCustom | ActionBarDisplayOptions.HomeAsUp | ActionBarDisplayOptions.ShowTitle);
                // The actionbar_title view comes from this custom layout, so it must be set before
                // the lookup on the next line.
                ActionBar.SetCustomView(Resource.Layout.ActionBarCustomView);
                FindViewById<TextView>(Resource.Id.actionbar_title).Text = HUONG_DAN_DOI_DNS_WIFI_MANG_VNPT;
                // The list view lookup below depends on this content layout already being
                // inflated.
                SetContentView(Resource.Layout.ActivityLayout);

                listview = FindViewById<ListView>(Resource.Id.lst_content_page);
                listview.ChoiceMode = ChoiceMode.Single;

                // Must run after listview is assigned, because InitData sets its Adapter directly.
                InitData();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Ons the prepare options menu.
        /// </summary>
        /// <returns><c>true</c>, if prepare options menu was oned, <c>false</c> otherwise.</returns>
        /// <param name="menu">Menu.</param>
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            // Returning true lets the menu be displayed every time, without changing any items.
            return true;
        }

        /// <summary>
        /// Ons the create options menu.
        /// </summary>
        /// <returns><c>true</c>, if create options menu was oned, <c>false</c> otherwise.</returns>
        /// <param name="menu">Menu.</param>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Any item from MenuInfo other than Home falls through to the base handler in
            // OnOptionsItemSelected.
            MenuInflater.Inflate(Resource.Menu.MenuInfo, menu);
            return true;
        }

        /// <summary>
        /// Ons the options item selected.
        /// </summary>
        /// <returns><c>true</c>, if options item selected was oned, <c>false</c> otherwise.</returns>
        /// <param name="item">Item.</param>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Home is the up arrow enabled by HomeAsUp in OnCreate; finishing returns to the
                // previous activity on the back stack.
                case Android.Resource.Id.Home:
                    Finish();
                    return true;

                default:
                    break;
            }
            // Unhandled items go to the base implementation, which decides the return value.
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Ons the resume.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                // Exceptions from the base resume are swallowed, so the activity keeps running
                // even if it fails.
                base.OnResume();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Ons the destroy.
        /// </summary>
        protected override void OnDestroy()
        {
            try
            {
                // Exceptions raised while destroying are swallowed, as in OnResume.
                base.OnDestroy();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Releases all resource used by the <see cref="WeldeLia.Androids.GuidelineModifyDnsActivity"/> object.
        /// </summary>
        private void ReleaseAll()
        {
            try
            {

                // The null check makes repeated calls harmless; a second call only runs the
                // collection in finally.
                if (listview != null)
                {
                    listview.Dispose();
                    listview = null;
                }
            }
            catch
            {
            }
            finally
            {
                // Reads the heap size without waiting, forces a full collection, then reads it
                // again with forceFullCollection true, which waits for collection and finalizers.
                // All the returned sizes are discarded.
                GC.GetTotalMemory(false);
                GC.Collect();
                GC.GetTotalMemory(true);
            }
        }

        /// <summary>
        /// Inits the data.
        /// </summary>
        private void InitData()
        {
            try
            {
                // List order is display order: position 0 here also receives the overview text in
                // GetView. Each entry pairs a heading and text with a drawable resource id that is
                // loaded per row.
                listview.Adapter = new GuidelineModifyDnsWifiAdapter(this, new List<GuidelineModifyDnsWifiModel>()
                {
                    new GuidelineModifyDnsWifiModel(){Heading = "Bước 1:", Content="Chọn mục Setting (Cài đặt nếu bạn dùng tiếng Việt). Nhấn chọn mục nhỏ Wifi", ImageDrawableId = Resource.Drawable.guideline_modify_dns_step1_new},
                    new GuidelineModifyDnsWifiModel(){Heading = "Bước 2:", Content="Trong danh sách các mạng Wifi, hãy ấn giữ ngón tay trên mạng Wifi nào bạn đang dùng cho đến xuất hiện 2 lựa chọn. Hãy chọn Modify network (Sửa đổi mạng).", ImageDrawableId = Resource.Drawable.guideline_modify_dns_step2_new},
                    new GuidelineModifyDnsWifiModel(){Heading = "Bước 3:", Content=" Tích vào lựa chọn Show anvanced options (Hiển thị tùy chọn nâng cao).", ImageDrawableId = Resource.Drawable.guideline_modify_dns_step4_new},
                    new GuidelineModifyDnsWifiModel(){Heading = "Bước 4:", Content="Sẽ có thêm mục nhỏ IP setting (Cài đặt IP), hãy chọn Static (Tĩnh) trong danh sách sổ ra.", ImageDrawableId = Resource.Drawable.guideline_modify_dns_step5_new},
                    new GuidelineModifyDnsWifiModel(){Heading = "Bước 5:", Content="Kéo màn hình xuống dưới cùng, bạn sẽ thấy ô DNS 1 và DNS 2. Đổi sang dùng hệ thống DNS của Google, hãy điền DNS 1 là 8.8.8.8 và DNS 2 là 8.8.4.4. Nhấp xong hãy ấn Save (Lưu). Chúc các bạn thành công.", ImageDrawableId = Resource.Drawable.guideline_modify_dns_step6_new},
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Guideline modify DNS wifi adapter.
        /// </summary>
        private class GuidelineModifyDnsWifiAdapter : BaseAdapter<GuidelineModifyDnsWifiModel>
        {
            /// <summary>
            /// The context.
            /// </summary>
            private Activity context;

            /// <summary>
            /// The guideline items.
            /// </summary>
            private List<GuidelineModifyDnsWifiModel> guidelineItems;

            /// <summary>
            /// Init this instance.
            /// </summary>
            /// <param name="_context">Context.</param>
            /// <param name="_guidelineItems">Guideline items.</param>
            public GuidelineModifyDnsWifiAdapter(Activity _context, List<GuidelineModifyDnsWifiModel> _guidelineItems)
            {
                // The activity supplies the LayoutInflater for rows and the Context for loading
                // drawables.
                this.context = _context;
                this.guidelineItems = _guidelineItems;
            }

            /// <summary>
            /// Gets the count.
            /// </summary>
            /// <value>The count.</value>
            public override int Count
            {
                get
                {
                    // Falls back to 1 so a single empty-state row appears. For example, 5 items
                    // give 5, while 0 items or null give 1.
                    return this.guidelineItems != null && this.guidelineItems.Count > 0 ? this.guidelineItems.Count : 1;
                }
            }

            /// <summary>
            /// Gets the item identifier.
            /// </summary>
            /// <returns>The item identifier.</returns>
            /// <param name="position">Position.</param>
            public override long GetItemId(int position)
            {
                // The row id is simply the position, so row 2 has id 2.
                return position;
            }

            /// <summary>
            /// Gets the <see cref="WeldeLia.Androids.Model.GuidelineModifyDnsWifiModel"/> with the specified index.
            /// </summary>
            /// <param name="index">Index.</param>
            public override GuidelineModifyDnsWifiModel this[int index]
            {
                get
                {
                    // Returns null when there are no items, matching the placeholder row from
                    // Count. With items, an out-of-range index throws from List<T>.
                    if (this.guidelineItems != null && this.guidelineItems.Count > 0)
                    {
                        return this.guidelineItems[index];
                    }

                    return null;
                }
            }

            /// <summary>
            /// Gets the view.
            /// </summary>
            /// <returns>The view.</returns>
            /// <param name="position">Position.</param>
            /// <param name="convertView">Convert view.</param>
            /// <param name="parent">Parent.</param>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                GuidelineModifyDnsWifiViewHolder holder = null;
                View view = convertView; // re-use an existing view, if one is available
                try
                {
                    if (this.guidelineItems != null && this.guidelineItems.Count > 0)
                    {
                        // A recycled empty-state row has no holder in its Tag, so the cast yields
                        // null and a fresh item row is inflated below.
                        if (view != null)
                        {
                            holder = view.Tag as GuidelineModifyDnsWifiViewHolder;
                        }

                        if (holder == null)
                        {
                            holder = new GuidelineModifyDnsWifiViewHolder();
                            // attachToRoot is false because the ListView adds the row itself;
                            // parent is passed only so the layout parameters resolve.
                            view = context.LayoutInflater.Inflate(Resource.Layout.GuidelineModifyDnsWifiItem, parent, false);
                            holder.Overview = view.FindViewById<TextView>(Resource.Id.textview_overview);
                            holder.Heading = view.FindViewById<TextView>(Resource.Id.textview_heading);
                            holder.Content = view.FindViewById<TextView>(Resource.Id.textview_content);
                            holder.Image = view.FindViewById<ImageView>(Resource.Id.image_content);
                            // Storing the holder lets later reuse skip the FindViewById lookups.
                            view.Tag = holder;
                        }

                        // Only the first row shows the overview. Because rows are recycled, the
                        // else branch must clear the text, padding and spacing, or a reused
                        // first-row view would show the overview again.
                        if (position == 0)
                        {
                            holder.Overview.SetText(Resource.String.guideline_modify_dns_overview);
                            holder.Overview.SetPadding(6, 6, 6, 6);
                            // Arguments are extra spacing in pixels (10) and a multiplier (1.5)
                            // applied to each line.
                            holder.Overview.SetLineSpacing(10f, 1.5f);
                        }
                        else
                        {
                            holder.Overview.Text = string.Empty;
                            holder.Overview.SetPadding(0, 0, 0, 0);
                            holder.Overview.SetLineSpacing(0, 0);
                        }

                        holder.Heading.Text = this[position].Heading;
                        holder.Content.Text = this[position].Content;
                        // ContextCompat loads the drawable in a way that works across API levels.
                        holder.Image.SetImageDrawable(ContextCompat.GetDrawable(context, this[position].ImageDrawableId));
                    }
                    else
                    {
                        // Placeholder when the list is null or empty; the next line sets its
                        // height to parent.Height so it fills the list area.
                        view = context.LayoutInflater.Inflate(Resource.Layout.ListViewEmpty, parent, false);
                        view.FindViewById<LinearLayout>(Resource.Id.linearlayout_main).LayoutParameters.Height = parent.Height;
                        view.FindViewById<Button>(Resource.Id.btn_content_empty).Text = "Đang cập nhật";
                    }

                    return view;
                }
                catch
                {
                    // Any exception returns whatever view is at hand. This can be a partly bound
                    // row, the recycled convertView, or null when none was passed.
                    return view;
                }
            }

            /// <summary>
            /// Guideline modify DNS wifi view holder.
            /// </summary>
            private class GuidelineModifyDnsWifiViewHolder : Java.Lang.Object
            {
                /// <summary>
                /// Gets or sets the overview.
                /// </summary>
                /// <value>The over view.</value>
                public TextView Overview { get; set; }

                /// <summary>
                /// Gets or sets the heading.
                /// </summary>
                /// <value>The heading.</value>
                public TextView Heading { get; set; }

                /// <summary>
                /// Gets or sets the content.
                /// </summary>
                /// <value>The content.</value>
                public TextView Content { get; set; }

                /// <summary>
                /// Gets or sets the image.
                /// </summary>
                /// <value>The image.</value>
                public ImageView Image { get; set; }
            }
        }
    }
}
