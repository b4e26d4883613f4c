namespace WeldeLia.Androids.Model
{
	/// <summary>
	/// A chapter the reader marked, with the row to scroll back to.
	/// </summary>
	public class BookmarkModel : BaseClass
	{
		public BookmarkModel()
		{
		}

		public string StoryId { get; set; }
		public string StoryName { get; set; }
		public string ChapterId { get; set; }
		public string ChapterName { get; set; }
		public int BookmarkRow { get; set; }
	}
}
