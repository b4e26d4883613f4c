/*
 * Holds one notification for the logged-in user: its owner, creation time, heading and text,
 * whether it has been read, and the commenter's name.
 */
using System;

namespace WeldeLia.Androids.Model
{
	/// <summary>
	/// A notification for the logged-in user.
	/// </summary>
	public class NotifyModel : BaseClass
	{
		public NotifyModel()
		{
		}

		public string UserID { get; set; }
		public string UserName { get; set; }
		public DateTime DateCreate { get; set; }
		public string Heading { get; set; }
		public string ContentNotification { get; set; }
		public bool IsRead { get; set; }
		public string UserNameComment { get; set; }
	}
}
