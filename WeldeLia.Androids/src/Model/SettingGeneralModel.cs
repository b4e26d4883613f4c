using System;

namespace WeldeLia.Androids.Model
{
	/// <summary>
	/// Reading options kept in SettingGeneral.xml. The defaults are the ones used when the file
	/// lacks a value; isActive picks vertical (list) reading, false the gallery.
	/// </summary>
	public class SettingGeneralModel : BaseClass
	{
		public SettingGeneralModel(bool isActive)
		{
			IsVerticalDirection = isActive;
			IsAnimated = true;
			IsTheme1 = true;
			IsShowMessageFixVNPTNetwork = false;
			Brightness = 20;
			LastVisited = DateTime.Now;
		}

		public bool IsVerticalDirection { get; set; }
		public bool IsAnimated { get; set; }
		public bool IsTheme1 { get; set; }
		public bool IsShowMessageFixVNPTNetwork { get; set; }
		public int Brightness { get; set; }
		public DateTime LastVisited { get; set; }
	}
}
