// Stand-in for Android.Graphics: bitmaps are really decoded (StbImageSharp) so sizes are real;
// drawing on a Canvas is a plain no-op, as there is no screen here.
using System;
using System.IO;
using System.Threading.Tasks;
using StbImageSharp;

namespace Android.Graphics
{
	public partial struct Color
	{
		public byte A, R, G, B;
		public Color(int r, int g, int b) : this(r, g, b, 255) { }
		public Color(int r, int g, int b, int a) { R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a; }
		public static Color Rgb(int r, int g, int b) => new Color(r, g, b);
		public static Color Argb(int a, int r, int g, int b) => new Color(r, g, b, a);
		public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;
		public static Color White => new Color(255, 255, 255);
		public static Color Black => new Color(0, 0, 0);
		public static Color Transparent => new Color(0, 0, 0, 0);
		public static Color DarkOrange => new Color(255, 140, 0);
		public static Color Gray => new Color(136, 136, 136);
		public static Color Red => new Color(255, 0, 0);
		public static Color ParseColor(string s)
		{
			// Only hex strings are read here: a colour name such as "red", which Android accepts,
			// throws FormatException, and the leading # is optional rather than required.
			var v = Convert.ToUInt32(s.TrimStart('#'), 16);
			if (s.Length <= 7) v |= 0xFF000000;
			return new Color((int)((v >> 16) & 255), (int)((v >> 8) & 255), (int)(v & 255), (int)(v >> 24));
		}
		public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
	}

	public partial class Point : Java.Lang.Object
	{
		public int X, Y;
		public Point() { }
		public Point(int x, int y) { X = x; Y = y; }
	}

	public partial class Rect : Java.Lang.Object
	{
		public int Left, Top, Right, Bottom;
		public Rect() { }
		public Rect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public int Width() => Right - Left;
		public int Height() => Bottom - Top;
	}

	public partial class RectF : Java.Lang.Object
	{
		public float Left, Top, Right, Bottom;
		public RectF(Rect r) { Left = r.Left; Top = r.Top; Right = r.Right; Bottom = r.Bottom; }
	}

	public partial class Typeface : Java.Lang.Object
	{
		public TypefaceStyle Style { get; }
		Typeface(TypefaceStyle style) { Style = style; }
		public static readonly Typeface Default = new Typeface(TypefaceStyle.Normal);
		public static readonly Typeface DefaultBold = new Typeface(TypefaceStyle.Bold);
	}

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

	public partial class PorterDuff : Java.Lang.Object
	{
		public sealed partial class Mode : Java.Lang.Object
		{
			public static readonly Mode SrcIn = new Mode();
			public static readonly Mode SrcOver = new Mode();
		}
	}

	public partial class Xfermode : Java.Lang.Object { }

	public partial class PorterDuffXfermode : Xfermode
	{
		public PorterDuffXfermode(PorterDuff.Mode mode) { }
	}

	public partial class Paint : Java.Lang.Object
	{
		public bool AntiAlias { get; set; }
		public Color Color { get; set; }
		public Xfermode SetXfermode(Xfermode mode) => mode;
	}

