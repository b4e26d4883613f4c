/*
 * Renders a chapter's comments as list rows, or one prompt row when the list is null or empty.
 * GetView fills a view holder per row, indents replies, loads the avatar, turns emotion codes in
 * the text into image spans and wires a reply button that opens PostCommentActivity. Every
 * position is its own view type, so a view the list hands back is the one built for that same
 * position and is returned unchanged. The reply button and the first-comment button both require
 * CommonHelper.UserInfo; without it they show a warning dialog.
 */
using System;
using Android.App;
using Android.Widget;
using WeldeLia.Androids.Model;
using Android.Views;
using Android.Content;
using Koush;
using System.Collections.Generic;
using Android.Text;
using System.Linq;
using Android.Text.Style;
using WeldeLia.Androids.Helpers;
using Android.Graphics;
using Android.Util;

namespace WeldeLia.Androids
{
	public class CommentAdapter : BaseAdapter<CommentModel>
	{
		private Activity context;
		/// <summary>
		/// Indent for child comments, in dp. The constructor converts it to pixels, e.g. 44 dp at
		/// density 2.0 gives 88 px.
		/// </summary>
		private int dpValue = 44;
		private float density = 1f; 
		private int paddingLeft = 1;
		private List<CommentModel> comments;
		private string chapterId;
		private string chapterName;
		private string storyName;
		public CommentAdapter (Activity _context, List<CommentModel> _comments,string _storyName,string _chapterId,string _chapterName)
		{
			context = _context;
			comments = _comments;
			chapterId = _chapterId;
			chapterName = _chapterName;
			storyName = _storyName;
			density =context.Resources.DisplayMetrics.Density;
			paddingLeft = (int)(dpValue * density);
		}
		public override int Count
		{
			// Always at least one row, so a null or empty list still shows the prompt row built in
			// GetView.
			get { return (comments != null && comments.Count >0)?comments.Count:1; }
		}

