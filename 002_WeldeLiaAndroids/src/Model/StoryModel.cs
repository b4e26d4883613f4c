using System;

namespace WeldeLia.Androids.Model
{
	/// <summary>
	/// New stories start with the activity indicator shown and marked as read.
	/// </summary>
	public class StoryModel :BaseClass
	{
		/// <summary>
		/// A public field, not a property, so bindings that read properties do not see it.
		/// </summary>
		public bool IsShowActivityIndecator = true;

		public StoryModel()
		{
			IsNotRead = false;
		}
		#region Properties

		public string MongoId { get; set; }
		public  bool IsFull { get; set; }
		public  bool IsNotRead { get; set; }
		public  string StoryName { get; set; }
		public  string StoryTitleLastChap { get; set; }

		public  string LastChapterId { get; set; }
		public  string NameKLastChap { get; set; }
		public  string StoryView { get; set; }
		public  string StoryImage { get; set; }

		public  string StoryLinkImageSmall { get; set; }

		public  string StoryLinkImageLarge { get; set; }
		public DateTime StoryUpdateTime { get; set; }

		#endregion
		public override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing)
			{
			}
		}
	}
}
