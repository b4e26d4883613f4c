using System;

namespace WeldeLia.Androids.Model
{
	/// <summary>
	/// A chapter read, with the row reached and when it was last read.
	/// </summary>
	public class HistoryModel : BaseClass
	{
		public HistoryModel()
		{
		}

		public string StoryId { get; set; }
		public string StoryName { get; set; }
		public string ChapterId { get; set; }
		public string ChapterName { get; set; }
		public int BookmarkRow { get; set; }
		public DateTime LastUpdateDate { get; set; }
	}
}
