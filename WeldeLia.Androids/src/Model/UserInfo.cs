/*
 * Holds the data about the logged-in user that the login service returns. LoginActivity stores it
 * in CommonHelper.UserInfo, and PostCommentActivity reads its UserId and UserName from there to
 * post comments under that account.
 */
namespace WeldeLia.Androids.Model
{
	/// <summary>
	/// The logged-in user as the login service returns it.
	/// </summary>
	public class UserInfo : BaseClass
	{
		public UserInfo()
		{
		}

		public string UserId { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }
		public string UrlAvatar { get; set; }
		public string Avatar { get; set; }
		public string BirthDay { get; set; }
		public string Phone { get; set; }
		public DangCapThanhVien DangCap { get; set; }
		public int KinhNghiem { get; set; }
		public int TotalKinhNghiem { get; set; }
		public int Active { get; set; }
		public string DanhHieu { get; set; }
		public int CongHien { get; set; }
		public int UserType { get; set; }
		public string NhomDich { get; set; }
		public string NhomDichID { get; set; }
	}
}
