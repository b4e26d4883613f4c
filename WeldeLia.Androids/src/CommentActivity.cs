/*
 * Shows the comments of one chapter in a list and lets a signed-in user start a new comment.
 * OnCreate reads the chapter and story from the launching intent and finds the list. OnResume
 * calls InitData on every resume, so the list is downloaded again after returning from
 * PostCommentActivity, and a new CommentAdapter is set on the UI thread. OnDestroy disposes the
 * list and clears the field, and the pending download's callback checks that field before touching
 * it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using SlidingMenu;
using System.Collections.Generic;
using WeldeLia.Androids.Model;
using WeldeLia.Androids.Helpers;

namespace WeldeLia.Androids
{
	[Activity(Theme="@style/WeldeLia.Theme",ConfigurationChanges=ConfigChanges.Orientation|ConfigChanges.ScreenSize, MainLauncher = false)]
	public class CommentActivity : BaseActivity
	{
		private ListView listview;
		private string chapterId;
		private string chapterName;
		private string storyName;
		public CommentActivity():base(Resource.Layout.SlidingMenu)
		{
		}
		/// <summary>
		/// Every step sits in one try block that swallows errors. If any step fails, listview stays
		/// null and later loads show nothing.
		/// </summary>
		protected override void OnCreate (Bundle bundle)
		{
			try{
				base.OnCreate (bundle);
				chapterId 		= Intent.GetStringExtra("chapterId");
				chapterName 	= Intent.GetStringExtra("chapterName");
				storyName 		= Intent.GetStringExtra("storyName");
				// The first argument sets and the second masks the same three flags, so only the
				// custom view, title and up arrow are switched on.
				ActionBar.SetDisplayOptions (ActionBarDisplayOptions.ShowCustom| ActionBarDisplayOptions.ShowTitle| ActionBarDisplayOptions.HomeAsUp, ActionBarDisplayOptions.ShowCustom| ActionBarDisplayOptions.ShowTitle| ActionBarDisplayOptions.HomeAsUp);
				ActionBar.SetCustomView( Resource.Layout.BackHeaderWhiteFontTextViewHeader);
				// The header view is looked up on the activity right after SetCustomView, before
				// the content view is set.
				FindViewById<TextView>(Resource.Id.tvwHeaderBack).Text = "BÌNH LUẬN";
				SetContentView (Resource.Layout.CommentDetailActivity);
				listview 		= FindViewById<ListView> (Resource.Id.lvwComment);
			}
			catch{
			}
		}
		/// <summary>
		/// The shared menu resource is reused here with its refresh and bookmark items hidden.
		/// Returning true keeps the menu shown.
		/// </summary>
		public override bool OnPrepareOptionsMenu (IMenu menu) 
		{
			menu.FindItem (Resource.Id.miRefresh).SetVisible (false);
			menu.FindItem (Resource.Id.miBoockmark).SetVisible (false);
			return true;
		}
		public override bool OnCreateOptionsMenu (IMenu menu)
		{
			this.MenuInflater.Inflate (Resource.Menu.poststory_menu, menu);
			return true;
		}
		public override  bool OnOptionsItemSelected (IMenuItem item)
		{
			switch (item.ItemId)
			{
			case Android.Resource.Id.Home:
				Finish ();
				return true;
			case Resource.Id.miRefresh:
				break;
			// Starts a top-level comment: sIDParent "0" marks no parent, and the post name joins
			// story and chapter with a space. Without a signed-in user, only a warning dialog
			// appears.
			case Resource.Id.miBoockart:
				if (CommonHelper.UserInfo != null) {
					using (var intent = new Intent (this,typeof(PostCommentActivity)))
					{
						intent.PutExtra ("sIDPost", chapterId);
						intent.PutExtra ("sPostName", storyName + " " + chapterName);
						intent.PutExtra ("sIDParent", "0");
						StartActivity (intent);
					}
				}
				else
					ShowDialogWarning (this, "Chú ý","Cần đăng nhập để có thể sử dụng chức năng viết bình luận.");
				break;

			}

			// Cases that break, including the comment item, still reach the base handler.
			return base.OnOptionsItemSelected (item);
		}
		protected override void OnResume ()
		{
			base.OnResume ();
			InitData ();
		}
		protected override void OnDestroy ()
		{
			try{
				base.OnDestroy ();
				ReleaseAll ();
			}
			catch{
			}
		}
		/// <summary>
		/// Sets listview to null after disposing it, so InitData's UI callback skips a screen that
		/// is gone.
		/// </summary>
		void ReleaseAll()
		{
			try
			{
				if(listview !=null){
					listview.Dispose();
					listview = null;
				}
			}
			catch{
			}
			finally
			{
				GC.GetTotalMemory(false);
				GC.Collect();
				GC.GetTotalMemory(true);
			}
		}
		/// <summary>
		/// The negative button's empty handler just lets the dialog close. The button is styled
		/// only after Show, because the dialog has no buttons before it is shown. Errors are
		/// swallowed.
		/// </summary>
		void ShowDialogWarning(Context ctx,string title, string content)
		{
			try
			{
				using (var builder = new AlertDialog.Builder(ctx).SetTitle (title).SetMessage (content).SetNegativeButton ("Đóng", (innerSender,innere) => {})) 	
				{
					using (var dialog = builder.Create()) 
					{
						dialog.Show ();
						using (var btnNegativeButton = dialog.GetButton((int)DialogButtonType.Negative)) 
						{
							btnNegativeButton.SetBackgroundResource (Resource.Drawable.normal_button);
							btnNegativeButton.SetTextColor (Android.Graphics.Color.White);
							btnNegativeButton.SetTextSize(ComplexUnitType.Dip,16.0f);
							btnNegativeButton.SetTypeface(null,TypefaceStyle.Normal);
						}
					}
				}
	
			}
			catch{
			}
		}

		private async void InitData()
		{
			// Fetches page 1, with up to 50 comments for this chapter; the service sends them
			// newest first.
			List<CommentModel> comments = null;
			try
			{
				comments  = await new DownloadXmlHelper().BeginDownloadingItemsForComment(ConstHelper.UrlApiWeldeLiaGetListComment, chapterId, "50", "1");
			}
			catch
			{
			}
			// The adapter is replaced on the UI thread; a null list, also from a failed download,
			// shows its empty row. A screen closed meanwhile has no list any more.
			RunOnUiThread(() =>
			{
				if (listview != null)
					listview.Adapter = new CommentAdapter(this,comments,storyName,chapterId,chapterName);
			});
		}
	}
}
