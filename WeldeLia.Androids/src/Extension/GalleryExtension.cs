using Android.Content;
using Android.Util;
using Android.Widget;

namespace WeldeLia.Androids.Extension
{
	/// <summary>
	/// The reader's gallery: one chapter page per item, declared in the ChapterDetail layout.
	/// </summary>
	public class GalleryExtension : Gallery
	{
		public GalleryExtension(Context context) : base(context)
		{
		}

		public GalleryExtension(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}
}
