// Stand-in for Koush's UrlImageViewHelper: downloads the picture at an address (once; later calls
// reuse it), decodes it and sets it on the image view from the main looper, showing the default
// picture until then.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Host;
using Android.Widget;

namespace Koush
{
	public interface IUrlImageViewCallback
	{
		void OnLoaded(ImageView imageView, Bitmap loadedBitmap, string url, bool loadedFromCache);
	}

	public static partial class UrlImageViewHelper
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		static readonly Dictionary<string, Bitmap> cache = new Dictionary<string, Bitmap>();
		static readonly Dictionary<ImageView, string> pending = new Dictionary<ImageView, string>();

		public static void SetUrlDrawable(ImageView imageView, string url, int defaultResource)
		{
			if (defaultResource != 0) imageView.SetImageResource(defaultResource);
			Load(imageView, url, null);
		}

		public static void SetUrlDrawable(ImageView imageView, string url, string defaultImageName, IUrlImageViewCallback callback)
		{
			Load(imageView, url, callback);
		}

		static void Load(ImageView imageView, string url, IUrlImageViewCallback callback)
		{
			lock (pending) pending[imageView] = url;
			Bitmap cached;
			lock (cache) cache.TryGetValue(url ?? string.Empty, out cached);
			if (cached != null)
			{
				Deliver(imageView, url, cached, callback, true);
				return;
			}
			MainLoop.OperationStarted();
			Task.Run(async () =>
			{
				Bitmap bitmap = null;
				try
				{
					var data = await client.GetByteArrayAsync(url);
					bitmap = BitmapFactory.DecodeByteArray(data, 0, data.Length);
					if (bitmap != null) lock (cache) cache[url] = bitmap;
				}
				catch
				{
				}
				MainLoop.Post(() =>
				{
					try { Deliver(imageView, url, bitmap, callback, false); }
					finally { MainLoop.OperationCompleted(); }
				});
			});
		}

		static void Deliver(ImageView imageView, string url, Bitmap bitmap, IUrlImageViewCallback callback, bool fromCache)
		{
			lock (pending)
			{
				// The view was given another address meanwhile (a recycled row): this answer is stale.
				if (!pending.TryGetValue(imageView, out var current) || current != url) return;
				pending.Remove(imageView);
			}
			if (callback != null) callback.OnLoaded(imageView, bitmap, url, fromCache);
			else if (bitmap != null) imageView.SetImageBitmap(bitmap);
		}
	}
}
