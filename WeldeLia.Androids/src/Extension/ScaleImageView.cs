using Android.Content;
using Android.Util;
using Android.Widget;

namespace WeldeLia.Androids.Extension
{
	/// <summary>
	/// The zoom dialog's picture: it keeps the page's own size so the page can be scaled from it.
	/// </summary>
	public class ScaleImageView : ImageView
	{
		public ScaleImageView(Context context) : base(context)
		{
		}

		public ScaleImageView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public int IntrinsicWidth { get; private set; }

		public int IntrinsicHeight { get; private set; }

		public void SetIntrinsic(int width, int height)
		{
			IntrinsicWidth = width;
			IntrinsicHeight = height;
		}
	}
}
