/*
 * Fixed values shared across the app: two ad counts, web page addresses, the service root and the
 * service endpoints built on it, local XML file names, and a fixed emoticon list. Addresses with
 * bracketed [Name] parts are templates that need their values filled in before use.
 */
using System.Collections.Generic;
using WeldeLia.Androids.Model;

namespace WeldeLia.Androids.Helpers
{
	public static class ConstHelper
	{
		/// <summary>
		/// Plain counts; the one named for after skipping ads, 16, is twice the other, 8.
		/// </summary>
		public const int NUMBER_OF_SHOW_TO_SHOW_ADS = 8;
		public const int NUMBER_OF_SHOW_TO_SHOW_ADS_AFTER_CLICK_SKIPADS = 16;
		/// <summary>
		/// The site root. QUEN_MAT_KHAU and DANG_KY are built from it and URL_EXTENSION at compile
		/// time, so changing it changes both pages.
		/// </summary>
		public const string URL_WELDELIA = "http://comicreader.example/";
		public const string URL_EXTENSION = ".html";

		public const string QUEN_MAT_KHAU = URL_WELDELIA + "quenmatkhau" + URL_EXTENSION;
		public const string DANG_KY = URL_WELDELIA + "dangky" + URL_EXTENSION;
		/// <summary>
		/// The service's root address: the WELDELIA_SERVICE_ROOT setting, else the address the code names.
		/// </summary>
		public static readonly string ServiceRoot = System.Environment.GetEnvironmentVariable("WELDELIA_SERVICE_ROOT") ?? "http://api.comicreader.example/";

		/// <summary>
		/// Static fields are set in the order written, so ServiceRoot must stay above every field
		/// built from it. If it moved below, those fields would be built from null and lose the
		/// root.
		/// </summary>
		public static readonly string UPDATE_VERSION = ServiceRoot + "updateversion_pro.xml";
		public static readonly string ADMOBS_SERVICE = ServiceRoot + "admodserviceweldelia.xml";
		/// <summary>
		/// File names only, with no folder; CommonHelper.XmlReadingFollowFilePath joins this one to
		/// the Library folder.
		/// </summary>
		public const string FOLLOW_STORY_XML_FILE = "FollowStory.xml";
		public const string BOOKMARK_STORIES = "BookmarkStory.xml";
		public const string SETTING_GENERAL = "SettingGeneral.xml";
		public const string ALL_REMEMBER_INFO_LOGIN = "InfoLogin.xml";
		public const string MENU_CATEGORY = "MenuCategory.xml";

		#region Services

