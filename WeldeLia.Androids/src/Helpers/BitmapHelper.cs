using System.IO;
using System.Threading.Tasks;

namespace WeldeLia.Androids.Helpers
{
	public static class BitmapHelper
	{
		/// <summary>
		/// Writes the image bytes to path, creating its folder first.
		/// </summary>
		public static async Task SaveImageFromByteArray(string path, byte[] data)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
			{
				await stream.WriteAsync(data, 0, data.Length);
			}
		}
	}
}
