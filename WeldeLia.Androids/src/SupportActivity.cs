/*
 * Shows a usage-help screen as an expandable list. OnCreate sets a custom action bar with a fixed
 * title, loads the layout and finds the list. InitData then builds a fixed set of tips and hands
 * them to SupportExpandableListAdapter, which groups them by SubHeading. The Home button finishes
 * the activity. OnDestroy disposes the list view and forces a garbage collection. Exceptions in
 * creation, data setup and teardown are caught and dropped, so a failing step leaves the later
 * steps in that block undone without ending the app.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using System.Collections.Generic;
using Android.Widget;
using WeldeLia.Androids.Model;
using Android.Views;

namespace WeldeLia.Androids
{
    /// <summary>
    /// Orientation and ScreenSize changes are handled by the running activity instead of recreating
    /// it, so OnCreate and InitData do not run again on rotation.
    /// </summary>
    [Activity(Theme = "@style/WeldeLia.Theme", MainLauncher = false, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SupportActivity : SlidingMenu.BaseActivity
    {
        #region Parameter

        /// <summary>
        /// Text put in the custom action bar's title view in OnCreate.
        /// </summary>
        private const string CST_HUONG_DAN_SU_DUNG = "HƯỚNG DẪN SỬ DỤNG";
        /// <summary>
        /// Set in OnCreate and reset to null by ReleaseAll, so InitData and ReleaseAll both check
        /// it before use.
        /// </summary>
        private ExpandableListView listview;

        #endregion

        #region Constructor

        /// <summary>
        /// Hands the application name string resource to the sliding-menu base activity.
        /// </summary>
        public SupportActivity() : base(Resource.String.ApplicationName) { }
        
        #endregion

        #region Override function

        protected override void OnCreate(Bundle bundle)
        {
            try {
                base.OnCreate(bundle);

                // The second argument is a mask and the first gives the new value of each masked
                // bit. ShowTitle is in the mask but not in the value, so the standard title is
                // hidden while the custom view and the up arrow are shown.
                ActionBar.SetDisplayOptions(ActionBarDisplayOptions.ShowCustom | ActionBarDisplayOptions.HomeAsUp, ActionBarDisplayOptions.ShowCustom | ActionBarDisplayOptions.ShowTitle | ActionBarDisplayOptions.HomeAsUp);
                ActionBar.SetCustomView(Resource.Layout.layout_actionbar_selecttion);

                // This runs before SetContentView and still works because Activity.FindViewById
                // searches the whole window, which already holds the custom action bar view set
                // above.
                FindViewById<TextView>(Resource.Id.tvChucNang).Text = CST_HUONG_DAN_SU_DUNG;

                SetContentView(Resource.Layout.layout_support);

                // The result can be null if the layout lacks this id, and InitData checks for that
                // case.
                listview = FindViewById<ExpandableListView>(Resource.Id.expandlableList);

                InitData();
            }
            catch { } finally { }
        }

        /// <summary>
        /// Returns true without calling base, so the options menu is always shown.
        /// </summary>
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            return true;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Fills the options menu from main_menu_option. Returning true makes it display.
            MenuInflater.Inflate(Resource.Menu.main_menu_option, menu);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // This id is sent by the up arrow that HomeAsUp turns on, and finishing goes back
                // to the screen that opened this one.
                case Android.Resource.Id.Home:
                    Finish(); return true;
                default:
                    break;
            }
            // Every other item goes to the base activity.
            return base.OnOptionsItemSelected(item);
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnDestroy()
        {
            try {
                base.OnDestroy();

                // Runs after the base teardown. If base.OnDestroy throws, the catch skips this
                // call.
                ReleaseAll();
            }
            catch { }
        }

        #endregion
                       
        #region Collect variable
        private void ReleaseAll()
        {
            try {
                if (listview != null) {
                    // Disposing drops the managed wrapper for the view. Setting the field to null
                    // makes later calls skip this block.
                    listview.Dispose();
                    listview = null;
                }
            }
            catch { }
            finally {
                // This is in a finally block, so it runs even if disposing throws. The two memory
                // reads return values that are discarded, so the effect is a forced collection,
                // and the second read also allows a full collection before it returns.
                System.GC.GetTotalMemory(false);
                System.GC.Collect();
                System.GC.GetTotalMemory(true);
            }
        }
        #endregion

        #region Build function
        private void InitData()
        {
            try {
                if (listview != null) {
                    // Each tip here has its own SubHeading, so the adapter makes 11 groups with
                    // one child each. Each Heading starts with a tab to indent the shown text.
                    List<SupportModel> tips = new List<SupportModel>();
                    tips.Add(new SupportModel() { Heading = "\tBạn vuốt màn hình xuống để ứng dụng cập nhật thêm truyện mới nhất.", SubHeading = "Trang chủ - cập nhật truyện mới" });
                    tips.Add(new SupportModel() { Heading = "\tChạm và giữ truyện khoảng 2s để theo dõi hoặc bỏ theo dõi truyện đó.", SubHeading = "Trang chủ - theo dõi hoặc bỏ theo dõi nhanh" });
                    tips.Add(new SupportModel() { Heading = "\tClick vào biểu tượng ruy-băng màu đỏ để đọc tiếp chương đã đánh dấu của truyện đó", SubHeading = "Trang chủ - đọc tiếp truyện đã đánh dấu" });
                    tips.Add(new SupportModel() { Heading = "\tKhi click vào nút theo dõi, nếu bạn đã đăng nhập sẽ cập nhật trạng thái theo dõi hoặc không theo dõi vào hệ thống, còn nếu bạn chưa đăng nhập ứng dụng sẽ lưu trạng thái theo dõi hoặc không theo dõi trên máy của bạn(chú ý, sẽ không đồng bộ hệ thống).", SubHeading = "Thông tin truyện - chức năng theo dõi" });
                    tips.Add(new SupportModel() { Heading = "\tClick vào nút đọc tiếp để tiếp tục đọc truyện đó.\n\tClick vào nút tải về tương ứng với từng chương để tải về chương đó.\n Lưu ý:  \n\t- Khi bấm nút tải về, nếu trạng thái tải về màu xanh da trời là đang trong quá trình tải truyện về máy. Khi tải xong sẽ là màu xanh lá cây. Trong quá trình tải về này nếu click vào trạng thái tải về sẽ có thể tạm dừng việc tải về tương ứng.\n\t- Các truyện tải về sẽ lưu vào mục tải về ở menu của ứng dụng, vuốt màn hình sang phải để hiện menu.", SubHeading = "Thông tin truyện - chức năng tải về" });
                    tips.Add(new SupportModel() { Heading = "\tClick vào nút menu ở góc trái màn hình hoặc vuốt màn hình sang phải để hiển menu tương tác, click vào nút tải về để bắt đầu vào kho lưu trữ các truyện đã tải về. Click vào truyện để bắt đầu đọc offline.", SubHeading = "Đọc truyện offline" });
                    tips.Add(new SupportModel() { Heading = "\tClick vào màn hình để hiển thị thêm các thanh điều hướng bao gồm các chức năng: \n\t- Chuyển chương tiếp theo hoặc chương trước.\n\t- Đánh dấu chương đang đọc để lần sau đọc tiếp(lưu ý, lần sau để đọc tiếp bạn click vào ruy-băng của truyện đó ở màn hình chính hoặc trong tab truyện theo dõi). \n\t- Giữ ảnh khoảng 2s để phóng to hoặc thu nhỏ ảnh.", SubHeading = "Đọc truyện" });
                    tips.Add(new SupportModel() { Heading = "\tNơi chia sẻ cảm nghĩ của bạn về truyện vừa đọc, để thêm bình luận click nút viết bình luận ở góc trên cùng bên phải màn hình. Lưu ý: \n\t- Mỗi bình luận phải lớn hơn 15 ký tự.\n\t- Mỗi bình luận không quá 4 emos.\n\t- Mỗi bình luận cách nhau 30 giây.\n\t- Click menu back để ẩn keyboard.\n\t- Với mỗi bình luận được post thành công bạn được cộng một điểm kinh nghiệm.", SubHeading = "Bình luận" });
                    tips.Add(new SupportModel() { Heading = "\tSử dụng chức năng Cài đặt trong menu để xoá dữ liệu trong cache, truyện đã tải về.", SubHeading = "Cài đặt - xoá dữ liệu" });
                    tips.Add(new SupportModel() { Heading = "\tCó nhiều truyện không đọc được do thiết bị đang sử dụng gói cước 3G/4G của mạng Vinaphone hoặc Mobifone. Để có thể đọc được truyện chọn Cài đặt trong menu rồi bật chế độ đọc truyện khi sử dụng mạng 3G/4G của mạng di động Vinaphone hoặc Mobifone", SubHeading = "Cài đặt - đọc truyện chế độ 3G/4G mạng Vinaphone hoặc Mobifone" });
                    tips.Add(new SupportModel() { Heading = "\tMột số thiết bị không đọc được truyện do đang sử dụng mạng Wifi của VNPT. Để đọc được truyện cần phải đổi DNS của OS Android, cụ thể chọn mục Hướng dẫn đổi Dns Wifi khi không đọc được truyện trong menu và làm theo hướng dẫn.", SubHeading = "Cài đặt - đọc truyện chế độ wifi mạng VNPT" });

                    // The adapter indexes the list by SubHeading as it is built. It is only set
                    // when the list view was found.
                    listview.SetAdapter(new SupportExpandableListAdapter(this, tips));
                }
            }
            catch { }
            finally { }
        }
        #endregion
    }
}
