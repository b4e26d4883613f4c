/*
 * Holds one chapter with its story's details, plus the download state the chapter list needs: a
 * cancel flag and the progress view in the chapter's row.
 */
using Android.App;
using Android.Content;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RadialProgress;

namespace WeldeLia.Androids.Model
{
    public class StoryDetailModel : BaseClass
    {
        /// <summary>
        /// The chapter list clears this when the chapter is queued and sets it when the user stops
        /// it while it is queued behind the head.
        /// </summary>
        public bool IsCanceledDownload;

        public StoryDetailModel() : base() 
        {
        }

        public StoryDetailModel(string chapterName, string updateDate, string storyName)
        {
        }

        public string MongoId { get; set; }

        public string ChapTitle { get; set; }

        public string ChapNumber { get; set; }

        public string ChapPostDate { get; set; }

        public string ChapPCount { get; set; }

        public string StoryName { get; set; }

        public string StoryImage { get; set; }

        public string StoryDescription { get; set; }

        public bool IsFull { get; set; }

        public string TenTheLoai { get; set; }

        public string StoryAuthor { get; set; }

        public string StoryNhomDich { get; set; }

        public string StoryMark { get; set; }

        public string NumberUserFollow { get; set; }

        public string StoryView { get; set; }

        public string StoryLinkImageSmall { get; set; }

        public string StoryLinkImageLarge { get; set; }

        public string MenuID { get; set; }

        public string StoryNameK { get; set; }

        /// <summary>
        /// The list replaces this whenever it builds the chapter's row or starts a download.
        /// </summary>
        public RadialProgressView ProgressBarDownloading { get; set; }

        public override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
            }
        }
    }
}
