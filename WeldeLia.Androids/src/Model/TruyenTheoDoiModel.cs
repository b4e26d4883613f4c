using System;
using System.Xml.Serialization;

namespace WeldeLia.Androids.Model
{
	/// <summary>
	/// Model for a followed story with its latest chapter and unread counts.
	/// </summary>
	public class TruyenTheoDoiModel:BaseClass
	{
		/// <summary>
		/// Stories with this set are taken by CommonHelper's offline download loop. A public field,
		/// not a property, as on StoryModel.
		/// </summary>
		public bool IsShowActivityIndicator = true;

		public TruyenTheoDoiModel ()
		{
		}
		public string 	StoryMongoID 			{ get; set;}
		public string 	StoryName 				{ get; set;}
		public string 	StoryTitleLastChap 		{ get; set;}
		public string 	StoryImage 				{ get; set;}
		public string 	StoryNameKLastChap 		{ get; set;}
		public string 	UserName 				{ get; set;}
		public DateTime	StoryUpdateTime			{ get; set;}
		public int 	Status 						{ get; set;}
		public int 	SoTruyenTheoDoi 			{ get; set;}
		public int 	TotalRowNotRead 			{ get; set;}
		public string	UrlImageSmall			{ get; set; }
		public string	UrlImageLarge			{ get; set; }
		public int TotalRow 					{ get; set; }
		/// <summary>
		/// Visit count, raised by the reader and kept in the follow file.
		/// </summary>
		public int SoLanXem 					{ get; set; }
		/// <summary>
		/// Names the screens use for the fields above; XmlSerializer skips them.
		/// </summary>
		[XmlIgnore] public string StoryChapterLasted { get { return StoryTitleLastChap; } set { StoryTitleLastChap = value; } }
		[XmlIgnore] public string StoryUrlDetailLasted { get { return StoryNameKLastChap; } set { StoryNameKLastChap = value; } }
		[XmlIgnore] public string NameK { get { return StoryNameKLastChap; } set { StoryNameKLastChap = value; } }
		[XmlIgnore] public string StoryUrlDetail { get { return StoryMongoID; } set { StoryMongoID = value; } }
		[XmlIgnore] public string MongoId { get { return StoryMongoID; } set { StoryMongoID = value; } }
		/// <summary>
		/// There is nothing of its own to release, so disposal is passed straight to BaseClass.
		/// </summary>
		public override void Dispose (bool disposing)
		{
			base.Dispose (disposing);
			if (disposing) {
			}
		}
	}
}
