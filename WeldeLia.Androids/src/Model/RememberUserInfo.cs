namespace WeldeLia.Androids.Model
{
	/// <summary>
	/// Login details kept in InfoLogin.xml; the statuses are "1" or "0".
	/// </summary>
	public class RememberUserInfo : BaseClass
	{
		public RememberUserInfo(string username, string password, string statusRemember, string statusStayin)
		{
			Username = username;
			Password = password;
			StatusRemember = statusRemember;
			StatusStayin = statusStayin;
		}

		public string Username { get; set; }
		public string Password { get; set; }
		public string StatusRemember { get; set; }
		public string StatusStayin { get; set; }
	}
}