		public override long GetItemId (int position)
		{
			return position;

		}
		/// <summary>
		/// Equal to Count, and GetItemViewType returns the position, so no two rows share a type
		/// and recycling never gives one row's view to another.
		/// </summary>
		public override int ViewTypeCount {
			get {
				return Count;
			}
		}
		public override int GetItemViewType (int position)
		{
			return position;//return the position item because we need all item differce
		}
		public override CommentModel this[int index] 
		{
			get 
			{  
				// Null when there are no comments. Only the prompt row exists then, and it never
				// reads an item.
				return (comments != null && comments.Count > 0) ? comments[index] : null; 
			}
		}
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			// By the view-type rule above, a recycled view already holds this position's content.
			if(convertView != null)
				return convertView;
			CommentViewHolder holder  	= null;
			View view 			= convertView;
			try{
				if(comments != null && comments.Count >0)
				{
					if (view != null)
						holder = view.Tag as CommentViewHolder;
					if (holder == null)
					{
						holder = new CommentViewHolder ();
						view = context.LayoutInflater.Inflate(Resource.Layout.CommentDetailRowItem, parent, false);
						holder.UserName = view.FindViewById<TextView> (Resource.Id.txtUserNameComment);
						holder.UserType = view.FindViewById<TextView> (Resource.Id.txtUserTypeComment);
						holder.UserLevel = view.FindViewById<TextView> (Resource.Id.txtUserLevelComment);
						holder.Content = view.FindViewById<TextView> (Resource.Id.txtContentComment);
						holder.DatePost = view.FindViewById<TextView> (Resource.Id.txtDatePostComment);
						holder.Avatar = view.FindViewById<ImageView> (Resource.Id.imgUserAvatar);
						holder.Answer = view.FindViewById<Button> (Resource.Id.btnAnswerComment);
						holder.LinearLayoutContent = view.FindViewById<LinearLayout> (Resource.Id.llContentComment);
						view.Tag = holder;
					}
					// Replies (IsChild) get the left padding; top-level comments get none.
					holder.LinearLayoutContent.SetPadding ((this[position].IsChild) ? paddingLeft : 0, 0, 0, 0);
					// The avatar URL is UrlAvatar and UserAvatar joined by "/", with NoImages as
					// the fallback drawable.
					UrlImageViewHelper.SetUrlDrawable (holder.Avatar, this[position].UrlAvatar + "/" + this[position].UserAvatar, Resource.Drawable.NoImages);
					holder.UserType.Text 	= this[position].UserType;
					holder.UserName.Text 	= this[position].UserNameComment;
					holder.UserLevel.Text 	= " - " + this[position].UserLevel;
					// Raw content, left as is when no emotion code is found below; otherwise the
					// spannable replaces it.
					holder.Content.Text 	= this[position].CommentContent;
					List<Emotion> foundEmotions = new List<Emotion> ();
					// Drops <br/> and decodes a few HTML entities before searching, so every found
					// position refers to this plain text.
					var plainContent = this[position].CommentContent.Replace ("<br/>", string.Empty).Replace ("&nbsp;", " ").Replace ("&amp;", "&").Replace ("&eacute;", "é").Replace ("&Eacute;", "É").Replace ("&quot;", "\"");
					var text = plainContent;
					foreach (var emotion in ConstHelper.AllEmotions) {
						// Each hit has its second character overwritten with '@' in a working
						// copy, so the next search moves past it. Positions stay valid because the
						// copy keeps its length.
						while (text.Contains (emotion.Name)) {
							int matchIndex = text.IndexOf (emotion.Name, StringComparison.OrdinalIgnoreCase);
							if (matchIndex >= 0) {
								foundEmotions.Add (new Emotion (matchIndex, emotion.Icon, emotion.Name));
								char[] chars = text.ToCharArray ();
								chars [matchIndex + 1] = '@';
								text = new string (chars);
							}
						}
					}
					text = plainContent;
					// Matches of different emotions are found in separate passes, so they are
					// sorted by position before the left-to-right replacement.
					foundEmotions = foundEmotions.OrderBy (x => x.Position).ToList ();
					if (foundEmotions.Count > 0) {
						// Each code is replaced by one space that will carry the image. Example
						// with a 4-character code at 3 and 10: the first becomes a space at 3, the
						// second's position drops by 4 to 6, then gains 1 to 7, which is where it
						// now starts.
						for (int j = 0; j < foundEmotions.Count; j++) {
							// Each of the j earlier matches left one space behind.
							foundEmotions [j].Position = foundEmotions [j].Position + (j);
							// A code that reaches the end of the text is cut up to the end
							// instead.
							if (foundEmotions [j].Position + foundEmotions [j].Name.Length < text.Length) {
								text = text.Remove (foundEmotions [j].Position, foundEmotions [j].Name.Length);
							} else {
								text = text.Remove (foundEmotions [j].Position, text.Length - foundEmotions [j].Position);
							}
							text = text.Insert (foundEmotions [j].Position, " ");
							for (int k = j + 1; k < foundEmotions.Count; k++) {
								foundEmotions [k].Position = foundEmotions [k].Position - foundEmotions [j].Name.Length;
								// Clamped at 0 so Remove and Insert never get a negative index.
								if (foundEmotions [k].Position < 0) {
									foundEmotions [k].Position = 0;
								}
							}
						}
					} 
					// Pads with one space per match so each span below has a character to cover.
					if (string.IsNullOrEmpty (text) || text.Length < foundEmotions.Count) {
						for (int m = 0; m < foundEmotions.Count; m++) {
							text += " ";
						}
					}
				
					using (var spannable = new SpannableStringBuilder (text)) {
						foreach (var item in foundEmotions) {
							using (var imgSpan = new ImageSpan (context, GetEmoFromResource (item.Icon))) {
								// Each span covers the single space left at its match position.
								// SetText runs after every span, and the last call shows them all.
								spannable.SetSpan(imgSpan, item.Position,item.Position+1, SpanTypes.ExclusiveExclusive);
								holder.Content.SetText(spannable, TextView.BufferType.Spannable);

							}
						}
					}
					holder.DatePost.Text = "- " + GetDateTimeComment (this[position].CommentDatePost);
					EventHandler buttonAnswerClick = (sender, e) => {
						if (CommonHelper.UserInfo != null) {
							string parentId;
							// A top-level comment (parent "0") becomes the parent of the reply. A
							// reply to a reply goes to that reply's parent, so threads stay one
							// level deep.
							if (this[position].IdCommentParent.Equals ("0", StringComparison.OrdinalIgnoreCase))
								parentId = this[position].MongoId;
							else
								parentId = this[position].IdCommentParent;
							using (var intent = new Intent (context,typeof(PostCommentActivity))) {
								intent.PutExtra ("sIDPost",chapterId);
								intent.PutExtra ("sPostName", storyName + " " + chapterName);
								intent.PutExtra ("sIDParent", parentId);
								context.StartActivity (intent);
							}
						} else
							ShowDialogWarning (context, "Chú ý", "Cần đăng nhập để có thể sử dụng chức năng viết bình luận.");
					};
					holder.Answer.Click -= buttonAnswerClick;
					holder.Answer.Click += buttonAnswerClick;
				}
				else{
					// convertView was null to get here, so this branch always inflates the prompt
					// layout.
					if(view == null)
					{
						view = context.LayoutInflater.Inflate(Resource.Layout.RowNoItemNotification, parent, false);
					}
					var layout = view.FindViewById<LinearLayout> (Resource.Id.relativeLayout1); 
					// Stretches the prompt to the list's own height so it fills the list area.
					layout.LayoutParameters.Height 	= parent.Height;
					Button btnFirstComment 						= view.FindViewById<Button> (Resource.Id.btnGetUsername);
					btnFirstComment.Text 						= "Chưa bóc tem, click để được bóc tem";
					// Starts a top-level comment with sIDParent "0", as the activity's menu item
					// does.
					btnFirstComment.Click 						+= (sender, e) => 
					{
						if (CommonHelper.UserInfo != null) {
							using (var intent = new Intent (context,typeof(PostCommentActivity))) {
								intent.PutExtra ("sIDPost", chapterId);
								intent.PutExtra ("sPostName", storyName + " " + chapterName);
								intent.PutExtra ("sIDParent", "0");
								context.StartActivity (intent);
							}
						}
						else
							ShowDialogWarning (context, "Chú ý","Cần đăng nhập để có thể sử dụng chức năng viết bình luận.");
					};
				}
				return view;
			}
			catch{
				return view;
			}

		}
		/// <summary>
		/// Same dialog as the activity's helper but without a try block, so an error while building
		/// or styling it reaches the click handler that called it.
		/// </summary>
		void ShowDialogWarning(Context ctx,string title, string content)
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

