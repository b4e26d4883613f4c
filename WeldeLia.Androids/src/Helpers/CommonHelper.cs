/*
 * Holds the app's shared state in static fields, plus helpers that act on it: dialogs and toasts,
 * follow calls to the service, image downloads to local folders, a queue-driven chapter download
 * worker, and bitmap decoding and rounding. Downloads share one switch, IsDownloading, which each
 * page loop checks before each page and which CancelDownloadsHandler turns off.
 * DownloadChaptersFromQueue drains QueueStoryToDownloading one chapter at a time, fetches the
 * chapter's pages, and hands them to DownloadAllImagesToOfflineLocal. Local paths are built
 * through GetPathPersonalFolder, which creates the folder it returns.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using RadialProgress;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Android.Runtime;
using WeldeLia.Androids.Model;
using File = System.IO.File;
using Path = System.IO.Path;
using Android.Widget;
using Android.OS;
using Java.IO;
using Environment = System.Environment;
using Directory = System.IO.Directory;

namespace WeldeLia.Androids.Helpers
{
	public class CommonHelper
	{
		public static Model.AdsModel AdsModelWeldeLia = new Model.AdsModel();
    
		public static VersionModel VersionModelWeldeLia = new VersionModel();
		/// <summary>
		/// Callers add items elsewhere and then call DownloadChaptersFromQueue; if a worker is
		/// already draining the queue, that call returns at once.
		/// </summary>
		public static Queue<StoryDetailModel> QueueStoryToDownloading = new Queue<StoryDetailModel>();
   
		public static Queue<ChapterDetailModel> QueueChapterToDownloading = new Queue<ChapterDetailModel>();
		public static List<TruyenTheoDoiModel> FollowingStories = new List<TruyenTheoDoiModel>();
		public static List<BookmarkModel> BookmarkStories = new List<BookmarkModel>();
		public static List<HistoryModel> CurrentHistoryStories = new List<HistoryModel>();
		/// <summary>
		/// Replaced with a new source for each chapter the worker starts, so CancelDownloadsHandler
		/// always cancels the current one.
		/// </summary>
		public static CancellationTokenSource CancellationTokenSource;
		public static SettingGeneralModel SettingGeneral = new SettingGeneralModel(isActive: true);
		public static List<StoryTypeModel> TypeStories = new List<StoryTypeModel>();
		public static bool IsTimeoutSession = false;
		public static bool IsShowMessageFixVNPTNetwork = true;
		public static bool IsShowSkipAds = true;
		public static bool IsLatestVersion = true;
		/// <summary>
		/// ChapterDetailModel.ImageUrl reads this to route some image addresses through a converter
		/// page.
		/// </summary>
		public static bool Is3GVNPT = false;
		public static bool IsConnectedInternet = true;
		public static bool IsTabletDevice = false;
		/// <summary>
		/// Every page loop reads this before each page and returns false when it is off. The worker
		/// turns it on again at each chapter, so a cancel stops only the chapter in progress.
		/// </summary>
		public static bool IsDownloading = false;
		public static bool IsUserStayinStatus = true;
		/// <summary>
		/// Null means logged out; in that case SetFollowStateOnServer sends nothing.
		/// </summary>
		public static UserInfo UserInfo;
		/// <summary>
		/// Shared by the follow calls and the worker; DownloadAllImagesToOfflineFolderFromQueue
		/// makes its own instance.
		/// </summary>
		public static DownloadXmlHelper DownloadXmlHelper = new DownloadXmlHelper();
		/// <summary>
		/// Time-out setting for service calls, as text; the menu sets it to "0" before loading the
		/// categories. Nothing reads it yet.
		/// </summary>
		public static string TimeOutService;

		/// <summary>
		/// The one file on the phone that holds the followed stories.
		/// </summary>
		public static string XmlReadingFollowFilePath
		{
			// GetPathPersonalFolder creates the Library folder if it is missing; the XML file
			// itself is not created here.
			get { return Path.Combine(GetPathPersonalFolder("Library"), ConstHelper.FOLLOW_STORY_XML_FILE); }
		}

		public static string ApiDownloadCate
		{
			get { return ConstHelper.UrlApiWeldeLiaGetAllCategory; }
		}

		/// <summary>
		/// Asks a yes/no question; the task gives true for "Đồng ý", false for "Bỏ qua" or when the
		/// dialog is cancelled.
		/// </summary>
		public static Task<bool> ShowQuestionDialog(Context context, string title, string message)
		{
			// The caller awaits this task, and a button tap or a cancel completes it.
			var answer = new TaskCompletionSource<bool>();
			var dialog = new AlertDialog.Builder(context).SetTitle(title).SetMessage(message)
				.SetPositiveButton("Đồng ý", (sender, e) => answer.TrySetResult(true))
				.SetNegativeButton("Bỏ qua", (sender, e) => answer.TrySetResult(false))
				.Create();
			// TrySetResult means whichever signal comes first decides the answer; a later one is
			// ignored instead of throwing.
			dialog.CancelEvent += (sender, e) => answer.TrySetResult(false);
			dialog.Show();
			return answer.Task;
		}

		public static void ShowToast(Context context, string message, ToastLength length)
		{
			// MakeText only builds the toast; Show puts it on screen.
			Toast.MakeText(context, message, length).Show();
		}

		/// <summary>
		/// Logged in, the service is told the story is followed; logged out, nothing is sent and
		/// the follow state stays on the phone.
		/// </summary>
		public static Task<bool> AddPushForFollowingStory(string storyId)
		{
			// Status "1" marks the story as followed.
			return SetFollowStateOnServer(storyId, "1");
		}

		/// <summary>
		/// Logged in, the service is told the story is no longer followed; logged out, nothing is
		/// sent.
		/// </summary>
		public static Task<bool> RemovePushForFollowingStory(string storyId)
		{
			// Status "0" marks the story as no longer followed.
			return SetFollowStateOnServer(storyId, "0");
		}

		/// <summary>
		/// False when logged out or when the service call fails.
		/// </summary>
		private static async Task<bool> SetFollowStateOnServer(string storyId, string status)
		{
			if (UserInfo == null)
				return false;

			try
			{
				// The service's answer is passed back unchanged; any exception becomes false.
				return await DownloadXmlHelper.SetItemsForFollowStoryServer(ConstHelper.UrlApiWeldeLiaTheoDoiTruyen, storyId, UserInfo.UserId, status);
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static async Task<byte[]> DownloadDataTaskAsync(string address, CancellationToken cancellationToken)
		{
			byte[] data = null;
			// The registration makes a cancel on the token abort the client's request, and it is
			// disposed before the client so a later cancel cannot reach a disposed client.
			using (var webClient = new WebClient())
			using (cancellationToken.Register(webClient.CancelAsync))
			{
				// Any failure, including a cancelled request, leaves data null, so callers must
				// test for null.
				try
				{
					data = await webClient.DownloadDataTaskAsync(address);
				}
				catch
				{
				}
			}
			return data;
		}

		/// <summary>
		/// Returns null on any failure; each download loop checks for null before saving.
		/// </summary>
		public static async Task<byte[]> GetImageData(string imageUrl)
		{
			byte[] data = null;
			try
			{
				var webClient = new WebClientHelper();
				data = await webClient.RetrieveByte(imageUrl);
			}
			catch (Exception)
			{ }


			return data;
		}


		/// <summary>
		/// Only followed stories with IsShowActivityIndicator set are processed; each chapter is
		/// saved as "&lt;ChapNumber&gt;.jpg" under that story's MongoId folder.
		/// </summary>
		public static async Task<bool> DownloadAllImagesToOfflineFolderFromQueue()
		{
			try
			{
				var downloadXmlHelper = new DownloadXmlHelper();
				foreach (var truyenTheoDoiModel in CommonHelper.FollowingStories)
				{
					if (!truyenTheoDoiModel.IsShowActivityIndicator)
						continue;

					// IsDownloading must already be on before the call; otherwise the first marked
					// story makes the method return false before anything is fetched.
					if (IsDownloading == false)
						return false;

					var pages = await downloadXmlHelper.GetAllChapterByName(truyenTheoDoiModel.NameK);
					foreach (var chapterDetailModel in pages)
					{
						if (IsDownloading == false)
							return false;

						// GetPathPersonalFolder creates the storyimage folder and every missing
						// parent, so the save target's folder exists.
						var path = Path.Combine(GetPathPersonalFolder("Offline Stories/" + truyenTheoDoiModel.MongoId + "/storyimage/"), $"{chapterDetailModel.ChapNumber}.jpg");
						if (!File.Exists(path))
						{

							var data = await CommonHelper.GetImageData(chapterDetailModel.ImageUrl);
							if (data != null)
							{
								await BitmapHelper.SaveImageFromByteArray(path, data);
							}
						}
						// This is a second try through DownloadHelper, used when the bytes were
						// null or the save left no file.
						if (!File.Exists(path))
						{
							var folder = GetPathPersonalFolder("Offline Stories/" + truyenTheoDoiModel.MongoId + "/storyimage");
							if (!Directory.Exists(folder))
							{
								Directory.CreateDirectory(folder);
							}
							await DownloadHelper.DownloadImageFromUrl(chapterDetailModel.ImageUrl, path);
						}
					}
				}
				// Still true when some images could not be saved; only a stop or an exception
				// gives false.
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static async Task<bool> DownloadAllImagesToCachedFolderFromQueue(List<ChapterDetailModel> pages, string path)
		{
			try
			{
				foreach (var chapterDetailModel in pages)
				{
					if (IsDownloading == false)
						return false;

					// Files are named by ChapNumber inside the caller's path, and a file already
					// present is skipped.
					var absolutePath = Path.Combine(path, $"{chapterDetailModel.ChapNumber}.jpg");
					if (!File.Exists(absolutePath))
					{

						var data = await CommonHelper.GetImageData(chapterDetailModel.ImageUrl);
						if (data != null)
						{
							await BitmapHelper.SaveImageFromByteArray(absolutePath, data);
						}
					}
					// Fallback download: it first makes sure Offline
					// Stories/<StoryName>/storyimage exists, then writes to absolutePath.
					if (!File.Exists(absolutePath))
					{
						var folder = GetPathPersonalFolder("Offline Stories/" + chapterDetailModel.StoryName + "/storyimage");
						if (!Directory.Exists(folder))
						{
							Directory.CreateDirectory(folder);
						}
						await DownloadHelper.DownloadImageFromUrl(chapterDetailModel.ImageUrl, absolutePath);
					}
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Saves each page as "&lt;Position&gt;.jpg" in path, moving progressBar on after each page,
		/// then the story's picture into the storyimage folder beside path; false on cancel or on
		/// any exception. A page already on disk is skipped, so a rerun resumes a stopped one.
		/// </summary>
		public static async Task<bool> DownloadAllImagesToOfflineLocal(List<ChapterDetailModel> pages, string path, string urlStoryImage, RadialProgressView progressBar = null)
		{
			try
			{
				foreach (var chapterDetailModel in pages)
				{
					if (IsDownloading == false)
						return false;

					// Position names the file, so a later page with the same Position finds the
					// file already there and is skipped.
					var absolutePath = Path.Combine(path, $"{chapterDetailModel.Position}.jpg");
					if (!File.Exists(absolutePath))
					{

						var data = await CommonHelper.GetImageData(chapterDetailModel.ImageUrl);
						if (data != null)
						{
							await BitmapHelper.SaveImageFromByteArray(absolutePath, data);
						}
					}

					// Up to three tries in turn: bytes through WebClientHelper, then
					// DownloadHelper into the ensured folder, then the bytes again.
					if (!File.Exists(absolutePath))
					{
						var folder = path;
						if (!Directory.Exists(folder))
						{
							Directory.CreateDirectory(folder);
						}
						await DownloadHelper.DownloadImageFromUrl(chapterDetailModel.ImageUrl, absolutePath);
						if (!File.Exists(absolutePath))
						{
							var data = await CommonHelper.GetImageData(chapterDetailModel.ImageUrl);
							if (data != null)
							{
								await BitmapHelper.SaveImageFromByteArray(absolutePath, data);
							}
						}
					}
					// With MaxValue 100 and 4 pages, the third page sets 100*3/4 = 75. IndexOf
					// gives the first matching position.
					if (progressBar != null)
						progressBar.Value = progressBar.MaxValue * (pages.IndexOf(chapterDetailModel) + 1) / pages.Count;
				}

				// For a path of Offline Stories/A/Chap 1, the picture goes to Offline
				// Stories/A/storyimage/ under the last segment of urlStoryImage.
				var storyImagePath = Path.Combine(Path.GetDirectoryName(path), "storyimage", Path.GetFileName(urlStoryImage));
				if (!File.Exists(storyImagePath))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(storyImagePath));
					await DownloadHelper.DownloadImageFromUrl(urlStoryImage, storyImagePath);
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// True while a worker loop is running; it keeps a second loop from starting.
		/// </summary>
		private static bool isDownloadWorkerRunning;

		/// <summary>
		/// The one worker over QueueStoryToDownloading: takes the chapters in order (the head is the
		/// one downloading), skips those stopped while queued, and saves each chapter's pages under
		/// Offline Stories/&lt;story name&gt;/&lt;chapter title&gt;.
		/// </summary>
		public static async void DownloadChaptersFromQueue()
		{
			// A second call made while the loop runs returns here; its chapters are still handled,
			// because the loop checks Count on each pass.
			if (isDownloadWorkerRunning)
				return;
			isDownloadWorkerRunning = true;
			while (QueueStoryToDownloading.Count > 0)
			{
				// Peek rather than Dequeue, so the chapter stays at the head while its pages
				// download.
				var chapter = QueueStoryToDownloading.Peek();
				try
				{
					if (!chapter.IsCanceledDownload)
					{
						CancellationTokenSource = new CancellationTokenSource();
						// Turned on for each chapter, so a cancel during one chapter does not stop
						// the chapters queued after it.
						IsDownloading = true;
						var pages = await DownloadXmlHelper.BeginDownloadingItemsForGetDetailChapter(ConstHelper.UrlApiWeldeLiaGetDetailChapter, chapter.MongoId);
						if (pages != null && pages.Count > 0)
						{
							// The folder comes from the first page's StoryName and ChapTitle; the
							// story picture address is StoryLinkImageSmall, "/", then StoryImage.
							var path = Path.Combine(GetPathPersonalFolder("Offline Stories"), pages[0].StoryName, pages[0].ChapTitle);
							// The result is ignored; a stopped or failed chapter is dequeued like
							// a finished one.
							await DownloadAllImagesToOfflineLocal(pages, path, chapter.StoryLinkImageSmall + "/" + chapter.StoryImage, chapter.ProgressBarDownloading);
						}
					}
				}
				catch (Exception)
				{
				}
				// Runs after success, after a skip and after an exception, so one bad chapter
				// cannot stall the queue.
				QueueStoryToDownloading.Dequeue();
			}
			// Both flags are reset only once the queue is empty.
			IsDownloading = false;
			isDownloadWorkerRunning = false;
		}


		public static void CancelDownloadsHandler()
		{
			try
			{
				// If no chapter has ever started, there is no source and IsDownloading is left as
				// it is.
				if (CancellationTokenSource != null)
				{
					CancellationTokenSource.Cancel();
					IsDownloading = false;
				}
			}
			catch (Exception ex)
			{

			}
		}

		public static string GetPathPersonalFolder(string folder= "Library")
		{
			var documentsPath =
				Environment.GetFolderPath(Environment.SpecialFolder.Personal);

			// Directory.CreateDirectory creates every missing level, so a nested value such as
			// "Offline Stories/x/storyimage/" works in one call.
			if (!System.IO.Directory.Exists(documentsPath + "/" + folder))
			{
				System.IO.Directory.CreateDirectory(documentsPath + "/" + folder);
			}

			return System.IO.Path.Combine(documentsPath, folder);//your personnal path
		}

		#region Rounded Corner

		/// <summary>
		/// pixels is the corner radius. The result is square with the shorter side: a 300-wide,
		/// 200-tall bitmap gives 200x200.
		/// </summary>
		public static Bitmap GetRoundedBitmap(Bitmap bitmap, int pixels, Android.Graphics.Color color)
		{
			var source = bitmap;
			var outputWidth = 0;
			var outputHeight = 0;

			outputWidth = source.Width;
			outputHeight = source.Height;

			// make sure that our rounded corner is scaled appropriately
			if (outputWidth <= outputHeight)
			{
				outputHeight = outputWidth;
			}
			else
			{
				outputWidth = outputHeight;
			}

			// Argb8888 keeps an alpha channel, so the cleared corners stay transparent.
			var roundedBitmap = Bitmap.CreateBitmap(outputWidth, outputHeight, Bitmap.Config.Argb8888);
			var canvas = new Canvas(roundedBitmap);
			var paint = new Paint();
			var rect = new Rect(0, 0, outputWidth, outputHeight);
			var rectF = new RectF(rect);
			var roundPx = pixels;

			paint.AntiAlias = true;
			// The canvas is cleared to fully transparent, so only the rounded shape gets any
			// colour.
			canvas.DrawARGB(0, 0, 0, 0);
			paint.Color = color;
			// The rounded rectangle is only a mask; its colour's alpha decides how opaque the
			// picture ends up.
			canvas.DrawRoundRect(rectF, roundPx, roundPx, paint);

			// SrcIn keeps source pixels only where the mask was painted, which cuts off the
			// corners.
			paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));
			// The same rect is the source and the target, so the top-left square of the source is
			// used without scaling.
			canvas.DrawBitmap(source, rect, rect, paint);

			return roundedBitmap;
		}

		#endregion 
		#region region ImageHandler new

		/// <summary>
		/// Decodes in two passes: first the size only, then the real decode at the chosen sample
		/// size. Returns null on any failure, including bad data.
		/// </summary>
		public static async Task<Bitmap> DecodeFromByteArrayAsync(byte[] data, int offset, int length, int inSampleSize = 1,
			int reqHeight = 1208, int reqWidth = 800)
		{
			try
			{
				var options = new BitmapFactory.Options
				{
					InPreferredConfig = Bitmap.Config.Argb8888,
					InJustDecodeBounds = true,
					InDither = false,
					InPurgeable = true,
					InInputShareable = true
				};

				// With InJustDecodeBounds set, no bitmap is built; only OutHeight and OutWidth are
				// filled in.
				BitmapFactory.DecodeByteArray(data, offset, length, options);

				// Very large images are halved outright; otherwise the size is computed against
				// the requested size.
				if (options.OutHeight >= 3000 || options.OutWidth >= 2500)
				{
					options.InSampleSize = 2;
				}
				else
				{
					options.InSampleSize = CalculateSampleSize(options, reqHeight, reqWidth);
				}
				// A caller value above 1 replaces whichever size was chosen above.
				if (inSampleSize > 1)
				{
					options.InSampleSize = inSampleSize;
				}



				options.InJustDecodeBounds = false;
				return await BitmapFactory.DecodeByteArrayAsync(data, offset, length, options);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Same two-pass decode as the byte-array version, but both size thresholds are 3000.
		/// </summary>
		public static async Task<Bitmap> DecodeFromFileAsync(string fileName, int inSampleSize = 1,
			int reqHeight = 1028, int reqWidth = 800)
		{
			try
			{
				var options = new BitmapFactory.Options
				{
					InPreferredConfig = Bitmap.Config.Argb8888,
					InJustDecodeBounds = true,
					InDither = false,
					InPurgeable = true,
					InInputShareable = true
				};

				BitmapFactory.DecodeFile(fileName, options);


				if (options.OutHeight >= 3000 || options.OutWidth >= 3000)
				{
					options.InSampleSize = 2;
				}
				else
				{
					options.InSampleSize = CalculateSampleSize(options, reqHeight, reqWidth);
				}
				// Only a caller value above 2 overrides; passing 2 keeps the computed size.
				if (inSampleSize > 2)
				{
					options.InSampleSize = inSampleSize;
				}
				options.InJustDecodeBounds = false;
				return await BitmapFactory.DecodeFileAsync(fileName, options);
			}
			catch
			{
				return null;
			}
		}



		/// <summary>
		/// Returns the largest power of two that keeps both halved sides above the request. For
		/// example, 2400x1800 against 1028x800 gives halves of 1200 and 900, both over, so the size
		/// becomes 2; 600 is not over 1028, so it stops at 2.
		/// </summary>
		public static int CalculateSampleSize(BitmapFactory.Options options, int reqHeight,
			int reqWidth)
		{
			var height = options.OutHeight;
			var width = options.OutWidth;
			var inSampleSize = 1;

			if (height > reqHeight || width > reqWidth)
			{
				var halfHeight = height/2;
				var halfWidth = width/2;

				while ((halfHeight/inSampleSize) > reqHeight && (halfWidth/inSampleSize) > reqWidth)
				{
					inSampleSize *= 2;
				}
			}

			return inSampleSize;
		}

		#endregion
	}
}
