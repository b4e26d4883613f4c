/*
 * Describes one story as the service sends it, plus alias properties for the screens that
 * XmlSerializer leaves out. It also holds a public indicator flag.
 */
using System;
using System.Xml.Serialization;

namespace WeldeLia.Androids.Model
{
	public class StoryModel :BaseClass
	{
		/// <summary>
		/// A public field rather than a property, and it starts out true.
		/// </summary>
		public bool IsShowActivityIndicator = true;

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
		/// <summary>
		/// A DateTime, unlike the other fields, which are strings and flags.
		/// </summary>
		public DateTime StoryUpdateTime { get; set; }

		/// <summary>
		/// Names the screens use for the fields above; XmlSerializer skips them.
		/// </summary>
		[XmlIgnore] public string Name { get { return StoryName; } set { StoryName = value; } }
		[XmlIgnore] public string Image { get { return StoryImage; } set { StoryImage = value; } }
		[XmlIgnore] public string UpdatedChapter { get { return StoryTitleLastChap; } set { StoryTitleLastChap = value; } }
		[XmlIgnore] public string StoryLatestChapterURL { get { return NameKLastChap; } set { NameKLastChap = value; } }
		/// <summary>
		/// Reads and writes MongoId, so setting it changes the story's id.
		/// </summary>
		[XmlIgnore] public string StoryDetailURL { get { return MongoId; } set { MongoId = value; } }
		/// <summary>
		/// Has no setter; IsFull true gives "Đã hoàn thành", false gives "Đang tiến hành".
		/// </summary>
		[XmlIgnore] public string Status { get { return IsFull ? "Đã hoàn thành" : "Đang tiến hành"; } }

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
