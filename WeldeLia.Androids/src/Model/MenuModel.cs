/*
 * A menu entry with an id, a type, an icon given as a resource id or text, a name, a MongoId and a
 * public IsLogging flag.
 */
namespace WeldeLia.Androids.Model
{
	public class MenuModel : BaseClass
	{
		public bool IsLogging;

		public MenuModel()
		{
		}

		public int ID
		{
			set;
			get;
		}

		public string Type
		{
			get;
			set;
		}

		public int IconResourceId
		{
			get;
			set;
		}

		public string Icon
		{
			get;
			set;
		}

		public string Name
		{
			set;
			get;
		}
        public string MongoId
        {
            set;
            get;
        }
	}
}
