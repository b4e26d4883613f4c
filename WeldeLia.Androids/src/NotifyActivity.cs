using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using WeldeLia.Androids.Helpers;
using WeldeLia.Androids.Model;

namespace WeldeLia.Androids
{
	/// <summary>
	/// The logged-in user's notifications, newest first as the service sends them; unread ones
	/// have a tinted row.
	/// </summary>
	[Activity(Theme = "@style/WeldeLia.Theme", MainLauncher = false)]
	public class NotifyActivity : Activity
	{
		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			// The mask also covers ShowTitle, which the options leave unset, so the title is
			// hidden while the custom header and the up arrow show.
			ActionBar.SetDisplayOptions(ActionBarDisplayOptions.ShowCustom | ActionBarDisplayOptions.HomeAsUp, ActionBarDisplayOptions.ShowCustom | ActionBarDisplayOptions.ShowTitle | ActionBarDisplayOptions.HomeAsUp);
			ActionBar.SetCustomView(Resource.Layout.BackHeaderWhiteFontTextViewHeader);
			// The header text view belongs to the custom view set just above, so this must follow
			// SetCustomView.
			FindViewById<TextView>(Resource.Id.tvwHeaderBack).Text = "THÔNG BÁO";
			SetContentView(Resource.Layout.NotifyLayout);

			List<NotifyModel> items = null;
			try
			{
				// Any failure here, a null user included, is swallowed and leaves items null. The
				// list then shows the single no-notifications row, the same as for an empty
				// answer.
				items = await new DownloadXmlHelper().BeginDownloadingItemsForGetNotificationByUser(ConstHelper.UrlApiWeldeLiaGetNotificationByUser, CommonHelper.UserInfo.UserName);
			}
			catch
			{
			}
			FindViewById<ListView>(Resource.Id.listView_Notify).Adapter = new NotifyAdapter(this, items);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == Android.Resource.Id.Home)
			{
				Finish();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		/// <summary>
		/// One row per notification; with none, the single RowNoItemNotification row says so.
		/// </summary>
		private class NotifyAdapter : BaseAdapter<NotifyModel>
		{
			private readonly Activity context;
			private readonly List<NotifyModel> notifyItems;

			public NotifyAdapter(Activity context, List<NotifyModel> notifyItems)
			{
				this.context = context;
				this.notifyItems = notifyItems;
			}

			public override int Count
			{
				// With no items the count is 1, not 0, to make room for the placeholder row.
				get { return (notifyItems != null && notifyItems.Count > 0) ? notifyItems.Count : 1; }
			}

			public override long GetItemId(int position)
			{
				return position;
			}

			public override NotifyModel this[int index]
			{
				// Null marks the placeholder row for GetView.
				get { return (notifyItems != null && notifyItems.Count > 0) ? notifyItems[index] : null; }
			}

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				var item = this[position];
				if (item == null)
				{
					var empty = context.LayoutInflater.Inflate(Resource.Layout.RowNoItemNotification, parent, false);
					empty.FindViewById<Button>(Resource.Id.btnGetUsername).Text = "Bạn chưa có thông báo nào";
					return empty;
				}

				// convertView is never reused; each row is inflated anew.
				var view = context.LayoutInflater.Inflate(Resource.Layout.NotifyListViewItem, parent, false);
				view.FindViewById<TextView>(Resource.Id.txtViewUserName_Notify).Text = item.UserNameComment;
				view.FindViewById<TextView>(Resource.Id.txtViewHeading_Notify).Text = item.Heading;
				view.FindViewById<TextView>(Resource.Id.txtViewContent_Notify).Text = item.ContentNotification;
				view.FindViewById<TextView>(Resource.Id.txtViewDateNotify_Notify).Text = item.DateCreate.ToString("HH:mm - dd/MM/yyyy");
				// Unread rows get the tint #FFE0B2; read ones stay transparent.
				view.FindViewById(Resource.Id.layoutListItem_Notify).SetBackgroundColor(item.IsRead ? Color.Transparent : Color.ParseColor("#FFE0B2"));
				return view;
			}
		}
	}
}
