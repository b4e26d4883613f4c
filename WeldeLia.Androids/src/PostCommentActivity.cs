using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using WeldeLia.Androids.Helpers;

namespace WeldeLia.Androids
{
	/// <summary>
	/// Writes a comment on the chapter sIDPost as the logged-in user; sIDParent "0" is a new
	/// comment, another id a reply to that comment. Closes once the service takes it.
	/// </summary>
	[Activity(Theme = "@style/WeldeLia.Theme", MainLauncher = false)]
	public class PostCommentActivity : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.PostCommentLayout);
			var imgEmo = FindViewById<ImageView> (Resource.Id.imgEmo_PostComment);
			// The emoticon button shows or hides the picture of the emoticon codes.
			FindViewById<Button> (Resource.Id.btnEmo_PostComment).Click += (sender, e) =>
				imgEmo.Visibility = (imgEmo.Visibility == ViewStates.Visible) ? ViewStates.Gone : ViewStates.Visible;
			FindViewById<Button> (Resource.Id.btnPost_PostComment).Click += async (sender, e) =>
			{
				var content = FindViewById<EditText> (Resource.Id.txtEdit_PostComment).Text;
				if (string.IsNullOrWhiteSpace (content)) {
					Toast.MakeText (this, "Bạn chưa nhập nội dung bình luận", ToastLength.Short).Show ();
					return;
				}
				string result = null;
				try {
					result = await new DownloadXmlHelper ().PostCommentToServer (ConstHelper.UrlApiWeldeLiaGetPostComment, CommonHelper.UserInfo.UserId,
						Intent.GetStringExtra ("sIDPost"), Intent.GetStringExtra ("sPostName"), CommonHelper.UserInfo.UserName, content, Intent.GetStringExtra ("sIDParent"));
				}
				catch {
				}
				// The service answers the new comment's id, or "0" when it refuses it.
				if (new XmlParser ().ParseSoapXmlForPostComment (result, false) != "0")
					Finish ();
				else
					Toast.MakeText (this, "Gửi bình luận không thành công", ToastLength.Short).Show ();
			};
		}
	}
}
