/*
 * Renders the story list on the home screen. Each row shows a story's name and image and a button
 * for its latest chapter. When the user has a bookmark on that story, the row also shows a
 * bookmark button. Both buttons open ChapterDetailActivity with the story and chapter in the
 * intent. With no stories, a single message row is shown whose text depends on connectivity and on
 * CommonHelper's version info, and which can offer an update link.
 */
using System;
using Android.App;
using Android.Widget;
using WeldeLia.Androids.Model;
using Android.Views;
using Koush;
using System.Collections.Generic;
using Android.Content;
using System.Linq;
using WeldeLia.Androids.Helpers;
using Android.Graphics;
using Android.Content.PM;

namespace WeldeLia.Androids
{
	public class HomeAdapter : BaseAdapter<StoryModel>
	{
		private Activity context;
		/// <summary>
		/// Public, so callers can read or replace the list. Count and GetView read it on every
		/// call.
		/// </summary>
		public List<StoryModel> StoryItems;
		int widthScreen ;
		int heightScreen ;
		public HomeAdapter (Activity _context,List<StoryModel> _storyItems)
		{
			context 	= _context;
			StoryItems 	= _storyItems;
			// Screen size in pixels, read once here and used only to size the message row.
			using (Display display = context.WindowManager.DefaultDisplay)
			{
				Point size 	= new Point();
				display.GetSize (size);
				widthScreen = size.X;
				heightScreen = size.Y;
			}

		}
		public override int Count
		{
			// One row when there are no stories, for the message row.
			get { return (StoryItems != null && StoryItems.Count >0)?StoryItems.Count:1; }
		}

