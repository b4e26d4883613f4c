using System;
using System.IO;
using System.Threading.Tasks;

namespace WeldeLia.Androids.Helpers
{
	public static class DownloadHelper
	{
		/// <summary>
		/// Downloads the image at url straight into the file at path, whose folder must exist.
		/// Returns false when the download fails; a partly written file is then removed.
		/// </summary>
		public static async Task<bool> DownloadImageFromUrl(string url, string path)
		{
			try
			{
				using (var webClient = new WebClientHelper())
				{
					await webClient.DownloadFileTaskAsync(new Uri(url), path);
				}
				return true;
			}
			catch (Exception)
			{
				if (File.Exists(path))
					File.Delete(path);
				return false;
			}
		}
	}
}
