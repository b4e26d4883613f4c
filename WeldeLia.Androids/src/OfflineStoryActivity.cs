/*
 * Lists offline content in one of two modes, chosen by the "storyPath" extra. Without the extra it
 * lists the story folders under "Offline Stories", and a tap starts this same activity again with
 * the tapped folder. With the extra it lists that story's chapter folders, each holding page files
 * named by number, and a tap opens ChapterDetailActivity offline with the pages passed as
 * serialized XML. OnResume rescans the disk and builds a fresh adapter every time, and the click
 * handlers read whatever adapter the list currently holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using WeldeLia.Androids.Helpers;
using WeldeLia.Androids.Model;

namespace WeldeLia.Androids
{
	/// <summary>
	/// The stories downloaded under Offline Stories; opened with a story's folder ("storyPath"),
	/// that story's chapters, each opening the reader offline. The lists are read on each resume,
	/// so clearing the downloads empties them.
	/// </summary>
	[Activity(Theme = "@style/WeldeLia.Theme", MainLauncher = false)]
	public class OfflineStoryActivity : Activity
	{
		/// <summary>The folder beside the chapters that holds the story's picture.</summary>
		private const string STORY_IMAGE_FOLDER = "storyimage";

		/// <summary>
		/// Null means story-list mode; otherwise it is the full path of one story's folder, and its
		/// last segment is used as the story name.
		/// </summary>
		private string storyPath;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			storyPath = Intent.GetStringExtra("storyPath");
			// The mask includes ShowTitle but the options do not, so the title is switched off
			// while the custom view and the up arrow are shown: with 16|4|8 as mask and 16|4 as
			// options, the result is 20.
			ActionBar.SetDisplayOptions(ActionBarDisplayOptions.ShowCustom | ActionBarDisplayOptions.HomeAsUp, ActionBarDisplayOptions.ShowCustom | ActionBarDisplayOptions.ShowTitle | ActionBarDisplayOptions.HomeAsUp);
			ActionBar.SetCustomView(Resource.Layout.BackHeaderWhiteFontTextViewHeader);
			FindViewById<TextView>(Resource.Id.tvwHeaderBack).Text = storyPath == null ? "TẢI VỀ" : Path.GetFileName(storyPath).ToUpper();
			SetContentView(storyPath == null ? Resource.Layout.OfflineStoryLayout : Resource.Layout.OfflineChapterLayout);

			if (storyPath == null)
			{
				FindViewById<ListView>(Resource.Id.listView_OfflineStory).ItemClick += (sender, e) =>
				{
					using (var intent = new Intent(this, typeof(OfflineStoryActivity)))
					{
						// The path of the tapped story is handed to a new instance of this
						// activity, which then opens in chapter mode.
						intent.PutExtra("storyPath", ((OfflineAdapter<OfflineStoryModel>)((ListView)sender).Adapter)[e.Position].StoryPath);
						StartActivity(intent);
					}
				};
			}
			else
			{
				FindViewById<ListView>(Resource.Id.listView_OfflineChapter).ItemClick += (sender, e) =>
				{
					var chapters = ((OfflineAdapter<ChapterModel>)((ListView)sender).Adapter).Items;
					using (var intent = new Intent(this, typeof(ChapterDetailActivity)))
					using (var writer = new StringWriter())
					{
						// The reader gets the pages as an XML string of List<ChapterDetailModel>,
						// because the models cannot be put into an Intent directly.
						new XmlSerializer(typeof(List<ChapterDetailModel>)).Serialize(writer, chapters[e.Position].ChapterDetailItems);
						intent.PutExtra("isOffline", true);
						// Chapter "ids" here are full folder paths; the whole list, in the order
						// shown, lets the reader move to neighbouring chapters.
						intent.PutExtra("chapterPathIdCurrent", chapters[e.Position].MongoId);
						intent.PutStringArrayListExtra("lstChapterPathId", chapters.Select(c => c.MongoId).ToList());
						intent.PutExtra("storyName", Path.GetFileName(storyPath));
						intent.PutExtra("chapterName", chapters[e.Position].Name);
						intent.PutExtra("CHAPTER_MODELS", writer.ToString());
						StartActivity(intent);
					}
				};
			}
		}

		protected override void OnResume()
		{
			base.OnResume();
			if (storyPath == null)
			{
				// Folders are ordered by their full path as strings, so "Story 10" comes before
				// "Story 2". The chapter count leaves out the picture folder, and the picture is
				// the first file found in that folder, or null when there is none.
				var stories = Directory.GetDirectories(CommonHelper.GetPathPersonalFolder("Offline Stories")).OrderBy(d => d).Select(d => new OfflineStoryModel
				{
					StoryName = Path.GetFileName(d),
					StoryPath = d,
					NumberOfChapter = ChapterFolders(d).Count(),
					ImageStoryPath = Directory.Exists(Path.Combine(d, STORY_IMAGE_FOLDER)) ? Directory.GetFiles(Path.Combine(d, STORY_IMAGE_FOLDER)).FirstOrDefault() : null
				}).ToList();
				FindViewById<ListView>(Resource.Id.listView_OfflineStory).Adapter = new OfflineAdapter<OfflineStoryModel>(this, stories, Resource.Layout.OfflineStoryListViewItem, (view, story) =>
				{
					view.FindViewById<TextView>(Resource.Id.txtViewStoryName_OfflineStory).Text = story.StoryName;
					view.FindViewById<TextView>(Resource.Id.txtViewNumberOfChapters_OfflineStory).Text = story.NumberOfChapter + " chương";
					var image = view.FindViewById<ImageView>(Resource.Id.imgViewStory_OfflineStory);
					// A story without a picture gets the NoImages drawable instead.
					if (story.ImageStoryPath != null)
						image.SetImageBitmap(BitmapFactory.DecodeFile(story.ImageStoryPath));
					else
						image.SetImageResource(Resource.Drawable.NoImages);
				});
			}
			else
			{
				var storyName = Path.GetFileName(storyPath);
				// Chapters are sorted by folder path as strings, but pages are sorted by number:
				// files "10.jpg" and "9.jpg" give positions 10 and 9, shown as 9 then 10. Every
				// file in a chapter folder must be named by a whole number, or int.Parse throws
				// here.
				var chapters = ChapterFolders(storyPath).OrderBy(d => d).Select(d => new ChapterModel
				{
					MongoId = d,
					Name = Path.GetFileName(d),
					ChapterDetailItems = Directory.GetFiles(d).Select(f => new ChapterDetailModel { Position = int.Parse(Path.GetFileNameWithoutExtension(f)), ImagePath = f, StoryName = storyName, ChapTitle = Path.GetFileName(d) })
						.OrderBy(p => p.Position).ToList()
				}).ToList();
				FindViewById<ListView>(Resource.Id.listView_OfflineChapter).Adapter = new OfflineAdapter<ChapterModel>(this, chapters, Resource.Layout.OfflineChapterListViewItem, (view, chapter) =>
				{
					view.FindViewById<TextView>(Resource.Id.txtViewChapterName_OfflineChapter).Text = chapter.Name;
					view.FindViewById<TextView>(Resource.Id.txtViewNumberOfPages_OfflineChapter).Text = chapter.ChapterDetailItems.Count + " trang";
				});
			}
		}

		/// <summary>
		/// The up arrow only closes this screen, returning to the story list or to whatever screen
		/// opened it.
		/// </summary>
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
		/// Every subfolder of a story counts as a chapter except the one holding its picture.
		/// </summary>
		private static IEnumerable<string> ChapterFolders(string storyFolder)
		{
			return Directory.GetDirectories(storyFolder).Where(d => Path.GetFileName(d) != STORY_IMAGE_FOLDER);
		}

		/// <summary>
		/// One row of the given layout per item, filled by bind.
		/// </summary>
		private class OfflineAdapter<T> : BaseAdapter<T>
		{
			private readonly Activity context;
			private readonly int layout;
			private readonly Action<View, T> bind;

			public OfflineAdapter(Activity context, List<T> items, int layout, Action<View, T> bind)
			{
				this.context = context;
				this.Items = items;
				this.layout = layout;
				this.bind = bind;
			}

			public List<T> Items { get; }

			public override int Count
			{
				get { return Items.Count; }
			}

			public override long GetItemId(int position)
			{
				// Positions serve as ids, since the items carry no numeric id.
				return position;
			}

			public override T this[int index]
			{
				get { return Items[index]; }
			}

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				// A new row is inflated on every call and convertView is not reused, so bind
				// always starts from a fresh layout.
				var view = context.LayoutInflater.Inflate(layout, parent, false);
				bind(view, Items[position]);
				return view;
			}
		}
	}
}
