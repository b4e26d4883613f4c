/*
 * Carries one page of a chapter as the service returns it, and rewrites its image address each
 * time the address is read.
 */
using System;
using System.Text.RegularExpressions;
using Android.Support.V4.View;
using WeldeLia.Androids.Helpers;

namespace WeldeLia.Androids.Model
{
	public class ChapterDetailModel : BaseClass
	{
		#region Properties
		public string MongoId { get; set; }
		/// <summary>
		/// DownloadAllImagesToOfflineLocal names files by Position; the other page loops name them
		/// by ChapNumber.
		/// </summary>
		public int Position { get; set; }
		public string ChapNumber { get; set; }
		public string StoryName { get; set; }
		public string ChapTitle { get; set; }

		public string ImagePath { get; set; }

		#endregion

		#region Constructors

		public ChapterDetailModel()
		{
			
		}
		#endregion
		public override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing)
			{
			}
		}
        
		private string imgUrl;
		/// <summary>
		/// The setter stores the raw value; the getter computes the rewrite fresh on every read.
		/// </summary>
		public string ImageUrl
		{
			get
			{
				var url = imgUrl;
				try
				{
					// When Is3GVNPT is on, blogspot addresses go through a converter page that
					// receives the original as urlload.
					if (CommonHelper.Is3GVNPT && !string.IsNullOrEmpty(url) && url.Contains("blogspot.com"))
					{
						url = $"http://admin.comicreader.example/convertl.aspx?urlload={url}";
					}

					if (!string.IsNullOrEmpty(url) &&
					    url.Contains("http://images2-focus-opensocial.googleusercontent.com") ||
					    url.Contains("http://i.imgur.com"))
					{
						// An address ending in "url=X" yields X. Only letters, digits, dots,
						// slashes and colons match, so an inner address with other characters is
						// returned whole.
						var match = Regex.Match(url,
							@"url=([A-Za-z0-9./:]+)$", RegexOptions.IgnoreCase);
						if (match.Success)
						{
							return match.Groups[1].Value;
						}
					}
				}
				catch
				{
					// Any exception returns the address as rewritten so far.
					return url;
				}
				return url;
			}
			set { imgUrl = value; }
		}
	}
}
