using System.Collections.Generic;

namespace WeldeLia.Androids.Model
{
	/// <summary>
	/// A chapter loaded for reading: its id, title, story and pages.
	/// </summary>
	public class ChapterModel : BaseClass
	{
		public ChapterModel()
		{
		}

		public string MongoId { get; set; }
		public string Name { get; set; }
		public string StoryId { get; set; }
		public List<ChapterDetailModel> ChapterDetailItems { get; set; }
	}
}
