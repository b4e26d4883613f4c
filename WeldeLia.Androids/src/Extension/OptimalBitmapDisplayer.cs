/*
 * Runs as the callback when an image load finishes. With a bitmap, it may recycle the view's
 * previous bitmap, then sets a copy scaled to reqWidth and may stretch it with FitXy. Whatever the
 * outcome, onDisplayed then receives the loaded bitmap.
 */
using System;
using Android.Graphics;
using Android.Widget;
using Koush;

namespace WeldeLia.Androids.Extension
{
	/// <summary>
	/// Shows a downloaded page scaled to the screen width, then tells the caller whether a picture came.
	/// </summary>
	public class OptimalBitmapDisplayer : Java.Lang.Object, IUrlImageViewCallback
	{
		private readonly int reqWidth;
		private readonly bool recycleOldBitmap;
		private readonly bool fitXy;
		private readonly Action<Bitmap> onDisplayed;

		public OptimalBitmapDisplayer(int reqWidth, bool recycleOldBitmap, bool fitXy, Action<Bitmap> onDisplayed)
		{
			this.reqWidth = reqWidth;
			this.recycleOldBitmap = recycleOldBitmap;
			this.fitXy = fitXy;
			this.onDisplayed = onDisplayed;
		}

		public void OnLoaded(ImageView imageView, Bitmap loadedBitmap, string url, bool loadedFromCache)
		{
			if (loadedBitmap != null)
			{
				// The previous bitmap is recycled before the new one is set, so nothing else may
				// still draw it; with recycleOldBitmap false it is left alone.
				if (recycleOldBitmap && imageView.Drawable is Android.Graphics.Drawables.BitmapDrawable old && old.Bitmap != null)
					old.Bitmap.Recycle();

				// A height of 0 makes GetResizedBitmap keep the ratio: a 1000×1500 page with
				// reqWidth 720 becomes 720×1080.
				imageView.SetImageBitmap(loadedBitmap.GetResizedBitmap(reqWidth, 0));
				if (fitXy)
					imageView.SetScaleType(ImageView.ScaleType.FitXy);
			}

			// Runs even when loadedBitmap is null, so the caller learns that no picture came; it
			// receives the original bitmap, not the scaled copy.
			onDisplayed?.Invoke(loadedBitmap);
		}
	}
}
