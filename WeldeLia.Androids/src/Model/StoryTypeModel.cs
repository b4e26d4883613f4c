namespace WeldeLia.Androids.Model
{
	/// <summary>
	/// A story category of the menu.
	/// </summary>
	public class StoryTypeModel : BaseClass
	{
		public StoryTypeModel()
		{
		}

		public string Name { get; set; }
		public string MongoId { get; set; }
		public int IDType { get; set; }
	}
}