		public override long GetItemId (int position)
		{
			return position;

		}
		public override StoryModel this[int index] 
		{
			get 
			{  
				// Returns a new empty StoryModel rather than null when the list is empty.
				return (StoryItems != null && StoryItems.Count > 0) ? StoryItems[index] : new StoryModel(); 
			}
		}
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			HomeViewHolder holder  	= null;
			View view 				= convertView;
			try{
				if(StoryItems != null && StoryItems.Count >0)
				{
					// holder starts null, so this block runs on every call. Each row gets a newly
					// inflated layout, and convertView is not reused.
					if (holder == null)
					{
						holder = new HomeViewHolder ();
						view = context.LayoutInflater.Inflate(Resource.Layout.RowStoryLargeItem, parent, false);
						holder.StoryName 	= view.FindViewById<TextView> (Resource.Id.txtStoryName);
						holder.ImgView 		= view.FindViewById<ImageView> (Resource.Id.imgViewStory);
						holder.BtnBookmark 	= view.FindViewById<ImageButton>(Resource.Id.btnBookmark);
						holder.BtnLastChap 	= view.FindViewById<Button> (Resource.Id.btnNewChapStory);
					}

					holder.StoryName.Text 			= this[position].StoryName;
					holder.StoryName.BringToFront ();
					holder.BtnLastChap.Text 		= this [position].StoryTitleLastChap;
					// Opens the latest chapter with isNeedCheckNotRead true, unlike the bookmark
					// button, which passes false.
					holder.BtnLastChap.Click 		+= (sender, e) => 
					{
						try{
							using(var intent = new Intent(context,typeof(ChapterDetailActivity)))
							{
								intent.PutExtra("chapterId",this [position].LastChapterId);
								intent.PutExtra("chapterName",this [position].StoryTitleLastChap);
								intent.PutExtra("storyName",this[position].StoryName);
								intent.PutExtra("storyId",this[position].MongoId);
								intent.PutExtra("nameKLastChap",this[position].NameKLastChap);
								intent.PutExtra("isNeedCheckNotRead",true);
								context.StartActivity(intent);
							}
						}
						catch{
						}
					};
					// The image URL is StoryLinkImageSmall and StoryImage joined by "/", with
					// NoImages as the fallback drawable.
					UrlImageViewHelper.SetUrlDrawable(holder.ImgView, StoryItems [position].StoryLinkImageSmall + "/" + StoryItems [position].StoryImage,Resource.Drawable.NoImages);
					// Hidden by default; shown below only when a bookmark for this story exists.
					holder.BtnBookmark.Visibility = ViewStates.Invisible;
					if (CommonHelper.BookmarkStories != null && CommonHelper.BookmarkStories.Count > 0) 
					{
						// Only the first bookmark whose StoryId matches is used. The bookmark is
						// disposed when this block ends, but the click handler still keeps a
						// reference to it.
						using (var bookmark = CommonHelper.BookmarkStories.Where (x => x.StoryId == this [position].MongoId).ToList ().FirstOrDefault ())
						{
							if (bookmark != null) 
							{
								holder.BtnBookmark.Visibility 	= ViewStates.Visible;
								holder.BtnBookmark.Click += (sender, e) => 
								{
									try
									{
										using(var intent = new Intent(context,typeof(ChapterDetailActivity)))
										{
											intent.PutExtra("chapterId",bookmark.ChapterId);
											intent.PutExtra("chapterName",bookmark.ChapterName);
											intent.PutExtra("storyName",bookmark.StoryName);
											intent.PutExtra("storyId",bookmark.StoryId);
											intent.PutExtra("nameKLastChap",this[position].NameKLastChap);
											intent.PutExtra("rowToScroll",bookmark.BookmarkRow);
											intent.PutExtra("isNeedCheckNotRead",false);
											context.StartActivity(intent);
										}
									}
									catch{
									}
								};
							}
						}
					}
					// Unread stories give the latest-chapter button the selector's colours; other
					// stories keep the layout's text colour.
					if(StoryItems [position].IsNotRead){
					holder.BtnLastChap.SetTextColor (context.Resources.GetColorStateList ( Resource.Drawable.buttonselector));
							}
				}
				else{
					view = context.LayoutInflater.Inflate(Resource.Layout.RowNoItemNotification, parent, false);
					var layout = view.FindViewById<LinearLayout> (Resource.Id.relativeLayout1); 
					// On a screen 1920 px high, the row is 1371 px high and as wide as the screen.
					layout.LayoutParameters.Height 	= (int)(heightScreen / 1.4f);
					layout.LayoutParameters.Width	= widthScreen;
					Button messageButton 						= view.FindViewById<Button> (Resource.Id.btnGetUsername);
					// No connection gives the connection message. A missing version model, or the
					// latest version, gives the "no stories" text. Otherwise the row shows the
					// update message and the update button.
					if(CommonHelper.IsConnectedInternet)
					{
						if (CommonHelper.VersionModelWeldeLia != null) {
							if (CommonHelper.IsLatestVersion) 
							{
							messageButton.Text = "Hiện tại không có truyện nào"; 
							}
							else{
							messageButton.Text 	= string.Format("Ham truyện đã có Version {0}, cập nhật để tiếp tục đọc truyện.",CommonHelper.VersionModelWeldeLia.version);
							view.FindViewById<Button>(Resource.Id.btnBoocMem).Visibility = ViewStates.Visible;
							// Removing the method group before adding it keeps a single
							// subscription of the handler on this button.
							view.FindViewById<Button>(Resource.Id.btnBoocMem).Click -= OnUpdateButtonClick;
							view.FindViewById<Button>(Resource.Id.btnBoocMem).Click += OnUpdateButtonClick;
							}

						}
						else
						{
							messageButton.Text = "Hiện tại không có truyện nào";
						}
					}
					else
					{
						messageButton.Text = "Kiểm tra lại kết nối wifi/3G/4G";
					}
				}

				return view;
			}
			catch{
				return view;
			}

		}
		/// <summary>
		/// Holds one row's child views. Here it is never stored in the view's Tag.
		/// </summary>
		private class HomeViewHolder: Java.Lang.Object
		{
			public TextView StoryName;
			public Button BtnLastChap;
			public ImageButton BtnBookmark;
			public ImageView ImgView;
		}

		private void OnUpdateButtonClick (object sender, EventArgs e)
		{
			// This opens linkupdate with ACTION_VIEW. It only runs while VersionModelWeldeLia is
			// non-null, because the button is only wired under that check.
			using(var intent = new Intent(Intent.ActionView,Android.Net.Uri.Parse(CommonHelper.VersionModelWeldeLia.linkupdate))) 
			{
				context.StartActivity(intent);
			}
		}
	}
}
