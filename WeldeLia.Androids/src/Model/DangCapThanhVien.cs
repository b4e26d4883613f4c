namespace WeldeLia.Androids.Model
{
	/// <summary>
	/// A member's rank as the login service returns it.
	/// </summary>
	public class DangCapThanhVien : BaseClass
	{
		public DangCapThanhVien()
		{
		}

		public int SoThuTu { get; set; }
		public string DangCapName { get; set; }
		public int TriKinhNghiem { get; set; }
		public int CongHienYeuCau { get; set; }
	}
}