	/// <summary>Nothing is drawn: there is no screen in this stand-in.</summary>
	public partial class Canvas : Java.Lang.Object
	{
		public Canvas(Bitmap bitmap) { }
		public void DrawARGB(int a, int r, int g, int b) { }
		public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) { }
		public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) { }
		public void DrawBitmap(Bitmap bitmap, Matrix matrix, Paint paint) { }
		public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) { }
	}

	public partial class Matrix : Java.Lang.Object
	{
		public float ScaleX = 1, ScaleY = 1;
		public bool PostScale(float sx, float sy) { ScaleX *= sx; ScaleY *= sy; return true; }
		public void SetScale(float sx, float sy) { ScaleX = sx; ScaleY = sy; }
	}

	public partial class Bitmap : Java.Lang.Object
	{
		public int Width { get; }
		public int Height { get; }
		public bool IsRecycled { get; private set; }

		public Bitmap(int width, int height) { Width = width; Height = height; }

		public partial class Config : Java.Lang.Object
		{
			public static readonly Config Argb8888 = new Config();
			public static readonly Config Rgb565 = new Config();
		}

		public partial class CompressFormat : Java.Lang.Object
		{
			public static readonly CompressFormat Jpeg = new CompressFormat();
			public static readonly CompressFormat Png = new CompressFormat();
		}

		public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);

		/// <summary>
		/// Only the matrix scale is used: source, x, y, filter and any rotation are ignored, and
		/// the result holds a size but no pixels, unlike Android, which copies the transformed
		/// pixels.
		/// </summary>
		public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
			=> new Bitmap(Math.Max(1, (int)(width * (m?.ScaleX ?? 1))), Math.Max(1, (int)(height * (m?.ScaleY ?? 1))));

		public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight);

		public void Recycle() { IsRecycled = true; }

		public override string ToString() => $"bitmap {Width}x{Height}";
	}

	public static partial class BitmapFactory
	{
		public partial class Options : Java.Lang.Object
		{
			public Bitmap.Config InPreferredConfig { get; set; }
			public bool InJustDecodeBounds { get; set; }
			public bool InDither { get; set; }
			public bool InPurgeable { get; set; }
			public bool InInputShareable { get; set; }
			public int InSampleSize { get; set; } = 1;
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
		}

		public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => DecodeByteArray(data, offset, length, null);

		public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options options)
		{
			try
			{
				using (var stream = new MemoryStream(data, offset, length))
					return Decode(stream, options);
			}
			catch
			{
				return null;
			}
		}

		public static Task<Bitmap> DecodeByteArrayAsync(byte[] data, int offset, int length, Options options)
			=> Task.Run(() => DecodeByteArray(data, offset, length, options));

		public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);

		public static Bitmap DecodeFile(string pathName, Options options)
		{
			try
			{
				using (var stream = File.OpenRead(pathName))
					return Decode(stream, options);
			}
			catch
			{
				return null;
			}
		}

		public static Task<Bitmap> DecodeFileAsync(string pathName, Options options) => Task.Run(() => DecodeFile(pathName, options));

		/// <summary>
		/// Undecodable data throws here because nothing catches it, unlike Android, which returns
		/// null.
		/// </summary>
		public static Bitmap DecodeStream(Stream stream) => Decode(stream, null);

		static Bitmap Decode(Stream stream, Options options)
		{
			if (options != null && options.InJustDecodeBounds)
			{
				var info = ImageInfo.FromStream(stream);
				if (info == null) return null;
				options.OutWidth = info.Value.Width;
				options.OutHeight = info.Value.Height;
				return null;
			}
			var image = ImageResult.FromStream(stream, ColorComponents.RedGreenBlueAlpha);
			// InSampleSize is used as given, unlike Android, which rounds it down to a power of
			// two, and OutWidth and OutHeight keep the full image size, where Android reports the
			// sampled size: a 1000 px wide image with sample 3 gives 333 here and 500 on Android.
			var sample = Math.Max(1, options?.InSampleSize ?? 1);
			if (options != null) { options.OutWidth = image.Width; options.OutHeight = image.Height; }
			return new Bitmap(Math.Max(1, image.Width / sample), Math.Max(1, image.Height / sample));
		}
	}
}

namespace Android.Graphics.Drawables
{
	public partial class Drawable : Java.Lang.Object
	{
		/// <summary>The resource name it came from, shown on the printed screen.</summary>
		public string Name { get; set; }
		/// <summary>
		/// Android's base Drawable reports -1 here, not 1.
		/// </summary>
		public virtual int IntrinsicWidth => 1;
		public virtual int IntrinsicHeight => 1;
		public override string ToString() => Name ?? GetType().Name;
	}

	public partial class BitmapDrawable : Drawable
	{
		public BitmapDrawable() { }
		public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
		public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap) { Bitmap = bitmap; }
		public Bitmap Bitmap { get; }
		public override int IntrinsicWidth => Bitmap?.Width ?? -1;
		public override int IntrinsicHeight => Bitmap?.Height ?? -1;
		public override string ToString() => Name ?? Bitmap?.ToString() ?? "bitmap";
	}

	public partial class ColorDrawable : Drawable
	{
		public ColorDrawable(Color color) { Color = color; }
		public Color Color { get; }
	}
}
