namespace WeldeLia.Androids.Model
{
	/// <summary>
	/// One advert entry of the ads settings file.
	/// </summary>
	public class AdsModel : BaseClass
	{
		public AdsModel()
		{
		}

		public bool Display { get; set; }
		public string AccountID { get; set; }
		public string OSID { get; set; }
		public string OSName { get; set; }
		public string AdMobIDBanner { get; set; }
		public string AdMobIDFull { get; set; }
		public string NameAd { get; set; }
		public string FbIDBanner { get; set; }
		public string FbIDFull { get; set; }
	}
}
