/*
 * Fetches story lists, categories, chapter pages, comments, follows and notifications from web
 * endpoints, and keeps the followed-story list in a local XML file. Most download methods follow
 * one pattern: they fill bracketed placeholders in a URL template from their arguments, download
 * the text through a WebClientHelper, and pass any non-empty response to an XmlParser method. An
 * empty response leaves the result null, or false for the yes/no calls. LoadChapterDetail,
 * LoadStoryDetail and GetAllChapterByName chain these downloads using ConstHelper endpoints. The
 * local follow methods all create, read, edit or overwrite one file in the personal "Library"
 * folder, so they share that file's state.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;
using System.Collections.Generic;
using WeldeLia.Androids.Model;
using System.Linq;
using System.Threading.Tasks;

namespace WeldeLia.Androids.Helpers
{
	/// <summary>
	/// Each download method creates and disposes its own WebClientHelper and XmlParser, so calls
	/// share no client or parser. The only field this class declares is the cached chapter used by
	/// LoadChapterDetail.
	/// </summary>
	public class DownloadXmlHelper : BaseClass
	{
		#region Mobile
		public DownloadXmlHelper()
		{

		}
		/// <summary>
		/// Type "0" points the URL at the update list and any other type at the new-story list; the
		/// paging placeholders are filled afterwards.
		/// </summary>
		public async Task<List<StoryModel>> BeginDownloadingForHomeItems(string url, bool isLoadAll = false, string type = "0", string iPageSize = "120", string iPage = "1")
		{
			using (var webClient = new WebClientHelper())
			using (var parser = new XmlParser())
			{
				List<StoryModel> items = null;

				// Every "getTopStory" in the template is replaced. If there is none, only the
				// placeholders change. Example: type "1" with
				// "…/getTopStory?s=[iPageSize]&p=[iPage]" becomes "…/getNewStory?s=120&p=1".
				var requestUrl = (type == "0" ? url.Replace("getTopStory", "getNewStoryUpdate") : url.Replace("getTopStory", "getNewStory")).Replace("[iPageSize]", iPageSize).Replace("[iPage]", iPage);
				var response = await webClient.DownloadStringTaskAsync(requestUrl);

				if (!string.IsNullOrEmpty(response))
				{
					// The false flag here is where GetItemsForFollowStoryFromLocal passes true
					// together with a file path instead of response text.
					items = parser.ParseSoapXmlForHomeItems(response, false);
				}

				return items;
			}
		}
		public async Task<List<StoryModel>> BeginDownloadingForGetStoryByStatus(string url, string iIsFull = "1", string iPageSize = "120", string iPage = "1")
		{
			using (var webClient = new WebClientHelper())
			using (var parser = new XmlParser())
			{
				List<StoryModel> items = null;

				// Fills the full-status flag and paging, then parses with the same home-list
				// parser, so the result has the same StoryModel shape as the home lists.
				var requestUrl = url.Replace("[iIsFull]", iIsFull).Replace("[iPageSize]", iPageSize).Replace("[iPage]", iPage);
				var response = await webClient.DownloadStringTaskAsync(requestUrl);

				if (!string.IsNullOrEmpty(response))
				{
					items = parser.ParseSoapXmlForHomeItems(response, false);
				}

				return items;
			}
		}

		public async Task<List<StoryTypeModel>> BeginDownloadingItemsForGetAllCategory(string url)
		{
			using (var webClient = new WebClientHelper())
			using (var parser = new XmlParser())
			{
				List<StoryTypeModel> items = null;

				// The URL is used as given, with no placeholders filled.
				var response = await webClient.DownloadStringTaskAsync(url);

				if (!string.IsNullOrEmpty(response))
				{
					items = parser.ParseSoapXmlItemsForGetAllCategory(response);
				}

				return items;
			}
		}

		public async Task<List<StoryModel>> BeginDownloadingForGetStoryInCategory(string url, string sCategoryID = "0", string sPageSize = "120", string sPage = "1")
		{
			using (var webClient = new WebClientHelper())
			using (var parser = new XmlParser())
			{
				List<StoryModel> items = null;

				// These placeholders use an "S" prefix ([SPageSize], [SPage]), so a template
				// written with [iPageSize] is left unchanged by this method.
				var requestUrl = url.Replace("[SCategoryID]", sCategoryID).Replace("[SPageSize]", sPageSize).Replace("[SPage]", sPage);
				var response = await webClient.DownloadStringTaskAsync(requestUrl);

				if (!string.IsNullOrEmpty(response))
				{
					items = parser.ParseSoapXmlForHomeItems(response, false);
				}

				return items;
			}
		}

		public async Task<List<ChapterDetailModel>> BeginDownloadingItemsForGetDetailChapter(string url, string mongoId)
		{
			using (var webClient = new WebClientHelper())
			using (var parser = new XmlParser())
			{
				List<ChapterDetailModel> items = null;

				var requestUrl = url.Replace("[MongoId]", mongoId);
				// The raw bytes are decoded as UTF-8 here, so the page text does not depend on the
				// string decoding of WebClientHelper. An empty byte array gives an empty string
				// and therefore a null result.
				var data = await webClient.DownloadDataTaskAsync(requestUrl);
				var response = Encoding.UTF8.GetString(data, 0, data.Length);

				if (!string.IsNullOrEmpty(response))
				{
					items = parser.ParseSoapXmlItemsForGetDetailChapter(response, false);
				}

				return items;
			}
		}

		public async Task<ChapterDetailModel> BeginDownloadingItemsForGetDetailChapterByNameK(string url, string sNameK)
		{
			using (var webClient = new WebClientHelper())
			using (var parser = new XmlParser())
			{
				ChapterDetailModel item = null;

				// The name is appended to the end of the URL with no placeholder and no encoding,
				// so the template must end where the name belongs.
				var requestUrl = url + sNameK;
				var response = await webClient.DownloadStringTaskAsync(requestUrl);
				
				if (!string.IsNullOrEmpty(response))
				{
					item = parser.ParseSoapXmlItemsForGetDetailChapterByNameK(response, false);
				}

				return item;
			}
		}

		public async Task<List<StoryDetailModel>> BeginDownloadingItemsForDescription(string url, string mongoId)
		{
			using (var webClient = new WebClientHelper())
			using (var parser = new XmlParser())
			{
				List<StoryDetailModel> items = null;

				// The story id fills the [MongoId] placeholder. Any other text in the URL is kept
				// as is.
				var requestUrl = url.Replace("[MongoId]", mongoId);
				var response = await webClient.DownloadStringTaskAsync(requestUrl);
				
				if (!string.IsNullOrEmpty(response))
				{
					items = parser.ParseSoapXmlForDescriptionItems(response, false);
				}

				return items;
			}
		}

		public Task<List<StoryDetailModel>> DownloadListStoryDetail(string storyId)
		{
			// Binds the description download to the fixed story-detail endpoint. LoadStoryDetail
			// builds on this method.
			return BeginDownloadingItemsForDescription(ConstHelper.UrlApiWeldeLiaGetDetailStory, storyId);
		}

		/// <summary>
		/// Downloads the categories and keeps them at savePath. When the service gives none or the
		/// download fails, the categories already kept at path are returned (empty if none).
		/// </summary>
		public async Task<List<StoryTypeModel>> DownloadListStoryTypeFromService(string url, string savePath, string path)
		{
			// This parser is used only for the local category file. The download inside the try
			// creates and disposes its own parser.
			using (var parser = new XmlParser())
			{
				// Any exception from the download, the parse or the save is swallowed. If saving
				// fails after a good download, the downloaded list is dropped and the local file
				// is read instead.
				try
				{
					var items = await BeginDownloadingItemsForGetAllCategory(url);
					if (items != null && items.Count > 0)
					{
						parser.WriteXmlForMenuCategory(savePath, items);
						return items;
					}
				}
				catch
				{
				}

				// The fallback reads from path, not savePath, so new downloads are only seen here
				// when both arguments name the same file.
				return parser.GetXmlForMenuCategory(path);
			}
		}

		/// <summary>
		/// The last chapter loaded, given back instead of a new download when the caller asks to
		/// check for existing data.
		/// </summary>
		private ChapterModel loadedChapter;

		/// <summary>
		/// Returns null when the chapter answer gives no pages. The answer names no story, so
		/// StoryId stays null.
		/// </summary>
		public async Task<ChapterModel> LoadChapterDetail(string chapterId, ChapterType type, bool needCheckingExisting = false)
		{
			// The cache is used only when the caller asks for it and the id matches. Example: two
			// calls with ("a", type, true) make one request and return the same object twice.
			if (needCheckingExisting && loadedChapter != null && loadedChapter.MongoId == chapterId)
			{
				return loadedChapter;
			}

			var pages = await BeginDownloadingItemsForGetDetailChapter(ConstHelper.UrlApiWeldeLiaGetDetailChapter, chapterId);
			// Only a null result returns null. An empty page list still yields a chapter with an
			// empty Name and no items.
			if (pages == null)
			{
				return null;
			}

			// The cache is replaced on every download, even when needCheckingExisting is false, so
			// a later checked call can reuse it. The chapter name comes from the first page's
			// ChapTitle.
			loadedChapter = new ChapterModel
			{
				MongoId = chapterId,
				Name = pages.Count > 0 ? pages[0].ChapTitle : string.Empty,
				ChapterDetailItems = pages
			};
			return loadedChapter;
		}

		/// <summary>
		/// The story as a one-item list (empty when there is no id or the service does not know
		/// the story); StoryDetailWithImage also fills the story's picture.
		/// </summary>
		public async Task<List<StoryModel>> LoadStoryDetail(string storyId, StoryType type)
		{
			var result = new List<StoryModel>();
			if (string.IsNullOrEmpty(storyId))
			{
				return result;
			}

			var details = await DownloadListStoryDetail(storyId);
			// Only the first detail entry is used, and an entry with an empty StoryName is treated
			// as no story.
			if (details == null || details.Count == 0 || string.IsNullOrEmpty(details[0].StoryName))
			{
				return result;
			}

			var story = new StoryModel { MongoId = storyId, Name = details[0].StoryName };
			// With StoryDetail, the story carries only its id and name, and the image fields stay
			// unset.
			if (type == StoryType.StoryDetailWithImage)
			{
				story.StoryImage = details[0].StoryImage;
				story.StoryLinkImageSmall = details[0].StoryLinkImageSmall;
				story.StoryLinkImageLarge = details[0].StoryLinkImageLarge;
			}
			result.Add(story);
			return result;
		}

		/// <summary>
		/// The pages of the chapter with this NameK: the chapter is looked up by NameK, then its
		/// pages are downloaded. Returns null when the chapter is not found.
		/// </summary>
		public async Task<List<ChapterDetailModel>> GetAllChapterByName(string nameK)
		{
			// Two requests in order: the NameK lookup supplies the MongoId that the page download
			// needs.
			var chapter = await BeginDownloadingItemsForGetDetailChapterByNameK(ConstHelper.UrlApiWeldeLiaGetChapByNameK, nameK);
			if (chapter == null || string.IsNullOrEmpty(chapter.MongoId))
			{
				return null;
			}

			return await BeginDownloadingItemsForGetDetailChapter(ConstHelper.UrlApiWeldeLiaGetDetailChapter, chapter.MongoId);
		}

		public async Task<bool> SetItemsForFollowStoryServer(string url, string sStoryID, string sUserID, string status)
		{
			using (var webClient = new WebClientHelper())
			using (var parser = new XmlParser())
			{
				// The values are substituted without URL encoding. The parsed response decides the
				// result, and an empty response gives false.
				var requestUrl = url.Replace("[SStoryID]", sStoryID).Replace("[SUserID]", sUserID).Replace("[Status]", status);
				var response = await webClient.DownloadStringTaskAsync(requestUrl);
				
				if (!string.IsNullOrEmpty(response))
				{
					return parser.ParseSoapXmlForTheoDoiTruyen(response, false);
				}

				return false;
			}
		}

		/// <summary>
		/// By default it asks for up to 10000 items in one page, so a single call returns the whole
		/// list unless the server caps the page.
		/// </summary>
		public async Task<List<TruyenTheoDoiModel>> GetFollowItemsFromServer(string url, string sUser, string iPageSize = "10000", string iPage = "1")
		{
			using (var webClient = new WebClientHelper())
			using (var parser = new XmlParser())
			{
				List<TruyenTheoDoiModel> items = null;

				var requestUrl = url.Replace("[SUser]", sUser).Replace("[iPageSize]", iPageSize).Replace("[iPage]", iPage);
				var response = await webClient.DownloadStringTaskAsync(requestUrl);
				
				if (!string.IsNullOrEmpty(response))
				{
					items = parser.ParseSoapXmlForGetTruyenTheoDoi(response, false);
				}

				return items;
			}
		}

		public async Task<bool> UpdateStatusFollowStoryToServer(string updateUrl, string sUserName, string sStoryID)
		{
			using (var webClient = new WebClientHelper())
			using (var parser = new XmlParser())
			{
				// The story id fills the [SCHotTruyen] placeholder.
				var requestUrl = updateUrl.Replace("[SUserName]", sUserName).Replace("[SCHotTruyen]", sStoryID);
				var response = await webClient.DownloadStringTaskAsync(requestUrl);

				if (!string.IsNullOrEmpty(response))
				{
					return parser.ParseSoapXmlForUpdateStatusFollowStory(response, false);
				}

				return false;
			}
		}

		public List<StoryModel> GetItemsForFollowStoryFromLocal()
		{
			var followFile = Path.Combine(CommonHelper.GetPathPersonalFolder("Library"), ConstHelper.FOLLOW_STORY_XML_FILE);

			try
			{
				// A missing file and a failed read both return null, so callers cannot tell them
				// apart. The file path is given to the parser with the true flag.
				if (File.Exists(followFile))
				{
					using (var parser = new XmlParser())
						return parser.ParseSoapXmlForHomeItems(followFile, true);
				}
			}
			catch
			{
				return null;
			}
			finally
			{ }

			return null;
		}

		/// <summary>
		/// Returns true when the file does not exist, because there is nothing to remove, and
		/// false when the file could not be read or saved.
		/// </summary>
		public bool RemoveItemForFollowStoryLocal(StoryModel story)
		{
			var followFile = Path.Combine(CommonHelper.GetPathPersonalFolder("Library"), ConstHelper.FOLLOW_STORY_XML_FILE);
			try
			{
				// The parser's own result is returned when the file exists. A missing file counts
				// as success.
				if (File.Exists(followFile))
				{

					using (var parser = new XmlParser())
					{
						return parser.RemoveFromSoapXmlForFollowStory(followFile, story);
					}
				}
			}
			catch
			{
				return false;
			}

			return true;
		}

		public bool SetItemForFollowStoryLocal(StoryModel story)
		{
			var followFile = Path.Combine(CommonHelper.GetPathPersonalFolder("Library"), ConstHelper.FOLLOW_STORY_XML_FILE);
			try
			{
				// A new file starts as an envelope with one empty Story element and the image-link
				// elements, the same shape SetAllItemsForFollowStoryLocal writes. The parser then
				// adds the story to it.
				if (!File.Exists(followFile))
				{
					var emptyFollowXml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body><getTopStoryResponse xmlns=\"http://tempuri.org/\"><getTopStoryResult><ListStories><Story></Story></ListStories><StoryLinkImageSmall>http://admin.weldelia.example/Pictures/Truyen/Small</StoryLinkImageSmall><StoryLinkImageLarge>http://admin.weldelia.example/Pictures/Truyen/Large</StoryLinkImageLarge></getTopStoryResult></getTopStoryResponse></soap:Body></soap:Envelope>";
					File.WriteAllText(followFile, emptyFollowXml, Encoding.UTF8);
				}

				using (var parser = new XmlParser())
				{
					return parser.SetSoapXmlForFollowStory(followFile, story);
				}
			}
			catch
			{
				return false;
			}
		}

		public bool SetAllItemsForFollowStoryLocal(List<StoryModel> stories)
		{
			// A null or empty list returns true without touching the file, so an existing follow
			// list is not cleared.
			if (stories != null && stories.Count > 0)
			{
				var followFile = Path.Combine(CommonHelper.GetPathPersonalFolder("Library"), ConstHelper.FOLLOW_STORY_XML_FILE);

				try
				{
					var xmlHead = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body><getTopStoryResponse xmlns=\"http://tempuri.org/\"><getTopStoryResult><ListStories>";
					// The image link bases for the whole file come from the first story only.
					var xmlTail = $"</ListStories><StoryLinkImageSmall>{SecurityElement.Escape(stories[0].StoryLinkImageSmall)}</StoryLinkImageSmall><StoryLinkImageLarge>{SecurityElement.Escape(stories[0].StoryLinkImageLarge)}</StoryLinkImageLarge></getTopStoryResult></getTopStoryResponse></soap:Body></soap:Envelope>";

					// The document is built by string concatenation: the head, one Story element
					// per item, then the tail.
					var xml = xmlHead;

					foreach (var story in stories)
					{
						if (story.StoryName != null)
						{
							// "&", "'" and '"' in names and titles are rewritten or dropped, and
							// every value is escaped as it is written. "&&" is replaced before "&"
							// so it becomes a single "and" instead of "andand". This edits the
							// caller's StoryModel objects in place.
							if (story.StoryName.Contains("&"))
							{
								story.StoryName = story.StoryName.Replace("&&", "and").Replace("&", "and");
							}
							if (story.StoryName.Contains("'"))
							{
								story.StoryName = story.StoryName.Replace("'", string.Empty);
							}
							if (story.StoryName.Contains("\""))
							{
								story.StoryName = story.StoryName.Replace("\"", string.Empty);
							}
						}
						if (story.StoryTitleLastChap != null)
						{
							if (story.StoryTitleLastChap.Contains("&"))
							{
								story.StoryTitleLastChap = story.StoryTitleLastChap.Replace("&&", "and").Replace("&", "and");
							}
							if (story.StoryTitleLastChap.Contains("'"))
							{
								story.StoryTitleLastChap = story.StoryTitleLastChap.Replace("'", string.Empty);
							}
							if (story.StoryTitleLastChap.Contains("\""))
							{
								story.StoryTitleLastChap = story.StoryTitleLastChap.Replace("\"", string.Empty);
							}
						}

						// An IsFull value other than true is written as "0". A null LastChapterId
						// or StoryView is written as "0".
						xml += $"<Story><MongoId>{SecurityElement.Escape(story.MongoId)}</MongoId><StoryName>{SecurityElement.Escape(story.StoryName)}</StoryName><StoryImage>{SecurityElement.Escape(story.StoryImage)}</StoryImage><StoryUpdateTime>{story.StoryUpdateTime}</StoryUpdateTime><IsFull>{(story.IsFull == true ? "1" : "0")}</IsFull><StoryTitleLastChap>{SecurityElement.Escape(story.StoryTitleLastChap)}</StoryTitleLastChap><LastChapterId>{SecurityElement.Escape(story.LastChapterId ?? "0")}</LastChapterId><NameKLastChap>{SecurityElement.Escape(story.NameKLastChap)}</NameKLastChap><StoryView>{story.StoryView ?? "0"}</StoryView></Story>";
					}

					xml += xmlTail;
					// The whole file is overwritten, so this list replaces everything that was
					// followed before.
					System.IO.File.WriteAllText(followFile, xml, Encoding.UTF8);
				}
				catch (Exception)
				{
					return false;
				}
			}

			return true;
		}
		public async Task<List<CommentModel>> BeginDownloadingItemsForComment(string url, string sChapID, string iPageSize = "1000", string iPage = "1")
		{
			using (var webClient = new WebClientHelper())
			using (var parser = new XmlParser())
			{
				List<CommentModel> items = null;

				// By default it asks for up to 1000 comments for the chapter in one page.
				var requestUrl = url.Replace("[SChapID]", sChapID).Replace("[iPageSize]", iPageSize).Replace("[iPage]", iPage);
				var response = await webClient.DownloadStringTaskAsync(requestUrl);
				
				if (!string.IsNullOrEmpty(response))
				{
					items = parser.ParseSoapXmlItemsForComment(response, false);
				}

				return items;
			}
		}

		public async Task<string> PostCommentToServer(string postUrl, string sUserID, string sIDPost, string sPostName, string sUserName, string sContent, string sIDParent)
		{
			using (var webClient = new WebClientHelper())
			using (var parser = new XmlParser())
			{
				string result = null;

				// A null, empty or whitespace parent id is replaced by "0" before encoding.
				if (string.IsNullOrWhiteSpace(sIDParent))
				{
					sIDParent = "0";
				}

				// Every value is URL-encoded as it is substituted, so "&", "#" or "?" in a value
				// reach the server as typed.
				var requestUrl = postUrl.Replace("[SUserID]", Uri.EscapeDataString(sUserID)).Replace("[SIDPost]", Uri.EscapeDataString(sIDPost)).Replace("[SPostName]", Uri.EscapeDataString(sPostName)).Replace("[SUserName]", Uri.EscapeDataString(sUserName)).Replace("[SContent]", Uri.EscapeDataString(sContent)).Replace("[SIDParent]", Uri.EscapeDataString(sIDParent));
				var response = await webClient.DownloadStringTaskAsync(requestUrl);
				
				// The raw response text is returned without parsing, and it is null only if the
				// download gives null.
				if (response != null)
				{
					result = response;
				}

				return result;
			}
		}

		/// <summary>
		/// iPage comes before iPageSize here, the reverse of the other paged methods, so positional
		/// callers must keep that order. The user id fills [SUserName].
		/// </summary>
		public async Task<List<NotifyModel>> BeginDownloadingItemsForGetNotificationByUser(string url, string userID, string iPage = "1", string iPageSize = "10000")
		{
			using (var webClient = new WebClientHelper())
			using (var parser = new XmlParser())
			{
				List<NotifyModel> items = null;

				var requestUrl = url.Replace("[SUserName]", userID).Replace("[iPage]", iPage).Replace("[iPageSize]", iPageSize);
				var response = await webClient.DownloadStringTaskAsync(requestUrl);
				
				if (!string.IsNullOrEmpty(response))
				{
					items = parser.ParseSoapXmlItemsForGetNotificationByUser(response, false);
				}

				return items;
			}
		}

		public async Task<List<StoryModel>> BeginDownloadingForSearchItems(string url, string keySearch = "weldelia")
		{
			using (var webClient = new WebClientHelper())
			using (var parser = new XmlParser())
			{
				List<StoryModel> items = null;

				// The keyword is URL-encoded only for the request. The local filter below compares
				// against the raw keyword.
				var requestUrl = url.Replace("[KeyWords]", Uri.EscapeDataString(keySearch));
				var response = await webClient.DownloadStringTaskAsync(requestUrl);
				if (!string.IsNullOrEmpty(response))
				{
					// Keeps a story if its upper-cased name contains the keyword, the keyword
					// without diacritics, or the keyword without spaces; if its name without
					// spaces contains the keyword without spaces; or if its last-chapter title
					// contains the keyword or its diacritic-free form. Example: "Cô Gái" gives "CÔ
					// GÁI" and "CO GAI", so "Co Gai Nho" is kept. Diacritics are removed from the
					// keyword only, never from the name.
					items = parser.ParseSoapXmlForHomeItems(response, false).Where(m =>
																	m.StoryName.ToUpper().Contains(keySearch.ToUpper())
																	|| m.StoryName.ToUpper().Contains(RemoveDiacritics(keySearch.ToUpper()))
																	|| m.StoryName.ToUpper().Contains(keySearch.ToUpper().Replace(" ", string.Empty))
																	|| m.StoryName.ToUpper().Contains(keySearch.ToUpper().Replace(" ", string.Empty))
																	|| m.StoryName.ToUpper().Replace(" ", string.Empty).Contains(keySearch.ToUpper().Replace(" ", string.Empty))
																	|| m.StoryName.ToUpper().Replace(" ", string.Empty).Contains(keySearch.ToUpper().Replace(" ", string.Empty))
																	|| m.StoryTitleLastChap.ToUpper().Contains(keySearch.ToUpper())
																	|| m.StoryTitleLastChap.ToUpper().Contains(RemoveDiacritics(keySearch.ToUpper()))
																	).ToList();
				}
				return items;
			}
		}
		private string RemoveDiacritics(string text)
		{
			// FormD splits accented letters into a base letter plus combining marks. Example: "Á"
			// becomes "A" followed by U+0301.
			var normalizedString = text.Normalize(NormalizationForm.FormD);
			var stringBuilder = new StringBuilder();

			foreach (var c in normalizedString)
			{
				var unicodeCategory = CharUnicodeInfo.GetUnicodeCategory(c);
				// Dropping the non-spacing marks leaves only the base letters. Letters with no
				// decomposition, such as "Đ", pass through unchanged.
				if (unicodeCategory != UnicodeCategory.NonSpacingMark)
				{
					stringBuilder.Append(c);
				}
			}

			// Recomposes what is left, so any remaining sequences return to their composed form.
			return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
		}
		#endregion
	}

	public enum ChapterType
	{
		ChapterDetail
	}

	/// <summary>
	/// LoadStoryDetail copies the image fields only for StoryDetailWithImage.
	/// </summary>
	public enum StoryType
	{
		StoryDetail,
		StoryDetailWithImage
	}
}
