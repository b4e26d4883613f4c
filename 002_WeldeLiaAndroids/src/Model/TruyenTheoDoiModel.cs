using System;
using WeldeLia.Library;

namespace WeldeLia.Androids.Model
{
	/// <summary>
	/// Model for a followed story with its latest chapter and unread counts.
	/// </summary>
	public class TruyenTheoDoiModel:BaseClass
	{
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