		/// <summary>
		/// All service calls target one endpoint and pick the operation with the op query value;
		/// the bracketed placeholders are filled in by DownloadXmlHelper.
		/// </summary>
		public static readonly string UrlApiWeldeLiaGetTopStory = ServiceRoot + "services.asmx?op=getTopStory&iPageSize=[iPageSize]&iPage=[iPage]";
		public static readonly string UrlApiWeldeLiaGetStoryByStatus = ServiceRoot + "services.asmx?op=GetStoryByStatus&iIsFull=[iIsFull]&iPageSize=[iPageSize]&iPage=[iPage]";
		public static readonly string UrlApiWeldeLiaGetDetailStory = ServiceRoot + "services.asmx?op=GetDetailStory&MongoId=[MongoId]";
		/// <summary>
		/// No placeholder here: the chapter name is appended straight after sNameK=.
		/// </summary>
		public static readonly string UrlApiWeldeLiaGetChapByNameK = ServiceRoot + "services.asmx?op=GetChapByNameK&sNameK=";
		public static readonly string UrlApiWeldeLiaUpdateTruyenTheoDoiStatus = ServiceRoot + "services.asmx?op=UpdateTruyenTheoDoiStatus&SUserName=[SUserName]&SCHotTruyen=[SCHotTruyen]";
		public static readonly string UrlApiWeldeLiaGetNotificationByUser = ServiceRoot + "services.asmx?op=getNotificationByUser&SUserName=[SUserName]&iPage=[iPage]&iPageSize=[iPageSize]";
		/// <summary>
		/// Carries no query value beyond op.
		/// </summary>
		public static readonly string UrlApiWeldeLiaGetLogin = ServiceRoot + "services.asmx?op=UserLogin";
		/// <summary>
		/// The download worker uses this with the queued chapter's MongoId.
		/// </summary>
		public static readonly string UrlApiWeldeLiaGetDetailChapter = ServiceRoot + "services.asmx?op=GetDetailChapter&MongoId=[MongoId]";
		/// <summary>
		/// CommonHelper.SetFollowStateOnServer uses this with Status "1" or "0".
		/// </summary>
		public static readonly string UrlApiWeldeLiaTheoDoiTruyen = ServiceRoot + "services.asmx?op=TheoDoiTruyen&SStoryID=[SStoryID]&SUserID=[SUserID]&Status=[Status]";
		public static readonly string UrlApiWeldeLiagetTruyenTheoDoi = ServiceRoot + "services.asmx?op=getTruyenTheoDoi&SUser=[SUser]&iPageSize=[iPageSize]&iPage=[iPage]";
		public static readonly string UrlApiWeldeLiaGetListComment = ServiceRoot + "services.asmx?op=GetListComment&SChapID=[SChapID]&iPageSize=[iPageSize]&iPage=[iPage]";
		public static readonly string UrlApiWeldeLiaGetPostComment = ServiceRoot + "services.asmx?op=PostComment&SUserID=[SUserID]&SIDPost=[SIDPost]&SPostName=[SPostName]&SUserName=[SUserName]&SContent=[SContent]&SIDParent=[SIDParent]";
		public static readonly string UrlApiWeldeLiaFindStoryByKeyword = ServiceRoot + "services.asmx?op=findStoryByKeyword&KeyWords=[KeyWords]";
		/// <summary>
		/// CommonHelper.ApiDownloadCate returns this address unchanged.
		/// </summary>
		public static readonly string UrlApiWeldeLiaGetAllCategory = ServiceRoot + "services.asmx?op=GetAllCategory";
		public static readonly string UrlApiWeldeLiaGetStoryInCategory = ServiceRoot + "services.asmx?op=GetStoryInCategory&SCategoryID=[SCategoryID]&SPageSize=[SPageSize]&SPage=[SPage]";


		#endregion
      
		/// <summary>
		/// Has 35 entries; the first argument is always 0, and the second counts 1 to 35 in list
		/// order. readonly fixes the list reference, but the list itself can still be changed.
		/// </summary>
		public static readonly List<Emotion> AllEmotions = new List<Emotion>
		{
			new Emotion(0, "1", ":112:"),
			new Emotion(0, "2", ":124:"),
			new Emotion(0, "3", ":113:"),
			new Emotion(0, "4", ":89:"),
			new Emotion(0, "5", ":th_4:"),
			new Emotion(0, "6", ":th_8:"),
			new Emotion(0, "7", ":59:"),
			new Emotion(0, "8", ":cuoi_tru:"),
			new Emotion(0, "9", ":cuot_vatva:"),
			new Emotion(0, "10", ":full:"),
			new Emotion(0, "11", ":027:"),
			new Emotion(0, "12", ":029:"),
			new Emotion(0, "13", ":roft:"),
			new Emotion(0, "14", ":018:"),
			new Emotion(0, "15", ":038:"),
			new Emotion(0, "16", ":045:"),
			new Emotion(0, "17", ":trom:"),
			new Emotion(0, "18", ":035:"),
			new Emotion(0, "19", ":tetua:"),
			new Emotion(0, "20", ":tungtung:"),
			new Emotion(0, "21", ":1:"),
			new Emotion(0, "22", ":011:"),
			new Emotion(0, "23", ":chetlang:"),
			new Emotion(0, "24", ":dead:"),
			new Emotion(0, "25", ":6:"),
			new Emotion(0, "26", ":sad:"),
			new Emotion(0, "27", ":041:"),
			new Emotion(0, "28", ":051:"),
			new Emotion(0, "29", ":die:"),
			new Emotion(0, "30", ":hoho:"),
			new Emotion(0, "31", ":00:"),
			new Emotion(0, "32", ":032:"),
			new Emotion(0, "33", ":stress:"),
			new Emotion(0, "34", ":021:"),
			new Emotion(0, "35", ":054:")
		};

	}
}
