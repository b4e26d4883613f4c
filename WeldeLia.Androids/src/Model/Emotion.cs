namespace WeldeLia.Androids.Model
{
	/// <summary>
	/// An emoticon: Name is the code typed in comment text, Icon its key, and Position where it
	/// sits in a comment (the comment adapter moves it while it rewrites the text).
	/// </summary>
	public class Emotion : BaseClass
	{
		public Emotion(int position, string icon, string name)
		{
			Position = position;
			Icon = icon;
			Name = name;
		}

		public int Position { get; set; }
		public string Icon { get; private set; }
		public string Name { get; private set; }
	}
}
