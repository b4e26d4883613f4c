/*
 * Holds one comment from the comment service, with the commenter's display data and the comment's
 * place in a thread. IdCommentParent "0" marks a top-level comment, and IsChild tells
 * CommentAdapter to indent the row. UserType stores a role code and returns a display label for
 * it.
 */
using System;

namespace WeldeLia.Androids.Model
{
	public class CommentModel :BaseClass
	{
		/// <summary>
		/// A public field, not a property; false means no indent in the list.
		/// </summary>
		public bool IsChild = false;
		/// <summary>
		/// CommentContent returns this text until a value is assigned.
		/// </summary>
		private string commentContent = "Lorem ipsum dolor sit amet, consectetur adipiscing elit:59:, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua:59::59::59:. Ut enim ad minim veniam, quis nostrud exercitation ullamco:59::59: laboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit in voluptate velit esse cillum dolore eu fugiat nulla pariatur. Excepteur sint occaecat cupidatat non proident, sunt in culpa qui officia deserunt mollit anim id est laborum.";
		public CommentModel ()
		{
		}
		public int 		ID 				{ get; set; }
		public string 	MongoId 		{ get; set; }
		public string  	StoryID			{ get; set; }
		public string 	UrlAvatar		{ get; set; }
		public string 	StoryName		{ get; set; }
		public int      TypeID			{ get; set; }
		public string 	LinkUrl 		{ get; set; }
		public string 	UserNameComment { get; set; }
		public string 	UserIdComment 	{ get; set; }
		public string  	IdCommentParent { get; set; }
		public DateTime CommentDatePost { get; set; }
		public string 	CommentContent 	
		{ 
			
			get { return commentContent; }
			set
			{
				commentContent = value;
			}
		}
		public string 	UserLevel { get; set; }
		public string 	UserAvatar { get; set; }
		private string 	_userType = "0";
		/// <summary>
		/// The getter converts while the setter stores the raw code, so reading and writing back
		/// changes the value. Set "2" and it reads "Dịch giả"; write that back and it reads "Dân
		/// đen".
		/// </summary>
		public string UserType { 

			get{return ConvertUserType (_userType);} 
			set{
				_userType = value;
			}
		}
		/// <summary>
		/// Codes "0" to "4" have their own labels. Any other code, null included, gets the same
		/// label as "0".
		/// </summary>
		private string ConvertUserType(string userTypeCode)
		{
			var label = string.Empty;
			switch(userTypeCode)
			{
			case "0":
				label = "Dân đen";
				break;
			case "1":
				label = "VIP";
				break;
			case "2":
				label = "Dịch giả";
				break;
			case "3":
				label = "Editor";
				break;
			case "4":
				label = "Trưởng nhóm";
				break;
			default:
				label = "Dân đen";
				break;

			}
			return label;
		}
		/// <summary>
		/// Only forwards to BaseClass; the disposing branch does nothing.
		/// </summary>
		public override void Dispose (bool disposing)
		{
			base.Dispose (disposing);
			if (disposing) {
			}
		}
	}
}
