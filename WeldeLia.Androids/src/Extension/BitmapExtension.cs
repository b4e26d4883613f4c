using Android.Graphics;

namespace WeldeLia.Androids.Extension
{
	public static class BitmapExtension
	{
		/// <summary>
		/// Scales the bitmap to the given size; a height of 0 keeps the width-to-height ratio.
		/// </summary>
		public static Bitmap GetResizedBitmap(this Bitmap bitmap, int newWidth, int newHeight)
		{
			if (newHeight <= 0)
				newHeight = bitmap.Height * newWidth / bitmap.Width;

			var matrix = new Matrix();
			matrix.PostScale((float)newWidth / bitmap.Width, (float)newHeight / bitmap.Height);
			return Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, false);
		}
	}
}
