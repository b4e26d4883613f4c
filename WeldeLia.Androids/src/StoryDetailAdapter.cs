/*
 * Shows a story's chapters as rows, each with a title coloured by whether the chapter appears in
 * CommonHelper.CurrentHistoryStories and either a download icon or a progress view. Download state
 * is shared through CommonHelper: tapping the icon puts the chapter's model into
 * QueueStoryToDownloading and calls DownloadChaptersFromQueue, and tapping a queued, unfinished
 * chapter offers to stop it, through CancelDownloadsHandler for the queue's head or through the
 * chapter's IsCanceledDownload flag otherwise. Queued chapters are matched to rows by MongoId, and
 * each queued entry's ProgressBarDownloading is the view placed in its row.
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
using RadialProgress;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WeldeLia.Androids
{
    public class StoryDetailAdapter : BaseAdapter<StoryDetailModel>
    {
        /// <summary>
        /// The activity whose inflater builds rows and which hosts the progress views and dialogs.
        /// </summary>
        Activity context;
        /// <summary>
        /// Backs the rows; a null list is shown as no rows.
        /// </summary>
        public List<StoryDetailModel> StoryDetailItems;

        public StoryDetailAdapter(Activity _context, List<StoryDetailModel> _storyDetailItems)
            : base()
        {
            this.context = _context;
            this.StoryDetailItems = _storyDetailItems;
        }

        public override int Count
        {
            get
            {
                return (StoryDetailItems != null && StoryDetailItems.Count > 0) ? StoryDetailItems.Count : 0;
            }
        }

        public override int ViewTypeCount
        {
            get
            {
                // One view type per row makes GetItemViewType return a distinct type for each
                // position, so a recycled view only ever comes back to the row that created it.
                // A list needs at least one type, also with no rows.
                return Math.Max(Count, 1);
            }
        }

        /// <summary>
        /// Each position is its own view type, so a recycled convertView handed to GetView was
        /// built for this same position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        /// <summary>
        /// Ids are positions, so an id names a chapter only while the list order stays the same.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override StoryDetailModel this[int index]
        {
            get
            {
                return StoryDetailItems[index];
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            try
            {
                StoryDetailViewHolder holder = null;
                if (StoryDetailItems != null && StoryDetailItems.Count > 0)
                {
                    // A recycled view already has its holder, title, click handler and progress
                    // view from when it was built for this position, so only the title colour is
                    // refreshed, letting a change in the history show up.
                    if (view != null)
                    {
                        holder = view.Tag as StoryDetailViewHolder;
                        // Rgb(99, 100, 99) marks a chapter whose MongoId matches a ChapterId in
                        // CurrentHistoryStories; any other chapter gets Rgb(172, 177, 192). New
                        // views run the same test below.
                        if (CommonHelper.CurrentHistoryStories != null && CommonHelper.CurrentHistoryStories.Exists(x => x.ChapterId == this[position].MongoId))
                        {
                            holder.NameStory.SetTextColor(Color.Rgb(99, 100, 99));
                        }
                        else
                        {
                            holder.NameStory.SetTextColor(Color.Rgb(172, 177, 192));
                        }

                        return view;
                    }

                    // Only new views reach this point, so holder is always null here and the row
                    // is inflated from scratch.
                    if (holder == null)
                    {
                        holder = new StoryDetailViewHolder();
                        view = context.LayoutInflater.Inflate(Resource.Layout.StoryDetailRow, parent, false);
                        holder.NameStory = view.FindViewById<TextView>(Resource.Id.NameStory);
                        holder.DownloadEachChapter = view.FindViewById<TableLayout>(Resource.Id.DownloadEachChapter);
                        holder.DownloadEachChapter.SetBackgroundResource(Resource.Drawable.storydetailrow);
                        holder.IconTaiVe = view.FindViewById<ImageView>(Resource.Id.IconTaiVe);
                        holder.ProgressBarDownload = view.FindViewById<LinearLayout>(Resource.Id.ProgressBarDownload);

                        view.Tag = holder;
                    }
                    holder.NameStory.Text = this[position].ChapTitle;

                    if (CommonHelper.CurrentHistoryStories != null && CommonHelper.CurrentHistoryStories.Exists(x => x.ChapterId == this[position].MongoId))
                    {
                        holder.NameStory.SetTextColor(Color.Rgb(99, 100, 99));
                    }
                    else
                    {
                        holder.NameStory.SetTextColor(Color.Rgb(172, 177, 192));
                    }
                    // A chapter that is already queued when its row is built shows a progress view
                    // in place of the icon.
                    if (CommonHelper.QueueStoryToDownloading != null && CommonHelper.QueueStoryToDownloading.Count > 0 && CommonHelper.QueueStoryToDownloading.Any(x => x.MongoId == this[position].MongoId))
                    {
                        holder.IconTaiVe.Visibility = ViewStates.Invisible;
                        holder.ProgressBarDownload.Visibility = ViewStates.Visible;
                        var currentValue = CommonHelper.QueueStoryToDownloading.Where(x => x.MongoId == this[position].MongoId).FirstOrDefault()
                            .ProgressBarDownloading.Value;
                        // Any value strictly between 0 and 1 is shown as 0.99 on the new view, for
                        // example 0.42 becomes 0.99, while 0 and 1 are kept.
                        if (currentValue != 0 && currentValue != 1)
                        {
                            currentValue = 0.99f;
                        }
                        // The queued entry gets a new progress view that is added to this row, so
                        // later changes to that entry's ProgressBarDownloading.Value appear here
                        // and not in the view it held before.
                        CommonHelper.QueueStoryToDownloading.Where(x => x.MongoId == this[position].MongoId).FirstOrDefault().ProgressBarDownloading = new RadialProgressView(context, 0f, 1f, RadialProgressViewStyle.Tiny);
                        CommonHelper.QueueStoryToDownloading.Where(x => x.MongoId == this[position].MongoId).FirstOrDefault().ProgressBarDownloading.Value = currentValue;
                        holder.ProgressBarDownload.AddView(CommonHelper.QueueStoryToDownloading.Where(x => x.MongoId == this[position].MongoId).FirstOrDefault().ProgressBarDownloading, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                    }
                    else
                    {
                        holder.IconTaiVe.Visibility = ViewStates.Visible;
                        holder.ProgressBarDownload.Visibility = ViewStates.Invisible;
                    }

                    // The handler is attached once, when the view is made; since the view only
                    // ever serves this position, the captured position stays right.
                    holder.DownloadEachChapter.Click += delegate
                    {
                        try
                        {
                            // Neu dang o trang thai tai ve
                            if (holder.IconTaiVe.Visibility == ViewStates.Visible)
                            {
                                holder.IconTaiVe.Visibility = ViewStates.Invisible;
                                holder.ProgressBarDownload.Visibility = ViewStates.Visible;
                                // The chapter joins the download queue with a fresh progress view
                                // in its row; the one worker moves it on.
                                this[position].IsCanceledDownload = false;
                                this[position].ProgressBarDownloading = new RadialProgressView(context, 0f, 1f, RadialProgressViewStyle.Tiny);
                                // Drops any progress view the row showed before, such as one left
                                // from a stopped download, so only the new one is shown.
                                holder.ProgressBarDownload.RemoveAllViews();
                                holder.ProgressBarDownload.AddView(this[position].ProgressBarDownloading, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                                // The adapter's own model object is queued, so the queue entry and
                                // this row share the same progress view and cancel flag.
                                CommonHelper.QueueStoryToDownloading.Enqueue(this[position]);
                                CommonHelper.DownloadChaptersFromQueue();
                            }
                            else if (CommonHelper.QueueStoryToDownloading.Any(x => x.MongoId == this[position].MongoId))
                            {
                                // Stopping is offered only while the queued entry's progress is
                                // below its MaxValue; with both at 1 a finished chapter ignores
                                // the tap.
                                if (CommonHelper.QueueStoryToDownloading.Where(x => x.MongoId == this[position].MongoId).FirstOrDefault().ProgressBarDownloading.Value < CommonHelper.QueueStoryToDownloading.Where(x => x.MongoId == this[position].MongoId).FirstOrDefault().ProgressBarDownloading.MaxValue)
                                {
                                    AlertDialog.Builder builder = new AlertDialog.Builder(context);
                                    builder.SetTitle("Chú ý")
                                                 .SetMessage(string.Format("Bạn có muốn dừng tải về {0} ?", this[position].ChapTitle.ToUpper())).SetPositiveButton("Đồng ý", (innerSender, innere) =>
                                                 {
                                                     try
                                                     {
                                                         // The row returns to the icon before the queue is
                                                         // touched, so it is reset even if the steps below
                                                         // throw and the exception is swallowed.
                                                         holder.IconTaiVe.Visibility = ViewStates.Visible;
                                                         holder.ProgressBarDownload.Visibility = ViewStates.Invisible;
                                                         if (CommonHelper.QueueStoryToDownloading != null && CommonHelper.QueueStoryToDownloading.Count > 0)
                                                         {
                                                             // Neu Object Download la story dang duoc Download thi tu sweep luon loop
                                                             if (CommonHelper.QueueStoryToDownloading.FirstOrDefault().MongoId == this[position].MongoId)
                                                             {
                                                                 CommonHelper.CancelDownloadsHandler();
                                                             }
                                                             else
                                                             {
                                                                 // A chapter further back in the queue only gets
                                                                 // IsCanceledDownload set and stays in the queue.
                                                                 if (CommonHelper.QueueStoryToDownloading.Any(x => x.MongoId == this[position].MongoId))
                                                                 {
                                                                     CommonHelper.QueueStoryToDownloading.Where(x => x.MongoId == this[position].MongoId).FirstOrDefault().IsCanceledDownload = true;
                                                                 }
                                                             }
                                                         }
                                                     }
                                                     catch
                                                     {
                                                     }
                                                     finally
                                                     {
                                                         // Both buttons dispose the builder and clear the
                                                         // captured variable once a choice is made.
                                                         builder.Dispose();
                                                         builder = null;
                                                     }
                                                 }).SetNegativeButton("Bỏ qua", (innerSender, innere) =>
                                                 {
                                                     builder.Dispose();
                                                     builder = null;
                                                 });
                                    // Buttons are styled after Show because GetButton returns them
                                    // only once the dialog has been shown.
                                    using (var dialog = builder.Create())
                                    {
                                        dialog.Show();
                                        using (var negativeButton = dialog.GetButton((int)DialogButtonType.Negative))
                                        {
                                            negativeButton.SetBackgroundResource(Resource.Drawable.button_bg_resource_dialog);
                                            negativeButton.SetTextColor(Color.White);
                                            negativeButton.SetTextSize(ComplexUnitType.Dip, 16f);
                                            negativeButton.SetTypeface(null, TypefaceStyle.Normal);
                                        }
                                        using (var positiveButton = dialog.GetButton((int)DialogButtonType.Positive))
                                        {
                                            positiveButton.SetBackgroundResource(Resource.Drawable.button_bg_resource_dialog);
                                            positiveButton.SetTextColor(Color.White);
                                            positiveButton.SetTextSize(ComplexUnitType.Dip, 16f);
                                            positiveButton.SetTypeface(null, TypefaceStyle.Normal);
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                        }
                    };
                }
                // With an empty list the incoming convertView is returned unchanged, and an
                // exception above also returns the view as it stands, which may be null.
                return view;
            }
            catch { return view; }
        }

        /// <summary>
        /// Keeps a row's child views so they are looked up once per view; it derives from
        /// Java.Lang.Object because View.Tag stores Java objects.
        /// </summary>
        class StoryDetailViewHolder : Java.Lang.Object
        {
            public TextView NameStory { get; set; }
            public TableLayout DownloadEachChapter { get; set; }
            public ImageView IconTaiVe { get; set; }
            public LinearLayout ProgressBarDownload { get; set; }
        }
    }
}