		/// <summary>
		/// Maps the emotion icon codes "1" to "35" to drawables. Any other code gets the same
		/// drawable as "1".
		/// </summary>
		int GetEmoFromResource(string icon)
		{
			switch(icon)
			{
			case "1": return Resource.Drawable.icon_0049;
			case "2": return Resource.Drawable.icon_001;
			case "3": return Resource.Drawable.icon_008;
			case "4": return Resource.Drawable.icon_0055;
			case "5": return Resource.Drawable.icon_0056;
			case "6": return Resource.Drawable.icon_0057;
			case "7": return Resource.Drawable.icon_0058;
			case "8": return Resource.Drawable.icon_0059;
			case "9": return Resource.Drawable.icon_0060;
			case "10": return Resource.Drawable.icon_002;
			case "11": return Resource.Drawable.icon_003;
			case "12": return Resource.Drawable.icon_004;
			case "13": return Resource.Drawable.icon_005;
			case "14": return Resource.Drawable.icon_006;
			case "15": return Resource.Drawable.icon_007;
			case "16": return Resource.Drawable.icon_0041;
			case "17": return Resource.Drawable.icon_0042;
			case "18": return Resource.Drawable.icon_0043;
			case "19": return Resource.Drawable.icon_0044;
			case "20": return Resource.Drawable.icon_0050;
			case "21": return Resource.Drawable.icon_0051;
			case "22": return Resource.Drawable.icon_0052;
			case "23": return Resource.Drawable.icon_0053;
			case "24": return Resource.Drawable.icon_0054;
			case "25": return Resource.Drawable.icon_0061;
			case "26": return Resource.Drawable.icon_0062;
			case "27": return Resource.Drawable.icon_0063;
			case "28": return Resource.Drawable.icon_0064;
			case "29": return Resource.Drawable.icon_0065;
			case "30": return Resource.Drawable.icon_0071;
			case "31": return Resource.Drawable.icon_0072;
			case "32": return Resource.Drawable.icon_0073;
			case "33": return Resource.Drawable.icon_0074;
			case "34": return Resource.Drawable.icon_0075;
			case "35": return Resource.Drawable.icon_0076;
			}
			return Resource.Drawable.icon_0049;
		}
		/// <summary>
		/// Gives relative time for today's posts and an absolute time otherwise, comparing fields
		/// one by one. Posted at 14:05:10 with the clock at 14:05:40 gives "30 giây trước". Posted
		/// at 14:50 with the clock at 15:10 gives "1 giờ trước", since only the hours are compared.
		/// Other days read "Lúc " followed by the HH:mm - dd/MM/yyyy form.
		/// </summary>
		private string GetDateTimeComment (DateTime date)
		{
			string text = date.ToString ("HH:mm - dd/MM/yyyy");
			if (date.Date == DateTime.Now.Date) 
			{
				if (date.Hour == DateTime.Now.Hour) 
				{
					if (DateTime.Now.Minute == date.Minute) 
					{
						text = (DateTime.Now.Second - date.Second) + " giây trước";
					} 
					else 
					{
						text = (DateTime.Now.Minute - date.Minute) + " phút trước";
					}
				} 
				else 
				{
					text = (DateTime.Now.Hour - date.Hour) + " giờ trước";
				}
			} 
			else 
			{
				text = "Lúc " + text;
			}
			return text;

		}
		/// <summary>
		/// Cached child views of one row, stored in the row's Tag. It derives from Java.Lang.Object
		/// because Tag holds a Java object.
		/// </summary>
		private class CommentViewHolder: Java.Lang.Object
		{
			public TextView UserType { get; set;}
			public TextView UserName{ get; set;}
			public TextView UserLevel{ get; set;}
			public TextView Content{ get; set;}
			public LinearLayout LinearLayoutContent{ get; set;}
			public TextView DatePost{ get; set;}
			public Button Answer{ get; set;}
			public ImageView Avatar{ get; set;}
		}
	}
}
