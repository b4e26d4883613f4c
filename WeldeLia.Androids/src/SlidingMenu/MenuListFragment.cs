/*
 * Builds and runs the sliding menu. A fragment hosts an ExpandableListView whose rows come from a
 * fixed set of MenuModel items plus one item per story category held in CommonHelper.TypeStories.
 * InitMenu reads categories from a cached MenuCategory.xml or downloads them, appends them with
 * IDs from 40 upward, and swaps the first item for a profile entry when CommonHelper.UserInfo is
 * set. It then hands the list to the nested adapter, which groups items by their Type string, and
 * a child tap is routed by the item's ID to an activity or a dialog. Login and logout both rewrite
 * the first item of the empty-Type group in the adapter's IndexedListItems and then call
 * NotifyDataSetChanged, so the adapter must exist before either runs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using System.Globalization;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Graphics;
using Android.Provider;
using Android.Database;
using Android.Preferences;
using Android.Views.InputMethods;
using Java.Util;
using Java.Lang;
using Android.Support.V4.App;
using System.Diagnostics;

namespace SlidingMenu
{
    /// <summary>
    /// Fragment that owns the menu list. The list view is captured in OnCreateView but only filled
    /// in OnActivityCreated, because building the adapter needs the hosting Activity as its
    /// context.
    /// </summary>
    public class MenuListFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Deriving from WeldeLia.Resource lets the inherited nested resource classes, such as
        /// Layout, Id and Drawable, be reached as Resource.X inside this fragment without a
        /// namespace prefix.
        /// </summary>
        private class Resource : WeldeLia.Resource { }
        private ExpandableListView listView;
        /// <summary>
        /// Created once per InitMenu run. LogOut and the login handler reach into it directly, so
        /// they assume InitMenu has already built it.
        /// </summary>
        private MenuExpandableListAdapter adapter;
        /// <summary>
        /// Created lazily on the first tap of the login item and kept so the same delegate can
        /// later be removed from the static LoginActivity.UpdateLoginSucceed event. While
        /// subscribed, the static event holds a reference to this fragment.
        /// </summary>
        private EventHandler loginSucceedHandler;
        public MenuListFragment()
        {
            
        }

        /// <summary>
        /// Inflates MenuLayout without a parent and keeps its ExpandableListView (lvExp) for
        /// InitMenu; nothing is bound to it yet.
        /// </summary>
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var menuView = inflater.Inflate (Resource.Layout.MenuLayout, null);
			listView = menuView.FindViewById<ExpandableListView> (Resource.Id.lvExp);
			return menuView;
        }
        
        /// <summary>
        /// InitMenu is async void. With a cached category file the adapter is bound before this
        /// method returns, since no await runs before SetAdapter; without the file it is bound only
        /// after the download finishes.
        /// </summary>
        public override void OnActivityCreated(Android.OS.Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Create adapter which handle manage list data of expand list view
            InitMenu();
        }
        
        public override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Unsubscribing with the stored delegate detaches this fragment from the static login
        /// event. If no login was ever started the field is null, and removing null changes
        /// nothing.
        /// </summary>
        public override void OnDestroy()
        {
            WeldeLia.Androids.LoginActivity.UpdateLoginSucceed -= loginSucceedHandler;
            base.OnDestroy();
        }

		/// <summary>
		/// Fills CommonHelper.TypeStories. When isUpdateWithNewData is false and MenuCategory.xml
		/// exists it parses that file; otherwise it downloads the category list through
		/// DownloadXmlHelper, passing the same file path. It returns true when nothing throws and
		/// false on any exception.
		/// </summary>
		private async Task<bool> SaveStoryTypeToLocal(bool isUpdateWithNewData)
		{
			try
			{
			string path = System.IO.Path.Combine (WeldeLia.Androids.Helpers.CommonHelper.GetPathPersonalFolder ("Library"),"MenuCategory.xml");
			// With isUpdateWithNewData true the file check is skipped and the download branch
			// always runs, which is how InitMenu forces a refresh after showing cached data.
			if (!isUpdateWithNewData && !string.IsNullOrEmpty (path) && File.Exists (path)) {
				using (var xmlParser = new WeldeLia.Androids.Helpers.XmlParser ()) {
					WeldeLia.Androids.Helpers.CommonHelper.TypeStories = xmlParser.GetXmlForMenuCategory (path);
				}
			} else {
				using (var downloadXmlHelper = new WeldeLia.Androids.Helpers.DownloadXmlHelper ()) {
					
					WeldeLia.Androids.Helpers.CommonHelper.TimeOutService = "0";
					// Both the download target and the path argument resolve to
					// Library/MenuCategory.xml. The result replaces TypeStories outright, so a
					// null result clears it, which InitMenu's null check tolerates.
					WeldeLia.Androids.Helpers.CommonHelper.TypeStories = await downloadXmlHelper.DownloadListStoryTypeFromService (WeldeLia.Androids.Helpers.CommonHelper.ApiDownloadCate,
						System.IO.Path.Combine (WeldeLia.Androids.Helpers.CommonHelper.GetPathPersonalFolder ("Library"), "MenuCategory.xml"), path);
				}	
			}
			return true;
			}
			catch { return false; }
		}

        /// <summary>
        /// Init menu content and the story categories
        /// </summary>
        private async void InitMenu()
        {
            // Any exception that escapes below ends the menu build silently; if it happens before
            // SetAdapter, the list stays empty.
            try
            {
			// Starts true so that, when categories come from the cache, a fresh download runs
			// after the menu is shown. It is set false only when no cache exists and the download
			// has to happen first.
			bool isUpdateWithNewData = true;
            // Fixed entries. Their ID values are what ListOnChildClick switches on, and their Type
            // strings become group headers in the adapter. Index 0 must stay the entry with an
            // empty Type, because login and logout overwrite IndexedListItems[string.Empty][0].
            // These nine items form three groups: empty Type with IDs 0 and 2, "Ham truyện" with
            // 10 to 13, and "Ứng dụng" with 20 to 22.
            List<WeldeLia.Androids.Model.MenuModel> groupItemMenu = new List<WeldeLia.Androids.Model.MenuModel>
			{
				new WeldeLia.Androids.Model.MenuModel{ID = 0,
					IconResourceId = Resource.Drawable.user,
					Icon = "user.png",
					Name = "Đăng nhập",
					IsLogging = false,
					Type = string.Empty,
				},
				new  WeldeLia.Androids.Model.MenuModel{ID = 2,
					IconResourceId = Resource.Drawable.ingo,
					Icon = "ingo.png",
					Name = "Hướng dẫn đổi Dns Wifi khi không đọc được truyện",
					Type = string.Empty,
				},
				new WeldeLia.Androids.Model.MenuModel{ID = 10,
					IconResourceId = Resource.Drawable.home,
					Icon = "home.png",
					Name = "Trang chủ",
					IsLogging = false,
					Type = "Ham truyện",
				},
				new WeldeLia.Androids.Model.MenuModel{ID = 11,
					IconResourceId = Resource.Drawable.down,
					Icon = "down.png",
					Name = "Tải về",
					IsLogging = false,
					Type = "Ham truyện",
				},
				new WeldeLia.Androids.Model.MenuModel{ID = 12,
					Icon = "inform.png",
					IconResourceId = Resource.Drawable.inform,
					Name = "Thông báo",
					IsLogging = false,
					Type = "Ham truyện",
				},
				new WeldeLia.Androids.Model.MenuModel{ID = 13,
					Icon = "complete.png",
					IconResourceId = Resource.Drawable.complete,
					Name = "Truyện đã hoàn thành",
					IsLogging = false,
					Type = "Ham truyện",
				},
				new WeldeLia.Androids.Model.MenuModel{ID = 20,
					IconResourceId = Resource.Drawable.setting,
					Icon = "setting.png",
					Name = "Cài đặt",
					Type = "Ứng dụng",
				},
				new WeldeLia.Androids.Model.MenuModel{ID = 21,
					Icon = "copyright.png",
					IconResourceId = Resource.Drawable.copyright,
					Name = "Kiểm tra phiên bản",
					IsLogging = false,
					Type = "Ứng dụng",
				},
                new WeldeLia.Androids.Model.MenuModel{ID = 22,
					IconResourceId = Resource.Drawable.ingo,
					Icon = "info.png",
					Name = "Hướng dẫn sử dụng",
					Type = "Ứng dụng",
				}
            };
                
			// Same cache path that SaveStoryTypeToLocal reads and downloads to.
			string path = System.IO.Path.Combine (WeldeLia.Androids.Helpers.CommonHelper.GetPathPersonalFolder ("Library"),"MenuCategory.xml");
			if (!string.IsNullOrEmpty (path) && File.Exists (path)) {
				using (var xmlParser = new WeldeLia.Androids.Helpers.XmlParser ()) {
					WeldeLia.Androids.Helpers.CommonHelper.TypeStories = xmlParser.GetXmlForMenuCategory (path);
				}
			} else {
				// No cache: passing false still reaches the download branch because the file is
				// missing. Awaiting it here means the downloaded categories are present when the
				// menu is built below.
				isUpdateWithNewData = false;
				await SaveStoryTypeToLocal (isUpdateWithNewData);
			}

			// Each category becomes an item in the "Thể loại truyện" group with ID i + 40, so
			// three categories get IDs 40, 41 and 42. None of these IDs has its own case in
			// ListOnChildClick, so their taps fall to the default branch, which navigates by
			// MongoId.
			if (WeldeLia.Androids.Helpers.CommonHelper.TypeStories != null && WeldeLia.Androids.Helpers.CommonHelper.TypeStories.Count > 0)
			{	
				for (int i = 0; i < WeldeLia.Androids.Helpers.CommonHelper.TypeStories.Count; i++) {
					// Lower-casing before ToTitleCase matters because ToTitleCase leaves
					// all-capital words unchanged. For example, "HORROR STORY" becomes "horror
					// story" and then "Horror Story" under the current culture.
					groupItemMenu.Add (new WeldeLia.Androids.Model.MenuModel {
						ID = i + 40,
						Icon = "cate.png",
						IconResourceId = Resource.Drawable.cate,
						Name =CultureInfo.CurrentCulture.TextInfo.ToTitleCase(WeldeLia.Androids.Helpers.CommonHelper.TypeStories [i].Name.ToLower()),
						Type = "Thể loại truyện",
						IsLogging = false,     
						MongoId = WeldeLia.Androids.Helpers.CommonHelper.TypeStories [i].MongoId
					});
				}
			}

			// A signed-in user replaces the login entry at index 0 with a profile entry of ID 1
			// whose Icon is an avatar URL. Its IconResourceId of 0 is what tells GetChildView to
			// load the icon from the web and style the row as the profile.
			if (WeldeLia.Androids.Helpers.CommonHelper.UserInfo != null) {
				if (groupItemMenu != null && groupItemMenu.Count > 0 ) {
					groupItemMenu [0] = new WeldeLia.Androids.Model.MenuModel {
						ID = 1,
                        IconResourceId = 0,
						Type = string.Empty, 
						Icon = (WeldeLia.Androids.Helpers.CommonHelper.UserInfo.UrlAvatar ?? "http://weldelia.vn/Pictures/Users/")+ 
							(WeldeLia.Androids.Helpers.CommonHelper.UserInfo.Avatar ?? "noimage.jpg"),
						Name = WeldeLia.Androids.Helpers.CommonHelper.UserInfo.UserName ?? "GUEST",
						IsLogging = true
					};
				}
			}

            // The adapter groups this list by Type and also keeps it as DataList, so this same
            // list instance backs the menu.
            adapter = new MenuExpandableListAdapter(Activity, groupItemMenu);
            listView.SetAdapter(adapter);
            // Taps are routed through ListOnChildClick, which reads items back through the
            // adapter's GetMenuItem rather than GetChild.
            listView.ChildClick += ListOnChildClick;

			// Runs only when the menu was built from the cache. The download refreshes
			// CommonHelper.TypeStories, while the list already bound keeps the cached categories
			// until InitMenu runs again.
			if (isUpdateWithNewData) {
				await SaveStoryTypeToLocal (isUpdateWithNewData);
			}
            }
            catch { return; }
        }

        /// <summary>
        /// Reads the versionName of this app's package from the PackageManager. Any failure,
        /// including a null Activity once the fragment is detached, returns "1.0.0".
        /// </summary>
        public string GetCurrentVersionApp()
        {
            try
            {
                return Activity.PackageManager.GetPackageInfo(Activity.PackageName, 0).VersionName;
            }
            catch
            {
                return "1.0.0";
            }
        }

        /// <summary>
        /// Shows a one-button dialog. The button's handler is empty because a dialog button closes
        /// its dialog by default. Exceptions such as a failed Show are swallowed, so the caller
        /// gets no feedback.
        /// </summary>
        private void ShowDialogWarning(Context ctx, string title, string content)
        {
            try
            {
				using (var builder = new AlertDialog.Builder (ctx)
					.SetTitle (title)
					.SetMessage (content)
					.SetNegativeButton ("Đóng", (innerSender, innerArgs) => {}))
				{
					using (var dialog = builder.Create ())
					{
						// Show must come before GetButton, because an AlertDialog creates its
						// buttons only when it is shown; querying earlier yields null.
						dialog.Show ();
						// Same styling as the other dialogs in this class: takephoto_custom
						// background and white 16 dip text in a normal typeface. The using blocks
						// release only the managed wrappers; the dialog itself stays on screen.
						using (var btNegative = dialog.GetButton ((int)DialogButtonType.Negative)) {
							btNegative.SetBackgroundResource (Resource.Drawable.takephoto_custom);    
							btNegative.SetTextColor (Color.White);
							btNegative.SetTextSize (Android.Util.ComplexUnitType.Dip, 16);
							btNegative.SetTypeface (null, TypefaceStyle.Normal);
						}
					}
                }
            }
            catch {}
        }

        /// <summary>
        /// Logs the out.
        /// </summary>
        private void LogOut()
        {
            // Signs out locally: clears CommonHelper.UserInfo, puts the login entry back in place
            // of the profile entry, and updates InfoLogin.xml through XmlParser. The finally block
            // refreshes the list even when a step throws, so a partial logout is still redrawn.
            try
            {
                WeldeLia.Androids.Helpers.CommonHelper.UserInfo = null;
                // Index 0 of the empty-Type group is the slot InitMenu filled with either the
                // login entry (ID 0) or the profile entry (ID 1). The replacement mirrors the
                // first fixed item of InitMenu, so the next tap starts LoginActivity again.
                adapter.IndexedListItems[string.Empty][0] = new WeldeLia.Androids.Model.MenuModel
                {
                    ID = 0,
                    IconResourceId = Resource.Drawable.user,
                    Icon = "user.png",
                    Name = "Đăng nhập",
                    IsLogging = false,
                    Type = string.Empty,
                };
                using (var xmlParser = new WeldeLia.Androids.Helpers.XmlParser())
                {
                    // The path is Library/InfoLogin.xml under the same personal folder used for
                    // MenuCategory.xml; what the true flag does is decided inside XmlParser.
                    xmlParser.UpdateXmlForRememberInfoLogin(System.IO.Path.Combine(WeldeLia.Androids.Helpers.CommonHelper.GetPathPersonalFolder("Library"), "InfoLogin.xml") , true);
                }
            }
                
            catch (System.Exception) { return; }
            finally
            {
                // Guards against a logout before InitMenu has created the adapter. Without this
                // refresh the old profile row would stay visible.
                if(adapter != null)
                    adapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Creates the handler for a succeeded login.
        /// </summary>
        /// <returns>The login succeed handler.</returns>
        private EventHandler CreateLoginSucceedHandler()
        {
            // Builds the delegate attached to LoginActivity.UpdateLoginSucceed. When the event
            // fires it shows a greeting dialog, and the menu's first entry is swapped for the
            // profile entry only when Close is pressed. Returns null if building the delegate
            // throws.
            try
            {
                return new EventHandler((sender, e) =>
                    {
                        // Dialog and adapter work are posted to the Activity's UI thread, so the
                        // handler can be raised from any thread.
                        Activity.RunOnUiThread(() =>
                            {
                                using (var builder = new AlertDialog.Builder(Activity)
                                    .SetTitle("Logged in successfully")
                                    .SetMessage(string.Format("Welcome {0} to Sky manga", WeldeLia.Androids.Helpers.CommonHelper.UserInfo.UserName != null ? WeldeLia.Androids.Helpers.CommonHelper.UserInfo.UserName.ToUpper() : "GUEST"))
                                    .SetPositiveButton("Close", (innerSender, innerArgs) =>
                                    {
                                        // UserInfo is checked again at Close time, since it may
                                        // have been cleared between the greeting and the tap.
                                        if (WeldeLia.Androids.Helpers.CommonHelper.UserInfo != null)
                                        {
                                            try
                                            {
                                                // Replace login item with account information
                                                adapter.IndexedListItems[string.Empty][0] = new WeldeLia.Androids.Model.MenuModel
                                                {
                                                    ID = 1,
                                                    Icon = (WeldeLia.Androids.Helpers.CommonHelper.UserInfo.UrlAvatar ?? "http://weldelia.vn/Pictures/Users/")
                                                        + (WeldeLia.Androids.Helpers.CommonHelper.UserInfo.Avatar ?? "noimage.jpg"),
                                                    Name = WeldeLia.Androids.Helpers.CommonHelper.UserInfo.UserName ?? string.Empty,
                                                    IsLogging = true
                                                };
                                            }
                                            catch { return; }
                                            finally
                                            {
                                                // Runs even if building the profile entry throws, so
                                                // the list is redrawn after Close whenever a user is
                                                // signed in.
                                                adapter.NotifyDataSetChanged();
                                            }
                                        }
                                    }))
                                {
                                    using (var dialog = builder.Create())
                                    {
                                        dialog.Show();
                                        // Styled the same way as in ShowDialogWarning, again only
                                        // after Show has created the button.
                                        using (var btPositive = dialog.GetButton((int)DialogButtonType.Positive))
                                        {
                                            btPositive.SetBackgroundResource(Resource.Drawable.takephoto_custom);    
                                            btPositive.SetTextColor(Color.White);
                                            btPositive.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);
                                            btPositive.SetTypeface(null, TypefaceStyle.Normal);
                                        }
                                    }
                                }
                            });
                    });
            }
            catch
            {
                // The caller stores the null, and ListOnChildClick then tries to create the
                // handler again on the next login tap.
                return null;
            }
        }

        /// <summary>
        /// Listens the on child click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void ListOnChildClick(object sender, ExpandableListView.ChildClickEventArgs e)
        {
            // Reads the item through the parent's adapter rather than the adapter field, casting
            // it to MenuExpandableListAdapter; the item's ID then picks the action. Fixed IDs map
            // to the entries built in InitMenu, and every other ID falls to the category branch.
            if (e.Parent != null && e.Parent.ExpandableListAdapter != null)
            {
                using (var item = (e.Parent.ExpandableListAdapter as MenuExpandableListAdapter).GetMenuItem(e.GroupPosition, e.ChildPosition))
                {
                    if (item != null)
                    {
                        try
                        {
                            // A fresh Intent is built per tap. Cases that open activities give it
                            // a target class; IDs 1 and 21, and 12 without a user, only show
                            // dialogs and leave it unused.
                            using (var intent = new Intent())
                            {
                                switch (item.ID)
                                {
                                    // Login: the handler is created once, then removed and
                                    // re-added so repeated taps never subscribe it twice to the
                                    // static event. Its transition slides in from the left, unlike
                                    // the other entries.
                                    case 0:
                                        intent.SetClass(Activity, typeof(WeldeLia.Androids.LoginActivity));
                                        if (loginSucceedHandler == null)
                                            loginSucceedHandler = CreateLoginSucceedHandler();
                                        WeldeLia.Androids.LoginActivity.UpdateLoginSucceed -= loginSucceedHandler;
                                        WeldeLia.Androids.LoginActivity.UpdateLoginSucceed += loginSucceedHandler;
                                        // Every navigation case uses this same flag pair to bring
                                        // an already running target activity forward instead of
                                        // stacking a new copy.
                                        intent.AddFlags(ActivityFlags.ClearTop);
                                        intent.AddFlags(ActivityFlags.ReorderToFront);
                                        StartActivity(intent);
                                        // OverridePendingTransition takes effect only when called
                                        // right after StartActivity, which is why each case calls
                                        // it immediately afterwards.
                                        Activity.OverridePendingTransition(Resource.Animation.slide_from_left, Resource.Animation.cner_from_right);
                                        break;//Đăng nhập
                                    // Profile entry: with UserInfo set it lists the account
                                    // fields, each falling back to "Đang cập nhật" when null or
                                    // empty, except CongHien, which is printed as is. The positive
                                    // button signs out through LogOut. Without a user the tap does
                                    // nothing.
                                    case 1:
                                        if (WeldeLia.Androids.Helpers.CommonHelper.UserInfo != null)
                                        {
                                            string title = WeldeLia.Androids.Helpers.CommonHelper.UserInfo.UserName.ToUpper();
                                            string message = string.Format("Đẳng cấp : {0}\nSố bài post : {1}\nDanh hiệu : {2}\nNhóm dịch : {3}\nNgày sinh : {4}", 
                                                                      WeldeLia.Androids.Helpers.CommonHelper.UserInfo.DangCap != null ? WeldeLia.Androids.Helpers.CommonHelper.UserInfo.DangCap.DangCapName : "Đang cập nhật",
                                                                      WeldeLia.Androids.Helpers.CommonHelper.UserInfo.CongHien,
                                                                      !string.IsNullOrEmpty(WeldeLia.Androids.Helpers.CommonHelper.UserInfo.DanhHieu) ? WeldeLia.Androids.Helpers.CommonHelper.UserInfo.DanhHieu : "Đang cập nhật",
                                                                      !string.IsNullOrEmpty(WeldeLia.Androids.Helpers.CommonHelper.UserInfo.NhomDich) ? WeldeLia.Androids.Helpers.CommonHelper.UserInfo.NhomDich : "Đang cập nhật",
                                                                      !string.IsNullOrEmpty(WeldeLia.Androids.Helpers.CommonHelper.UserInfo.BirthDay) ? WeldeLia.Androids.Helpers.CommonHelper.UserInfo.BirthDay : "Đang cập nhật");
                                            // The builder is kept in a variable so either button's
                                            // handler can dispose it after the dialog has been
                                            // created from it.
                                            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
                                            builder.SetTitle(title).SetMessage(message)
                                                .SetPositiveButton("Đăng xuất", 
                                                                   (innerSender, innerArgs) =>
                                                {
                                                    // LogOut already swallows its own exceptions; the
                                                    // finally block disposes the builder whether or not
                                                    // it throws.
                                                    try
                                                    {
                                                        LogOut();
                                                    }
                                                    catch { return; }
                                                    finally
                                                    {
                                                        builder.Dispose();
                                                        builder = null;
                                                    }
                                                })
                                            .SetNegativeButton("Đóng", (innerSender, innerArgs) =>
                                                {
                                                    builder.Dispose();
                                                    builder = null;
                                                });
                                            // Both buttons are styled after Show, once the dialog
                                            // has created them, with the same look as the other
                                            // dialogs in this class.
                                            using (var dialog = builder.Create())
                                            {
                                                dialog.Show();
                                                using (var btNegative = dialog.GetButton((int)DialogButtonType.Negative))
                                                {
                                                    btNegative.SetBackgroundResource(Resource.Drawable.takephoto_custom);    
                                                    btNegative.SetTextColor(Color.White);
                                                    btNegative.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);
                                                    btNegative.SetTypeface(null, TypefaceStyle.Normal);
                                                }
                                                using (var btPositive = dialog.GetButton((int)DialogButtonType.Positive))
                                                {
                                                    btPositive.SetBackgroundResource(Resource.Drawable.takephoto_custom);    
                                                    btPositive.SetTextColor(Color.White);
                                                    btPositive.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);
                                                    btPositive.SetTypeface(null, TypefaceStyle.Normal);
                                                }
                                            }
                                        }
                                        break;
                                    case 2:
                                        intent.SetClass(Activity, typeof(WeldeLia.Androids.GuidelineModifyDnsActivity));
                                        intent.AddFlags(ActivityFlags.ClearTop);
                                        intent.AddFlags(ActivityFlags.ReorderToFront);
                                        StartActivity(intent);
                                        Activity.OverridePendingTransition(Resource.Animation.cner_from_right, Resource.Animation.slide_from_right);
                                        break;//hướng dẫn đổi dns
                                    case 10:
                                        intent.SetClass(Activity, typeof(WeldeLia.Androids.HomeActivity));
                                        intent.AddFlags(ActivityFlags.ClearTop);
                                        intent.AddFlags(ActivityFlags.ReorderToFront);
                                        StartActivity(intent);
                                        Activity.OverridePendingTransition(Resource.Animation.cner_from_right, Resource.Animation.slide_from_right);
                                        break;//Trang chủ
                                    case 11:
                                        intent.SetClass(Activity, typeof(WeldeLia.Androids.OfflineStoryActivity));
                                        intent.AddFlags(ActivityFlags.ClearTop);
                                        intent.AddFlags(ActivityFlags.ReorderToFront);
                                        StartActivity(intent);
                                        Activity.OverridePendingTransition(Resource.Animation.cner_from_right, Resource.Animation.slide_from_right);
                                        break;//Tải về
				                   // Notifications need a signed-in user. Without UserInfo, a
				                   // warning dialog is shown instead of navigating.
				                   case 12:
				                   		if (WeldeLia.Androids.Helpers.CommonHelper.UserInfo != null) 
				                   		{
					                   		intent.SetClass (Activity, typeof(WeldeLia.Androids.NotifyActivity));
					                   		intent.AddFlags (ActivityFlags.ClearTop);
					                   		intent.AddFlags (ActivityFlags.ReorderToFront);
					                   		StartActivity (intent);
					                   		Activity.OverridePendingTransition (Resource.Animation.cner_from_right, Resource.Animation.slide_from_right);
				                   		} else {
				                   			ShowDialogWarning (Activity,
				                   			                  "Chú ý",
				                   			                  "Cần đăng nhập để có thể sử dụng chức năng thông báo" );
				                   		}
					                   	break; //Thông báo
                                    // Same target as the home entry (ID 10); the only difference
                                    // is the boolean extra isComplete set to true.
                                    case 13:
                                        intent.SetClass(Activity, typeof(WeldeLia.Androids.HomeActivity));
                                        intent.AddFlags(ActivityFlags.ClearTop);
                                        intent.AddFlags(ActivityFlags.ReorderToFront);
                                        intent.PutExtra("isComplete", true);
                                        StartActivity(intent);
                                        Activity.OverridePendingTransition(Resource.Animation.cner_from_right, Resource.Animation.slide_from_right);
                                        break;//Truyện đã hoàn thành
                                    case 20:
                                        intent.SetClass(Activity, typeof(WeldeLia.Androids.SettingActivity));
                                        intent.AddFlags(ActivityFlags.ClearTop);
                                        intent.AddFlags(ActivityFlags.ReorderToFront);
                                        StartActivity(intent);
                                        Activity.OverridePendingTransition(Resource.Animation.cner_from_right, Resource.Animation.slide_from_right);
                                        break;//Cài đặt
                                    // Shows the app name and the version from GetCurrentVersionApp
                                    // in a one-button dialog; no activity is started.
                                    case 21:
                                        // Kiểm tra phiên bản
                                        string versionTitle = "Ham truyện";
                                        string versionMessage = string.Format("Ứng dụng Ham truyện phiên bản {0}. Bản quyền thuộc về weldelia.vn, Fenvotra © 2015.", GetCurrentVersionApp());
                                        ShowDialogWarning(Activity, versionTitle, versionMessage);
                                        break;//Kiểm tra phiên bản
                                    case 22:
                                        intent.SetClass(Activity, typeof(WeldeLia.Androids.SupportActivity));
                                        intent.AddFlags(ActivityFlags.ClearTop);
                                        intent.AddFlags(ActivityFlags.ReorderToFront);
                                        StartActivity(intent);
                                        Activity.OverridePendingTransition(Resource.Animation.cner_from_right, Resource.Animation.slide_from_right);
                                        break;//Support
                                    // Category entries (IDs from 40) carry a MongoId and open
                                    // HomeActivity with the extras mongoIdCate and titleCate taken
                                    // from the item. An item without a MongoId does nothing.
                                    default:
                                        if (!string.IsNullOrEmpty(item.MongoId))
                                        {
                                            intent.SetClass(Activity, typeof(WeldeLia.Androids.HomeActivity));
                                            intent.AddFlags(ActivityFlags.ClearTop);
                                            intent.AddFlags(ActivityFlags.ReorderToFront);
                                            intent.PutExtra("mongoIdCate", item.MongoId);
                                            intent.PutExtra("titleCate", item.Name);
                                            StartActivity(intent);
                                            Activity.OverridePendingTransition(Resource.Animation.cner_from_right, Resource.Animation.slide_from_right);
                                        }
                                        break;
                                }
                            }
                        }
                        catch { return; }
                    }
                }
            }
        }
        /// <summary>
        /// MenuExpandableListAdapter
        /// </summary>
        private class MenuExpandableListAdapter : BaseExpandableListAdapter
        {
            #region public
            /// <summary>
            /// Initializes a new instance of the
            ///  <see cref="MenuExpandableListAdapter"/> class.
            /// </summary>
            /// <param name="newContext">New context.</param>
            /// <param name="newList">New list.</param>
            public MenuExpandableListAdapter(Context newContext, List<WeldeLia.Androids.Model.MenuModel> newList)
            {
                // Groups the items by Type in list order: each new Type opens a group, and later
                // items with that Type are appended to it. Any exception leaves the adapter partly
                // set up instead of failing construction. GroupCount then reports 1 when keys is
                // null, and GetChildrenCount reports 1 when IndexedListItems is null or empty.
                try
                {
                    ctx = newContext;
                    DataList = newList;
                    IndexedListItems = new Dictionary<string, List<WeldeLia.Androids.Model.MenuModel>>();
                    foreach (var item in newList)
                    {
                        // ContainsKey throws on a null key, so every item needs a non-null Type;
                        // the fixed items use string.Empty for their ungrouped entries.
                        if (IndexedListItems.ContainsKey(item.Type))
                        {
                            IndexedListItems[item.Type].Add(item);
                        }
                        else
                        {
                            IndexedListItems.Add(item.Type, new List<WeldeLia.Androids.Model.MenuModel>()
                                 {
                                     item
                                 });
                        }
                    }
                    // keys is a snapshot taken once, and group positions index into it. A Type
                    // added to IndexedListItems later would not appear until a new adapter is
                    // built. Replacing items inside existing lists, as login and logout do, is
                    // picked up by NotifyDataSetChanged.
                    keys = IndexedListItems.Keys.ToArray();
                }
                catch (System.Exception) { }
            }

            /// <summary>
            /// Constructor the Xamarin runtime uses to wrap an existing Java peer. It sets none of
            /// the fields, so the fallbacks in GroupCount, GetChildrenCount and GetMenuItem apply
            /// to such an instance.
            /// </summary>
            public MenuExpandableListAdapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            /// <summary>
            /// Gets the menu item.
            /// </summary>
            /// <returns>The menu item.</returns>
            /// <param name="groupPos">Group position.</param>
            /// <param name="childPos">Child position.</param>
            public WeldeLia.Androids.Model.MenuModel GetMenuItem(int groupPos, int childPos)
            {
                // Maps a group and child position through keys to the stored item; positions
                // outside the grouped lists throw. With no data it returns a new home entry (ID
                // 10), matching the single group and child reported by the count fallbacks, so a
                // tap then opens HomeActivity.
                if (DataList != null && DataList.Count > 0 && IndexedListItems != null && keys != null && keys.Length > 0)
                {
                    return IndexedListItems[keys[groupPos]][childPos];
                }
                else
                    return new WeldeLia.Androids.Model.MenuModel
                    {
                        ID = 10,
                        Icon = "home.png",
                        Name = "Trang chủ",
                        IsLogging = false,
                        Type = "Ham truyện",
                    };
            }
            #endregion
            /// <summary>
            /// The list passed to the constructor, kept only to check that data exists before
            /// GetMenuItem indexes into the groups.
            /// </summary>
            protected List<WeldeLia.Androids.Model.MenuModel> DataList { get; set; }

            /// <summary>
            /// Header.
            /// </summary>
            private class MenuHeaderViewHolder : Java.Lang.Object
            {
                /// <summary>
                /// View holders are stored in each row's Tag, which takes a Java.Lang.Object, so
                /// recycled rows can skip FindViewById.
                /// </summary>
                public ImageView Image { get; set; }

                public TextView Header { get; set; }
            }

            /// <summary>
            /// MenuViewHolder.
            /// </summary>
            private class MenuViewHolder : Java.Lang.Object
            {
                public ImageView Icon { get; set; }
                public TextView Name { get; set; }
            }

            #region implemented abstract members of ExpandableListAdapter

            /// <summary>
            /// Draws a group header, reusing the holder saved in convertView's Tag. Group 0 shows
            /// the banner11 image with 66 px top padding and no text; other groups show their Type
            /// key with a 66 px minimum height. Each group is also expanded as it is drawn, so
            /// drawn groups stay open. If anything throws, the unmodified convertView is returned.
            /// </summary>
            public override Android.Views.View GetGroupView(int groupPosition, bool isExpanded, Android.Views.View convertView, Android.Views.ViewGroup parent)
            {
                try
                {

                    MenuHeaderViewHolder headerViewHolder = null;
                    var view = convertView;
                    if (view != null)
                    {
                        headerViewHolder = view.Tag as MenuHeaderViewHolder;
                    }
                    if (view == null)
                    {
                        headerViewHolder = new MenuHeaderViewHolder();
                        view = LayoutInflater.From(ctx).Inflate(Resource.Layout.MenuHeaderLayout, null);
                        // Constructing group object
                        headerViewHolder.Header = view.FindViewById<TextView>(Resource.Id.ListHeader);
                        headerViewHolder.Image = view.FindViewById<ImageView>(Resource.Id.imageGroup);
                        view.Tag = headerViewHolder;
                    }
                    if (groupPosition == 0)
                    {
                        headerViewHolder.Image.SetImageResource(Resource.Drawable.banner11);
                        headerViewHolder.Image.SetPadding(0, 66, 0, 0);
                        headerViewHolder.Header.SetMinHeight(0);
                        headerViewHolder.Header.Text = string.Empty;
                    }
                    else
                    {
                        headerViewHolder.Image.SetImageDrawable(null);
                        headerViewHolder.Header.Text = keys[groupPosition];
                        headerViewHolder.Image.SetPadding(0, 0, 0, 0);
                        headerViewHolder.Header.SetMinHeight(66);
                    }

                    (parent as ExpandableListView).ExpandGroup(groupPosition);

                    return view;
                }
                catch (System.Exception)
                {
                    return convertView;
                }
            }

            /// <summary>
            /// Binds one menu row, reusing convertView when its Tag holds a MenuViewHolder and
            /// inflating MenuItemLayout otherwise.
            /// </summary>
            public override Android.Views.View GetChildView(int groupPosition, int childPosition, bool isLastChild, Android.Views.View convertView, Android.Views.ViewGroup parent)
            {
                try
                {
                    MenuViewHolder holder = null;
                    var view = convertView;
                    if (view != null)
                    {
                        holder = view.Tag as MenuViewHolder;
                    }
                    if (holder == null)
                    {
                        holder = new MenuViewHolder();

                        view = LayoutInflater.From(ctx).Inflate(Resource.Layout.MenuItemLayout, null);
                        // Constructing child object
						holder.Icon = view.FindViewById<ImageView>(Resource.Id.ImgIcon);
						holder.Name = view.FindViewById<TextView>(Resource.Id.childName);
					  view.Tag = holder;
                    }

                    // Each bound row gets its text, typeface, colour and image reset here.
                    // Otherwise a row last used for the profile entry would keep its bold orange
                    // text and avatar.
                    using (var menuItem = GetMenuItem(groupPosition, childPosition))
                    {
                        if (menuItem != null)
                        {
                            holder.Name.Text = GetMenuItem(groupPosition, childPosition).Name;
                            holder.Name.Typeface = Typeface.Default;
                            holder.Name.SetTextColor(Color.White);
                            holder.Icon.SetImageDrawable(null);
                            // An IconResourceId of 0 marks the profile entry from InitMenu, whose
                            // Icon is a URL. UrlImageViewHelper loads it with the avatar drawable
                            // as placeholder; the icon grows to 55 dp and the name is upper-cased
                            // in bold dark orange on a black row.
                            if (menuItem.IconResourceId == 0)
                            {
                                // Stream from web
                                Koush.UrlImageViewHelper.SetUrlDrawable (holder.Icon, menuItem.Icon, Resource.Drawable.avatar);
                                // ConvertDpToPixel(55) gives 110 px at density 2.0, and both
                                // height and width receive it through the icon's layout
                                // parameters.
                                var imgParam = holder.Icon.LayoutParameters;
                                int size = ConvertDpToPixel(55);
                                holder.Icon.LayoutParameters.Height = size;
                                imgParam.Width = size;
                                holder.Name.Text = menuItem.Name.ToUpper();
                                holder.Name.Typeface = Typeface.DefaultBold;
                                holder.Name.SetTextColor(Color.DarkOrange);
                                view.SetBackgroundColor(Color.Black);
                            }
                            else
                            {
                                // Image from resource id
                                holder.Icon.SetBackgroundResource(menuItem.IconResourceId);
                                // Resource icons are set as the view's background at 32 dp square,
                                // for example 48 px at density 1.5, on a transparent row.
                                var imgParam = holder.Icon.LayoutParameters;
                                int size = ConvertDpToPixel(32);
                                holder.Icon.LayoutParameters.Height = size;
                                imgParam.Width = size;
                                view.SetBackgroundColor(Color.Transparent);
                            }
                        }
                    }

                    return view;
                }
                catch (System.Exception)
                {
                    // On failure the original convertView comes back, which is null for a row that
                    // was never created.
                    return convertView;
                }
            }
            /// <summary>
            /// Divides by the screen density and truncates: 100 px at density 1.5 gives 66 dp.
            /// </summary>
            private int ConvertPixelToDp(float pixelValue)
            {
                return (int)(pixelValue / ctx.Resources.DisplayMetrics.Density);
            }

            /// <summary>
            /// Multiplies by the screen density and truncates toward zero: 55 dp at density 1.5 is
            /// 82.5, returned as 82 px.
            /// </summary>
            private int ConvertDpToPixel(int dp)
            {
                return (int)(dp * ctx.Resources.DisplayMetrics.Density);
            }

            /// <summary>
            /// Size of the list stored under this group's key. With no grouped data it reports one
            /// child, matching GetMenuItem's home fallback.
            /// </summary>
            public override int GetChildrenCount(int groupPosition)
            {
                if (IndexedListItems == null || IndexedListItems.Count == 0)
                { return 1; }
                return IndexedListItems[keys[groupPosition]].Count;
            }

            /// <summary>
            /// Number of distinct Type values found by the constructor, or 1 when keys was never
            /// built.
            /// </summary>
            public override int GroupCount
            {
                get
                {
                    if (keys != null)
                    { return keys.Length; }
                    return 1;
                }
            }

            #endregion

            #region implemented abstract members of ExpandableListAdapter
            /// <summary>
            /// GetChild and GetGroup both return null; rows are read through GetMenuItem and
            /// headers through keys instead.
            /// </summary>
            public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
            {
                return null;
            }

            /// <summary>
            /// Child IDs are positions within their group, and group IDs are group positions.
            /// </summary>
            public override long GetChildId(int groupPosition, int childPosition)
            {
                return childPosition;
            }

            public override Java.Lang.Object GetGroup(int groupPosition)
            {
                return null;
            }

            public override long GetGroupId(int groupPosition)
            {
                return groupPosition;
            }

            /// <summary>
            /// Every row can be clicked, which ListOnChildClick needs in order to receive taps.
            /// </summary>
            public override bool IsChildSelectable(int groupPosition, int childPosition)
            {
                return true;
            }

            public override bool HasStableIds
            {
                get
                {
                    return true;
                }
            }
            #endregion

            /// <summary>
            /// Public so the fragment can replace IndexedListItems[string.Empty][0] on login and
            /// logout. Callers must then call NotifyDataSetChanged for the row to redraw.
            /// </summary>
            public Dictionary<string, List<WeldeLia.Androids.Model.MenuModel>> IndexedListItems;

            /// <summary>
            /// Context used to inflate rows and read the display density; InitMenu passes the
            /// hosting Activity.
            /// </summary>
            private readonly Context ctx;

            /// <summary>
            /// Group order for the whole adapter: group position n shows keys[n] as its header and
            /// the list IndexedListItems[keys[n]] as its rows.
            /// </summary>
            private string[] keys;
        }
    }
}
