/*
 * Converts between the app's model objects and XML from two kinds of sources. One is SOAP
 * responses from the story service, read in the service namespace. The other is small files on the
 * device (login flags, followed stories, bookmarks, history, settings, categories), read in the
 * app's own namespace, plus ad and version feeds that use no namespace. Each reader loads a
 * document, binds the gtsr prefix, picks elements by XPath or child name and puts a default in for
 * anything missing. Writers either build the file text by concatenation or edit a loaded document
 * and save it. Methods share no fields, only those files and one SecureStorage key, and most turn
 * every exception into null, false, "0" or a default model.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Net;
using System.IO;
using System.Security;

using Xamarin.Essentials;
using WeldeLia.Androids.Model;
using WeldeLia.Androids.Helpers;

namespace WeldeLia.Androids.Helpers{
    /// <summary>
    /// Keeps no state of its own: each method builds a fresh XmlDocument and namespace manager, so
    /// calls depend on one another only through the files they read and write. Where a method takes
    /// isXmlFile, true makes data a path or URI for XmlDocument.Load and false makes it the XML
    /// text itself for LoadXml.
    /// </summary>
    public class XmlParser : BaseClass
    {
        public XmlParser()
        {
        }

		/// <summary>
		/// Danh sách toam bộ các truyện trên trang chủ
		/// </summary>
		/// <param name="data">Data</param>
		/// <param name="isXmlFile">Giá trị xác định parramese 1 là chuỗi xml hoặc là file</param>
		public List<StoryModel> ParseSoapXmlForHomeItems(string data, bool isXmlFile = true)
		{
			//Khởi tạo danh sách kết quả
			var result = new List<StoryModel>();

			// Bắt lỗi
			try
			{
				XmlDocument doc = new XmlDocument();
				// The manager shares the document's name table. The gtsr prefix has to be bound on
				// it before the first prefixed XPath query runs, or that query throws.
				XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

				if (isXmlFile)
				{
					// With the default isXmlFile of true, data is a location, not markup; passing
					// XML text here throws and the method returns null.
					doc.Load(data);
				}
				else
				{
					doc.LoadXml(data);
				}

				// The prefix maps to the service namespace, so the gtsr: queries below match only
				// elements that carry that namespace in the response.
				ns.AddNamespace("gtsr", "http://tempuri.org/"); //Thêm namespace

				// Đọc file xml từ LocalStorage
				XmlNodeList storyNodes = doc.SelectNodes("//gtsr:Story", ns);

				#region Truyen đăng mới

				// Đọc relativeLink
				string relativeLinkSmall = doc.SelectSingleNode("//gtsr:StoryLinkImageSmall", ns) != null ? doc.SelectSingleNode("//gtsr:StoryLinkImageSmall", ns).InnerText : "http://admin.weldelia.example/Pictures/Truyen/Small";
				// Both link values are read once, from the first matching element anywhere in the
				// document, and copied onto every story. When either element is absent, a fixed
				// server path is used in its place.
				string relativeLinkLarge = doc.SelectSingleNode("//gtsr:StoryLinkImageLarge", ns) != null ? doc.SelectSingleNode("//gtsr:StoryLinkImageLarge", ns).InnerText : "http://admin.weldelia.example/Pictures/Truyen/Large";

				// Đọc dữ liệu từ soap xml request
				foreach (XmlNode xNode in storyNodes)
				{
					// Story elements whose whole text is empty are skipped.
					// RemoveFromSoapXmlForFollowStory clears a story by emptying its element
					// rather than deleting it, and this check is what keeps such empty Story
					// elements out of the list.
					if (xNode != null && !String.IsNullOrEmpty(xNode.InnerText))
					{
						// Text fields missing from a Story default to empty strings. IsFull is
						// false only when the element exists and holds exactly "0"; "1", "" or a
						// missing element all give true. StoryUpdateTime goes through
						// Convert.ToDateTime in the current culture, so a text that does not parse
						// throws and the whole call returns null, while a missing time becomes the
						// current time.
						result.Add(new StoryModel
						{
							MongoId = xNode["MongoId"] != null ? xNode["MongoId"].InnerText : string.Empty,
							IsFull = xNode["IsFull"] != null && String.Equals(xNode["IsFull"].InnerText, "0") ? false : true,
							StoryName = xNode["StoryName"] != null ? xNode["StoryName"].InnerText : string.Empty,
							StoryImage = xNode["StoryImage"] != null ? xNode["StoryImage"].InnerText : string.Empty,
							StoryTitleLastChap = xNode["StoryTitleLastChap"] != null ? xNode["StoryTitleLastChap"].InnerText : string.Empty,
							NameKLastChap = xNode["NameKLastChap"] != null ? xNode["NameKLastChap"].InnerText : string.Empty,
							LastChapterId = xNode["LastChapterId"] != null ? xNode["LastChapterId"].InnerText : string.Empty,
							StoryView = xNode["StoryView"] != null ? xNode["StoryView"].InnerText : string.Empty,
							StoryUpdateTime = xNode["StoryUpdateTime"] != null ? Convert.ToDateTime(xNode["StoryUpdateTime"].InnerText) : DateTime.Now,
							StoryLinkImageSmall = relativeLinkSmall,
							StoryLinkImageLarge = relativeLinkLarge
						});
					}
				}

				data = null;
				doc = null;
				ns = null;
				storyNodes = null;
				relativeLinkSmall = null;
				relativeLinkLarge = null;
				return result;
			}
			catch
			{
				// Any failure, from a bad path or malformed XML to one unparsable date, drops the
				// stories already parsed and yields null rather than a partial list.
				return null;
			}
			finally
			{
                // GetTotalMemory(true) waits for a collection before it returns; both return
                // values are discarded, so these calls change nothing in the result.
                GC.GetTotalMemory(false);
                GC.GetTotalMemory(true);
			}

			#endregion
		}

		/// <summary>
		/// Danh sách chi tiết của chương truyện
		/// </summary>
		/// <param name="data">Data</param>
		/// <param name="isXmlFile">Giá trị xác định parramese 1 là chuỗi xml hoặc là file</param>
		public List<ChapterDetailModel> ParseSoapXmlItemsForGetDetailChapter(string data, bool isXmlFile = true)
		{
			var result = new List<ChapterDetailModel>();

			// The two angle-bracket entities are turned back into brackets before parsing, so
			// chapter HTML that the service sends as escaped text becomes element markup, and its
			// img tags become nodes. For example "&lt;img src='a.jpg'/&gt;" becomes "<img
			// src='a.jpg'/>". Only these two entities are decoded; an escaped ampersand stays as
			// it is. This runs before the try, so a null data throws to the caller instead of
			// giving null.
			data = data.Replace("&lt;", "<").Replace("&gt;", ">");

			try
			{
				XmlDocument doc = new XmlDocument();
				XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

				if (isXmlFile)
				{
					doc.Load(data);
				}
				else
				{
					doc.LoadXml(data);
				}

				ns.AddNamespace("gtsr", "http://tempuri.org/");

				// The unescaped img tags carry no prefix, so they match gtsr:img only when they
				// sit inside an element that declares the service namespace as its default.
				XmlNodeList chapterImages = doc.SelectNodes("//gtsr:img", ns);

				//Khai báo các giá trị
				string mongoId = doc.SelectSingleNode("//gtsr:MongoId", ns) != null ? doc.SelectSingleNode("//gtsr:MongoId", ns).InnerText : string.Empty;
				// The four header values come from the first match anywhere in the document and
				// are repeated on every image row; each one that is missing becomes an empty
				// string.
				string chapNumber = doc.SelectSingleNode("//gtsr:ChapNumber", ns) != null ? doc.SelectSingleNode("//gtsr:ChapNumber", ns).InnerText : string.Empty;
				string storyName = doc.SelectSingleNode("//gtsr:StoryName", ns) != null ? doc.SelectSingleNode("//gtsr:StoryName", ns).InnerText : string.Empty;
				string chaptitle = doc.SelectSingleNode("//gtsr:ChapTitle", ns) != null ? doc.SelectSingleNode("//gtsr:ChapTitle", ns).InnerText : string.Empty;

				// Position counts only images that are added. For img tags with src "a", no src,
				// and src "b", the rows get positions 0 and 1, so positions stay contiguous and
				// follow document order.
				int count = 0;

				foreach (XmlNode xNode in chapterImages)
				{
					if (xNode.Attributes["src"] != null && xNode != null)
					{
						// ImageUrl is the src attribute text exactly as written, with no base path
						// joined to it.
						result.Add(new ChapterDetailModel
						{
							MongoId = mongoId,
							ChapNumber = chapNumber,
							StoryName = storyName,
							ChapTitle = chaptitle,
							ImageUrl = xNode.Attributes["src"] != null ? xNode.Attributes["src"].InnerText : string.Empty,
							Position = count++
						});
					}
				}

				doc = null;
				ns = null;
				chapterImages = null;
				data = null;
				return result;
			}
			catch 
			{
				// An empty list means the chapter had no img with a src; null means loading or
				// parsing failed.
				return null;
			}
			finally
			{
                GC.GetTotalMemory(false);
                // GC.Collect forces a full collection here, which blocks the calling thread while
                // it runs.
                GC.Collect();
                GC.GetTotalMemory(true);
			}
		}

		/// <summary>
		/// Lấy chi tiết nội dung của chương truyện
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="isXmlFile">Is xml file.</param>
		public ChapterDetailModel ParseSoapXmlItemsForGetDetailChapterByNameK(string data, bool isXmlFile = true)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

				if (isXmlFile)
				{
					doc.Load(data);
				}
				else
				{
					doc.LoadXml(data);
				}

				ns.AddNamespace("gtsr", "http://tempuri.org/");

				// Only the chapter header is read, with no image rows. Each field is the first
				// match in the whole document and falls back to an empty string, so a response
				// with none of them still gives a model with four empty fields, not null.
				var item = new ChapterDetailModel
				{
					MongoId = doc.SelectSingleNode("//gtsr:MongoId", ns) != null ? doc.SelectSingleNode("//gtsr:MongoId", ns).InnerText : string.Empty,
					ChapNumber = doc.SelectSingleNode("//gtsr:ChapNumber", ns) != null ? doc.SelectSingleNode("//gtsr:ChapNumber", ns).InnerText : string.Empty,
					StoryName = doc.SelectSingleNode("//gtsr:StoryName", ns) != null ? doc.SelectSingleNode("//gtsr:StoryName", ns).InnerText : string.Empty,
					ChapTitle = doc.SelectSingleNode("//gtsr:ChapTitle", ns) != null ? doc.SelectSingleNode("//gtsr:ChapTitle", ns).InnerText : string.Empty
				};

				data = null;
				doc = null;
				ns = null;

				return item;
			}
			catch 
			{
				// Null is returned only when loading the document throws, since the field reads
				// above have fallbacks.
				return null;
			}
			finally
			{
                GC.GetTotalMemory(false);
                GC.Collect();
                GC.GetTotalMemory(true);
			}
		}

		/// <summary>
		/// Chi tiết truyện là
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="isXmlFile">Là xml file hay XML content</param>
		public List<StoryDetailModel> ParseSoapXmlForDescriptionItems(string data, bool isXmlFile = true)
		{
			// The list starts with one entry for the story that also carries the first chapter,
			// followed by one entry for each further chapter.
			var result = new List<StoryDetailModel>();

			using (var resultStoryDetail = new StoryDetailModel())
			{
				try
				{

					XmlDocument doc = new XmlDocument();
					XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

					if (isXmlFile)
					{
						doc.Load(data);
					}
					else
					{
						doc.LoadXml(data);
					}

					ns.AddNamespace("gtsr", "http://tempuri.org/");

					// Chapter nodes are collected before the story fields are read, but they are
					// used only after the story entry has been added to the list.
					XmlNodeList chapterNodes = doc.SelectNodes("//gtsr:Chapter", ns);

					// Story-level fields come from the first matching element anywhere in the
					// response, so a chapter element with the same name placed earlier would win.
					resultStoryDetail.StoryName = doc.SelectSingleNode("//gtsr:StoryName", ns) != null ? doc.SelectSingleNode("//gtsr:StoryName", ns).InnerText : string.Empty;
					resultStoryDetail.StoryImage = doc.SelectSingleNode("//gtsr:StoryImage", ns) != null ? doc.SelectSingleNode("//gtsr:StoryImage", ns).InnerText : string.Empty;
					resultStoryDetail.StoryDescription = doc.SelectSingleNode("//gtsr:StoryDescription", ns) != null ? doc.SelectSingleNode("//gtsr:StoryDescription", ns).InnerText : string.Empty;
					// IsFull follows the same rule as the home list: exactly "0" gives false, and
					// any other text or a missing element gives true.
					resultStoryDetail.IsFull = doc.SelectSingleNode("//gtsr:IsFull", ns) != null && String.Equals(doc.SelectSingleNode("//gtsr:IsFull", ns).InnerText, "0") ? false : true;
					resultStoryDetail.StoryAuthor = doc.SelectSingleNode("//gtsr:TenTacGia", ns) != null ? doc.SelectSingleNode("//gtsr:TenTacGia", ns).InnerText : string.Empty;
					resultStoryDetail.StoryMark = doc.SelectSingleNode("//gtsr:StoryMark", ns) != null ? doc.SelectSingleNode("//gtsr:StoryMark", ns).InnerText : string.Empty;
					resultStoryDetail.NumberUserFollow = doc.SelectSingleNode("//gtsr:NumberUserFollow", ns) != null ? doc.SelectSingleNode("//gtsr:NumberUserFollow", ns).InnerText : string.Empty;
					resultStoryDetail.StoryView = doc.SelectSingleNode("//gtsr:StoryView", ns) != null ? doc.SelectSingleNode("//gtsr:StoryView", ns).InnerText : string.Empty;
					resultStoryDetail.StoryLinkImageSmall = doc.SelectSingleNode("//gtsr:StoryLinkImageSmall", ns) != null ? doc.SelectSingleNode("//gtsr:StoryLinkImageSmall", ns).InnerText : string.Empty;
					resultStoryDetail.StoryLinkImageLarge = doc.SelectSingleNode("//gtsr:StoryLinkImageLarge", ns) != null ? doc.SelectSingleNode("//gtsr:StoryLinkImageLarge", ns).InnerText : string.Empty;
					// MenuID and StoryNameK fall back to fixed values rather than empty strings,
					// so a response without them still yields a MenuID and a StoryNameK.
					resultStoryDetail.MenuID = doc.SelectSingleNode("//gtsr:MenuID", ns) != null ? doc.SelectSingleNode("//gtsr:MenuID", ns).InnerText : "1385";
					resultStoryDetail.StoryNameK = doc.SelectSingleNode("//gtsr:StoryNameK", ns) != null ? doc.SelectSingleNode("//gtsr:StoryNameK", ns).InnerText : "dau-pha-thuong-khung";

					//Thể loại
					var theloai = doc.SelectNodes("//gtsr:TheLoai", ns);
					// The genre names are joined with commas: TheLoai nodes whose TenTheLoai is
					// "A", "B" and "C" give "A,B,C", and a middle node without TenTheLoai gives
					// "A,,C". The comma count is always one less than the node count. The +=
					// appends to the property's current value, and a null start is treated as
					// empty by string concatenation.
					if (theloai != null && theloai.Count > 0)
					{
						for (int i = 0; i < theloai.Count; i++)
						{
							if (i == theloai.Count - 1)
							{
								resultStoryDetail.TenTheLoai += theloai[i]["TenTheLoai"] != null ? theloai[i]["TenTheLoai"].InnerText : string.Empty;
							}
							else
							{
								resultStoryDetail.TenTheLoai += theloai[i]["TenTheLoai"] != null ? theloai[i]["TenTheLoai"].InnerText + "," : string.Empty + ",";
							}
						}
					}

					//Nhóm dịch
					var nhomdich = doc.SelectNodes("//gtsr:NhomDich", ns);
					// Translator groups are joined the same way, from the TenNhomDich child of
					// each NhomDich node into StoryNhomDich.
					if (nhomdich != null && nhomdich.Count > 0)
					{
						for (int i = 0; i < nhomdich.Count; i++)
						{
							if (i == nhomdich.Count - 1)
							{
								resultStoryDetail.StoryNhomDich += nhomdich[i]["TenNhomDich"] != null ? nhomdich[i]["TenNhomDich"].InnerText : string.Empty;
							}
							else
							{
								resultStoryDetail.StoryNhomDich += nhomdich[i]["TenNhomDich"] != null ? nhomdich[i]["TenNhomDich"].InnerText + "," : string.Empty + ",";
							}
						}
					}

					// The story entry goes into the list before the chapter loop because the first
					// chapter writes into result[0] instead of adding its own entry. With no
					// chapters, the list holds just that entry, with its chapter fields unset.
					result.Add(resultStoryDetail);
					bool isFirstChapter = true;

					//Lặp qua từng chương truyện
					foreach (XmlNode xNode in chapterNodes)
					{
						if (isFirstChapter)
						{
							// On the first pass the count is 1, since only the story entry has
							// been added so far.
							if (result.Count == 1)
							{
								result[0].MongoId = xNode["MongoId"] != null ? xNode["MongoId"].InnerText : string.Empty;
								result[0].ChapNumber = xNode["ChapNumber"] != null ? xNode["ChapNumber"].InnerText : string.Empty;
								result[0].ChapTitle = xNode["ChapTitle"] != null ? xNode["ChapTitle"].InnerText : string.Empty;
								// ChapPostDate is parsed in the current culture and reformatted as
								// two-digit day, two-digit month and four-digit year joined by
								// slashes. A missing date uses today, and a date that does not
								// parse throws, making the whole call return null.
								result[0].ChapPostDate = xNode["ChapPostDate"] != null ? Convert.ToDateTime(xNode["ChapPostDate"].InnerText).ToString("dd/MM/yyyy") : DateTime.Now.ToString("dd/MM/yyyy");
								result[0].ChapPCount = xNode["ChapPCount"] != null ? xNode["ChapPCount"].InnerText : string.Empty;
							}

							isFirstChapter = false;
						}
						else
						{
							// Each later chapter gets its own entry, which copies only the story
							// image and the two link values from the first entry; other story
							// fields such as StoryName stay unset on it.
							result.Add(new StoryDetailModel
							{
								MongoId = xNode["MongoId"] != null ? xNode["MongoId"].InnerText : string.Empty,
								ChapNumber = xNode["ChapNumber"] != null ? xNode["ChapNumber"].InnerText : string.Empty,
								ChapTitle = xNode["ChapTitle"] != null ? xNode["ChapTitle"].InnerText : string.Empty,
								ChapPostDate = xNode["ChapPostDate"] != null ? Convert.ToDateTime(xNode["ChapPostDate"].InnerText).ToString("dd/MM/yyyy") : DateTime.Now.ToString("dd/MM/yyyy"),
								ChapPCount = xNode["ChapPCount"] != null ? xNode["ChapPCount"].InnerText : string.Empty,
								StoryImage = resultStoryDetail.StoryImage,
								StoryLinkImageSmall = resultStoryDetail.StoryLinkImageSmall,
								StoryLinkImageLarge = resultStoryDetail.StoryLinkImageLarge
							});
						}
					}

					data = null;
					doc = null;
					ns = null;
					theloai = null;
					nhomdich = null;
					chapterNodes = null;

					return result;
				}
				catch 
				{
					// On any failure the method returns null, and no partly filled list reaches
					// the caller.
					return null;
				}
				finally
				{
					GC.GetTotalMemory(false);
					GC.Collect();
					GC.GetTotalMemory(true);
				}
			}
		}

		/// <summary>
		/// List tất cả category
		/// </summary>
		/// <param name="data">Data.</param>
		public List<StoryTypeModel> ParseSoapXmlItemsForGetAllCategory(string data)
		{
			var result = new List<StoryTypeModel>();

			try
			{
				XmlDocument doc = new XmlDocument();
				XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

				// The data here is always XML text; there is no file option, and a path passed in
				// fails to parse and gives null.
				doc.LoadXml(data);
				ns.AddNamespace("gtsr", "http://tempuri.org/");

				// Every TheLoai element anywhere in the response becomes one category, including
				// any nested inside other results.
				XmlNodeList storyTypeNodes = doc.SelectNodes("//gtsr:TheLoai", ns);

				foreach (XmlNode xNode in storyTypeNodes)
				{
					if (xNode != null)
					{
						// Only Name, taken from TenTheLoai, and MongoId are set; IDType is filled
						// only when categories are read back through GetXmlForMenuCategory.
						result.Add(new StoryTypeModel
						{
							Name            = xNode["TenTheLoai"] != null ? xNode["TenTheLoai"].InnerText : string.Empty,
							MongoId         = xNode["MongoId"] != null ? xNode["MongoId"].InnerText : string.Empty
						});
					}
				}

				doc = null;
				ns = null;
				storyTypeNodes = null;
				data = null;

				return result;
			}
			catch 
			{
				return null;
			}
			finally
			{
                GC.GetTotalMemory(false);
                GC.Collect();
                GC.GetTotalMemory(true);
			}
		}

		/// <summary>
		/// Lưu thông tin đăng nhập vào file XML
		/// </summary>
		/// <param name="path"></param>
		/// <param name="info"></param>
		/// <returns></returns>
		public Boolean SetXmlForRememberInfoLogin(string path, RememberUserInfo info)
		{
			XmlDocument doc = new XmlDocument();
         
			// A missing file is first created holding an empty setting root in the app namespace,
			// so the first save on a new device starts from a valid document. This write sits
			// outside the try, so an exception from it reaches the caller.
			if(!File.Exists(path))
				File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><setting xmlns=\"http://weldelia.com/\"></setting>", Encoding.UTF8);

            // Bắt lỗi
			try
			{
				XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
				doc.Load(path);

				ns.AddNamespace("gtsr", "http://weldelia.com/");
                // The root is looked up through the prefix, so a setting element in any other
                // namespace does not count as found.
                XmlNode rootNode = doc.SelectSingleNode("//gtsr:setting", ns);

				// A file that parses but has no setting element in the app namespace is
				// overwritten with the empty skeleton and reloaded. Anything else it held is lost,
				// and rootNode is set afterwards.
				if(rootNode == null)
				{
					File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><setting xmlns=\"http://weldelia.com/\"></setting>", Encoding.UTF8);
					doc.Load(path);
			        rootNode = doc.SelectSingleNode("//gtsr:setting", ns);
				}

				// The enum name Element, lowered to "element", is the form the string overload of
				// CreateNode accepts. The first CreateNode call below passes the enum itself
				// instead, and both forms create an element.
				string rootNodeType = rootNode.NodeType.ToString().ToLower();


				// Nếu node RememberStatus đã tồn tại
				if (doc.SelectSingleNode("//gtsr:RememberStatus", ns) != null)
					doc.SelectSingleNode("//gtsr:RememberStatus", ns).InnerText = info.StatusRemember;
				else
				{
					// A missing field is appended as a child of the root in the app namespace, so
					// the prefixed lookups find it on the next call. An existing field is
					// overwritten in place, which keeps one element per name.
					XmlNode newRememberStatusNode = doc.CreateNode(rootNode.NodeType, "RememberStatus", "http://weldelia.com/");
					newRememberStatusNode.InnerText = info.StatusRemember;
					rootNode.AppendChild(newRememberStatusNode);
				}

				if (doc.SelectSingleNode("//gtsr:StayinStatus", ns) != null)
					doc.SelectSingleNode("//gtsr:StayinStatus", ns).InnerText = info.StatusStayin;
				else
				{
					XmlNode newStayinStatus = doc.CreateNode(rootNodeType, "StayinStatus", "http://weldelia.com/");
					newStayinStatus.InnerText = info.StatusStayin;
					rootNode.AppendChild(newStayinStatus);
				}

				if (doc.SelectSingleNode("//gtsr:UserName", ns) != null)
					doc.SelectSingleNode("//gtsr:UserName", ns).InnerText = info.Username;
				else
				{
					XmlNode newUserName = doc.CreateNode(rootNodeType, "UserName", "http://weldelia.com/");
					newUserName.InnerText = info.Username;
					rootNode.AppendChild(newUserName);
				}

				// The password is kept in the phone's secure storage, not in this file; one that an
				// older version wrote here is removed.
				if (doc.SelectSingleNode("//gtsr:Password", ns) != null)
					rootNode.RemoveChild(doc.SelectSingleNode("//gtsr:Password", ns));
				// The password goes to SecureStorage under the key "Password", where
				// GetXmlForRememberInfoLogin reads it back. Wait blocks the calling thread until
				// the write finishes, and a failure surfaces as an exception that sends control to
				// the catch. This runs before the file is saved, so a failed save leaves the new
				// password stored next to the old flags.
				SecureStorage.SetAsync("Password", info.Password).Wait();

                ns = null;

				doc.Save(path);

				return true;
			}
			catch
			{
				// A failure after the initial creation rewrites the file as the empty skeleton, so
				// the saved flags and user name are lost and a later read gets the defaults for
				// them. If even this write fails, the method still returns false.
				try{ File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><setting xmlns=\"http://weldelia.com/\"></setting>", Encoding.UTF8); }catch{ return false; }
				return false;
			}
			finally
			{
				doc = null;

				GC.GetTotalMemory(false);
				GC.Collect();
				GC.GetTotalMemory(true);
			}
		}

		/// <summary>
		/// Lưu thông tin đăng nhập vào file XML
		/// </summary>
		/// <param name="path">Path.</param>
		/// <param name="isLogout">Is logout.</param>
		public Boolean UpdateXmlForRememberInfoLogin(string path, Boolean isLogout = true)
		{
			XmlDocument doc = new XmlDocument();

			// Bắt lỗi
			try
			{
				XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
				doc.Load(path);

				// isLogout true writes "0" and false writes "1". When StayinStatus is absent,
				// nothing changes, yet the file is still saved and true is returned.
				ns.AddNamespace("gtsr", "http://weldelia.com/");

				// Nếu node StayinStatus đã tồn tại
				if (doc.SelectSingleNode("//gtsr:StayinStatus", ns) != null)
					doc.SelectSingleNode("//gtsr:StayinStatus", ns).InnerText = isLogout ? "0" : "1";
                
				ns = null;

				doc.Save(path);

				return true;
			}
			catch
			{
				// A missing or unreadable file is replaced by the empty skeleton, which also
				// clears RememberStatus and UserName.
				try{ File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><setting xmlns=\"http://weldelia.com/\"></setting>", Encoding.UTF8); }catch{ return false; }
				return false;
			}
			finally
			{
				doc = null;

				GC.GetTotalMemory(false);
				GC.Collect();
				GC.GetTotalMemory(true);
			}
		}

		/// <summary>
		/// Lấy thông tin đăng nhập vào file XML
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public RememberUserInfo GetXmlForRememberInfoLogin(string path)
		{
			XmlDocument doc = new XmlDocument();
			XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

			try
			{
				doc.Load(path);
				// The initializer sets StatusRemember, StatusStayin, Username and Password after
				// the constructor runs. A missing element gives "0", "0" or "guest", and a
				// password absent from SecureStorage gives "guest"; Result blocks the calling
				// thread until that read completes.
				ns.AddNamespace("gtsr", "http://weldelia.com/");

				//Trả về kết quả
				return new RememberUserInfo("guest", "guest", "0", "0")
				{
                    StatusRemember  = doc.SelectSingleNode("//gtsr:RememberStatus", ns) != null ? doc.SelectSingleNode("//gtsr:RememberStatus", ns).InnerText : "0",
                    StatusStayin    = doc.SelectSingleNode("//gtsr:StayinStatus", ns) != null ? doc.SelectSingleNode("//gtsr:StayinStatus", ns).InnerText : "0",
                    Username        = doc.SelectSingleNode("//gtsr:UserName", ns) != null ? doc.SelectSingleNode("//gtsr:UserName", ns).InnerText : "guest",
					Password        = SecureStorage.GetAsync("Password").Result ?? "guest" 
				};
			}
			catch
			{
				// A missing file makes Load throw, so the result is null rather than a guest
				// model, and callers have to handle null themselves.
				return null;
			}
			finally
			{
				doc = null;
				ns = null;

                GC.GetTotalMemory(false);
                GC.GetTotalMemory(true);
			}
		}

        /// <summary>
        /// Lấy thông tin user trả về
        /// </summary>
        /// <param name="data"></param>
        public UserInfo ParseSoapXmlItemsForLogin(String data)
        {
            XmlDocument doc             = new XmlDocument();
            XmlNamespaceManager ns      = new XmlNamespaceManager(doc.NameTable);

            try
            {
               
                doc.LoadXml(data);
                // A response without any MongoId is taken as a failed login and yields null before
                // any other field is read.
                ns.AddNamespace("gtsr", "http://tempuri.org/");

                //Nếu xml không tồn tại
                if(doc.SelectSingleNode("//gtsr:MongoId", ns) == null)
                    return null;
				
                // Every field is the first match in the whole response. UrlAvatar gets a slash
                // appended when present, so "Photos" becomes "Photos/", the same form as its
                // fallback. The numeric fields go through Convert.ToInt32, so one non-numeric
                // value makes the method return null. In DangCap, SoThuTu defaults to 0 while
                // TriKinhNghiem and CongHienYeuCau default to 1.
                var result = new UserInfo
                {
                    UserId          = doc.SelectSingleNode("//gtsr:MongoId", ns) != null ? doc.SelectSingleNode("//gtsr:MongoId", ns).InnerText : String.Empty,
                    UserName        = doc.SelectSingleNode("//gtsr:UserName", ns) != null ? doc.SelectSingleNode("//gtsr:UserName", ns).InnerText : String.Empty,
                    Password        = doc.SelectSingleNode("//gtsr:Password", ns) != null ? doc.SelectSingleNode("//gtsr:Password", ns).InnerText : String.Empty,
					UrlAvatar       = doc.SelectSingleNode("//gtsr:UrlAvatar", ns) != null ? doc.SelectSingleNode("//gtsr:UrlAvatar", ns).InnerText + "/" : "Photos/",
					Avatar          = doc.SelectSingleNode("//gtsr:Avatar", ns) != null ? doc.SelectSingleNode("//gtsr:Avatar", ns).InnerText : "noimage.jpg",
					BirthDay        = doc.SelectSingleNode("//gtsr:BirthDay", ns) != null ? doc.SelectSingleNode("//gtsr:BirthDay", ns).InnerText : "19/05/2015",
					Phone           = doc.SelectSingleNode("//gtsr:Phone", ns) != null ? doc.SelectSingleNode("//gtsr:Phone", ns).InnerText : "0900000000",
                    DangCap         = new DangCapThanhVien
                    {
                        SoThuTu       = doc.SelectSingleNode("//gtsr:SoThuTu", ns) != null ?  Convert.ToInt32(doc.SelectSingleNode("//gtsr:SoThuTu", ns).InnerText) : 0,
                        DangCapName   = doc.SelectSingleNode("//gtsr:DangCapName", ns) != null ? doc.SelectSingleNode("//gtsr:DangCapName", ns).InnerText : String.Empty,
                        TriKinhNghiem = doc.SelectSingleNode("//gtsr:TriKinhNghiem", ns) != null ? Convert.ToInt32(doc.SelectSingleNode("//gtsr:TriKinhNghiem", ns).InnerText) : 1,
                        CongHienYeuCau= doc.SelectSingleNode("//gtsr:CongHienYeuCau", ns) != null ? Convert.ToInt32(doc.SelectSingleNode("//gtsr:CongHienYeuCau", ns).InnerText) : 1,

                    },
                    KinhNghiem      = doc.SelectSingleNode("//gtsr:KinhNghiem", ns) != null ? Convert.ToInt32(doc.SelectSingleNode("//gtsr:KinhNghiem", ns).InnerText) : 0,
                    TotalKinhNghiem = doc.SelectSingleNode("//gtsr:TotalKinhNghiem", ns) != null ? Convert.ToInt32(doc.SelectSingleNode("//gtsr:TotalKinhNghiem", ns).InnerText) : 0,
                    Active          = doc.SelectSingleNode("//gtsr:Active", ns) != null ? Convert.ToInt32(doc.SelectSingleNode("//gtsr:Active", ns).InnerText) : 0,
                    DanhHieu        = doc.SelectSingleNode("//gtsr:DanhHieu", ns) != null ? doc.SelectSingleNode("//gtsr:DanhHieu", ns).InnerText : String.Empty,
                    CongHien        = doc.SelectSingleNode("//gtsr:CongHien", ns) != null ? Convert.ToInt32(doc.SelectSingleNode("//gtsr:CongHien", ns).InnerText) : 0,
                    UserType        = doc.SelectSingleNode("//gtsr:UserType", ns) != null ? Convert.ToInt32(doc.SelectSingleNode("//gtsr:UserType", ns).InnerText) : 0,
                    NhomDich        = doc.SelectSingleNode("//gtsr:NhomDich", ns) != null ? doc.SelectSingleNode("//gtsr:NhomDich", ns).InnerText : String.Empty,
                    NhomDichID      = doc.SelectSingleNode("//gtsr:NhomDichID", ns) != null ? doc.SelectSingleNode("//gtsr:NhomDichID", ns).InnerText : String.Empty,
                };

             
                return result;
            }
            catch
            {
                return null;
            }
            finally
            {
                // Clearing data only drops this method's own reference; the caller's string is
                // unaffected.
                data    = null;
                doc     = null;
                ns      = null;

                GC.GetTotalMemory(false);
                GC.Collect(); 
                GC.GetTotalMemory(true);
            }
        }

        /// <summary>
        /// Thêm truyện đăng theo dõi vào file xml chứa danh sách
        /// </summary>
        /// <param name="path"></param>
        /// <param name="item"></param>
        public Boolean SetSoapXmlForFollowStory(String path, StoryModel item)
        {
            XmlDocument doc = new XmlDocument();

            // Bắt lỗi
            try
            {
                
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                doc.Load(path);

                ns.AddNamespace("gtsr", "http://tempuri.org/");
                
                // The file must already exist and hold a ListStories element in the service
                // namespace. Otherwise rootNode is null, the next line throws, and the method
                // returns false without saving.
                XmlNode rootNode  = doc.SelectSingleNode("//gtsr:ListStories", ns);

                // rootNode value
                String rootNodeType = rootNode.NodeType.ToString().ToLower();

           
                // Tạo node mới
                XmlNode newStoryNode = doc.CreateNode(rootNodeType, "Story", "http://tempuri.org/");
                // An empty Story is appended first. The fields are added further down by finding
                // it again as the last Story in document order, which is this one as long as no
                // Story element comes after ListStories.
                rootNode.AppendChild(newStoryNode);

                // Nếu node StoryLinkImageSmall đã tồn tại
                if (doc.SelectSingleNode("//gtsr:StoryLinkImageSmall", ns) != null)
                    doc.SelectSingleNode("//gtsr:StoryLinkImageSmall", ns).InnerText = item.StoryLinkImageSmall;
                else
                {
                    XmlNode storyLinkImageSmallNode = doc.CreateNode(rootNodeType, "StoryLinkImageSmall", "http://tempuri.org/");
                    storyLinkImageSmallNode.InnerText = item.StoryLinkImageSmall;
                    // The link values live once per file, under getTopStoryResult, not once per
                    // story. An existing element is overwritten with this item's link; a new one
                    // needs getTopStoryResult to exist, or the append throws and nothing is saved.
                    doc.SelectSingleNode("//gtsr:getTopStoryResult", ns).AppendChild(storyLinkImageSmallNode);
                }

                // Nếu node StoryLinkImageLarge đã tồn tại
                if (doc.SelectSingleNode("//gtsr:StoryLinkImageLarge", ns) != null)
                    doc.SelectSingleNode("//gtsr:StoryLinkImageLarge", ns).InnerText = item.StoryLinkImageLarge;
                else
                {
                    XmlNode storyLinkImageLargeNode = doc.CreateNode(rootNodeType, "StoryLinkImageLarge", "http://tempuri.org/");
                    storyLinkImageLargeNode.InnerText = item.StoryLinkImageLarge;
                    doc.SelectSingleNode("//gtsr:getTopStoryResult", ns).AppendChild(storyLinkImageLargeNode);
                }

                XmlNodeList storyNodes = doc.SelectNodes("//gtsr:Story", ns);
                // The count is at least 1 here, since the Story appended above is itself in the
                // service namespace.
                if (storyNodes.Count > 0)
                {
                    // Tạo node mới
                    XmlNode mongoIdNode = doc.CreateNode(rootNodeType, "MongoId", "http://tempuri.org/");
                    mongoIdNode.InnerText = item.MongoId;
                    storyNodes[storyNodes.Count - 1].AppendChild(mongoIdNode);

                    // Tạo node mới
                    XmlNode storyNameNode = doc.CreateNode(rootNodeType, "StoryName", "http://tempuri.org/");
                    storyNameNode.InnerText = item.StoryName;
                    storyNodes[storyNodes.Count - 1].AppendChild(storyNameNode);
                    

                    // Tạo node mới
                    XmlNode updateTimeNode = doc.CreateNode(rootNodeType, "StoryUpdateTime", "http://tempuri.org/");
                    // StoryUpdateTime is written with DateTime.ToString in the current culture,
                    // the form that Convert.ToDateTime in ParseSoapXmlForHomeItems reads back
                    // under the same culture.
                    updateTimeNode.InnerText = item.StoryUpdateTime.ToString();
                    storyNodes[storyNodes.Count - 1].AppendChild(updateTimeNode);

                    // Tạo node mới
                    String isfullVal      = item.IsFull ? "1" : "0";
                    // IsFull is stored as "1" or "0". The home-list reader maps "0" to false and
                    // anything else to true, so the flag comes back unchanged.
                    XmlNode isFullNode = doc.CreateNode(rootNodeType, "IsFull", "http://tempuri.org/");
                    isFullNode.InnerText = isfullVal;
                    storyNodes[storyNodes.Count - 1].AppendChild(isFullNode);

                    // Tạo node mới
                    XmlNode storyViewNode = doc.CreateNode(rootNodeType, "StoryView", "http://tempuri.org/");
                    storyViewNode.InnerText = item.StoryView;
                    storyNodes[storyNodes.Count - 1].AppendChild(storyViewNode);

                    // Tạo node mới
                    XmlNode lastChapTitleNode = doc.CreateNode(rootNodeType, "StoryTitleLastChap", "http://tempuri.org/");
                    lastChapTitleNode.InnerText = item.StoryTitleLastChap;
                    storyNodes[storyNodes.Count - 1].AppendChild(lastChapTitleNode);

                    // Tạo node mới
                    XmlNode lastChapterIdNode = doc.CreateNode(rootNodeType, "LastChapterId", "http://tempuri.org/");
                    lastChapterIdNode.InnerText = item.LastChapterId;
                    storyNodes[storyNodes.Count - 1].AppendChild(lastChapterIdNode);

                    // Tạo node mới
                    XmlNode nameKLastChapNode = doc.CreateNode(rootNodeType, "NameKLastChap", "http://tempuri.org/");
                    nameKLastChapNode.InnerText = item.NameKLastChap;
                    storyNodes[storyNodes.Count - 1].AppendChild(nameKLastChapNode);

                    // Tạo node mới
                    XmlNode storyImageNode = doc.CreateNode(rootNodeType, "StoryImage", "http://tempuri.org/");
                    storyImageNode.InnerText = item.StoryImage;
                    storyNodes[storyNodes.Count - 1].AppendChild(storyImageNode);

                    storyImageNode = null;
                }

                item = null;
                ns = null;

                // Saved only once every node was added, so a failure leaves the file as it was.
                doc.Save(path);
                return true;
            }
            catch
            {
                // Any failure returns false before the save, so the file keeps its earlier
                // content.
                return false;
            }
            finally
            {
                doc = null;
				
                GC.GetTotalMemory(false);
                GC.Collect(); 
                GC.GetTotalMemory(true);
            }
        }

        /// <summary>
        /// Danh sách toàn bộ truyện theo dõi
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="isXmlFile">Là xml file hay XML content</param>
        public List<TruyenTheoDoiModel> ParseSoapXmlForGetTruyenTheoDoi(string data, bool isXmlFile = true)
        {
            //Khởi tạo danh sách kết quả
            var result = new List<TruyenTheoDoiModel>();

            // Bắt lỗi
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

                if (isXmlFile)
                {
                    doc.Load(data);
                }
                else
                {
                    doc.LoadXml(data);
                }

                ns.AddNamespace("gtsr", "http://tempuri.org/"); //Thêm namespace

                // The totals and the two image paths are read once, from the first match in the
                // response, and copied onto every entry. TotalRowNotRead and TotalRow go through
                // Convert.ToInt32, so a non-numeric value makes the whole call return null.
                int totalRowNotRead = doc.SelectSingleNode("//gtsr:TotalRowNotRead", ns) != null ? Convert.ToInt32(doc.SelectSingleNode("//gtsr:TotalRowNotRead", ns).InnerText) : 0;
                string urlImageSmall = doc.SelectSingleNode("//gtsr:UrlImageSmall", ns) != null ? doc.SelectSingleNode("//gtsr:UrlImageSmall", ns).InnerText : string.Empty;
                string urlImageLarge = doc.SelectSingleNode("//gtsr:UrlImageLarge", ns) != null ? doc.SelectSingleNode("//gtsr:UrlImageLarge", ns).InnerText : string.Empty;
                int totalRow = doc.SelectSingleNode("//gtsr:TotalRow", ns) != null ? Convert.ToInt32(doc.SelectSingleNode("//gtsr:TotalRow", ns).InnerText) : 0;

                // Without any TruyenTheoDoiService element the result is an empty list, not null.
                if (doc.SelectSingleNode("//gtsr:TruyenTheoDoiService", ns) != null)
                {
                    // Đọc file xml từ LocalStorage
                    XmlNodeList followNodes = doc.SelectNodes("//gtsr:TruyenTheoDoiService", ns);

                    // Đọc dữ liệu từ soap xml request
                    foreach (XmlNode xNode in followNodes)
                    {
                        // Unlike the home list, entries are not filtered on empty text. A missing
                        // UserName falls back to a fixed name, other text fields fall back to
                        // empty strings, and Status defaults to 0.
                        result.Add(new TruyenTheoDoiModel
                        {
                            StoryMongoID = xNode["StoryID"] != null ? xNode["StoryID"].InnerText : string.Empty,
							UserName = xNode["UserName"] != null ? xNode["UserName"].InnerText : "SampleReader",
                            StoryName   = xNode["StoryName"] != null ? xNode["StoryName"].InnerText : string.Empty,
                            StoryTitleLastChap = xNode["StoryTitleLastChap"] != null ? xNode["StoryTitleLastChap"].InnerText : string.Empty,
                            StoryImage = xNode["StoryImage"] != null ? xNode["StoryImage"].InnerText : string.Empty,
							StoryNameKLastChap = xNode["StoryNameKLastChap"] != null ? xNode["StoryNameKLastChap"].InnerText : string.Empty,
							Status         = xNode["Status"] != null ? Convert.ToInt32(xNode["Status"].InnerText) : 0,
                            TotalRowNotRead = totalRowNotRead,
                            TotalRow = totalRow,
                            UrlImageSmall = urlImageSmall,
                            UrlImageLarge = urlImageLarge
                        });
                    }
					
                    followNodes = null;
                }

                data = null;
                doc = null;
                ns = null;
                return result;
            }
            catch 
            {
                return null;
            }
            finally
            {
                GC.GetTotalMemory(false);
                GC.GetTotalMemory(true);
            }
        }

        /// <summary>
        /// Follow truyện
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="isXmlFile">Có phải là xml file hay không</param>
        public Boolean ParseSoapXmlForTheoDoiTruyen(string data, bool isXmlFile = true)
        {
            // Bắt lỗi
            try
			{
				XmlDocument doc = new XmlDocument();
				XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

				if (isXmlFile)
				{
					doc.Load(data);
				}
				else
				{
					doc.LoadXml(data);
				}

				ns.AddNamespace("gtsr", "http://tempuri.org/");

				// Convert.ToBoolean accepts only "True" or "False" in any letter case, with
				// surrounding whitespace allowed. "1", "0" or a missing element throws and ends as
				// false, so false means either not followed or no readable answer.
				var isFollowed = Convert.ToBoolean(doc.SelectSingleNode("//gtsr:TheoDoiTruyenResult", ns).InnerText);

				data = null;
				doc = null;
				ns = null;
				return isFollowed;
			}
            catch 
            {
                return false;
            }
			finally
			{
                GC.GetTotalMemory(false);
                GC.Collect();
                GC.GetTotalMemory(true);
			}
        }

        /// <summary>
        /// Clears every Story whose MongoId equals the item's instead of deleting the element.
        /// RemoveAll drops the children and attributes and leaves an empty Story, which
        /// ParseSoapXmlForHomeItems skips because its text is empty. The method returns true even
        /// when nothing matched.
        /// </summary>
        public Boolean RemoveFromSoapXmlForFollowStory(String path, StoryModel item)
        {
            XmlDocument doc = new XmlDocument();

            // Bắt lỗi
            try
            {
                
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                doc.Load(path);

                ns.AddNamespace("gtsr", "http://tempuri.org/");

                XmlNodeList storyNodes = doc.SelectNodes("//gtsr:Story", ns);

                foreach (XmlNode xNode in storyNodes)
                {
                    // The comparison is exact and case-sensitive, and a Story without a MongoId
                    // child is never matched.
                    if (xNode["MongoId"] != null && xNode["MongoId"].InnerText == item.MongoId)
                    {
                        xNode.RemoveAll();
                    }
                }
                item = null;
                ns = null;
                doc.Save(path);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                doc = null;
                GC.GetTotalMemory(false);
                GC.Collect(); 
                GC.GetTotalMemory(true);
            }
        }

        /// <summary>
        /// Parses the soap xml for update status follow story.
        /// </summary>
        /// <returns><c>true</c>, if soap xml for update status follow story was parsed, <c>false</c> otherwise.</returns>
        /// <param name="data">Data.</param>
        /// <param name="isXmlFile">If set to <c>true</c> is xml file.</param>
        public Boolean ParseSoapXmlForUpdateStatusFollowStory(string data, bool isXmlFile = true)
        {
            XmlDocument doc = new XmlDocument();
            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

            try
            {
                if (isXmlFile)
                {
                    doc.Load(data);
                }
                else
                {
                    doc.LoadXml(data);
                }

                ns.AddNamespace("gtsr", "http://tempuri.org/");

                // Boolean.Parse takes "True" or "False" in any case. A missing element or any
                // other text throws, and the method returns false.
                var result = doc.SelectSingleNode("//gtsr:UpdateTruyenTheoDoiStatusResult", ns).InnerText != null ? Boolean.Parse(doc.SelectSingleNode("//gtsr:UpdateTruyenTheoDoiStatusResult", ns).InnerText) : false;

                return result;
            }
            catch
            {
                return false;
            }
            finally
            {
                data = null;
                doc = null;
                ns = null;

                GC.GetTotalMemory(false);
                GC.Collect(); 
                GC.GetTotalMemory(true);
            }
        }

        #region Handling elements for comment mode 

        /// <summary>
        /// Danh sách comment ở ChapterDetail
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="isXmlFile">Có phải là xml file hay không.</param>
        public List<CommentModel> ParseSoapXmlItemsForComment(string data, bool isXmlFile = true)
        {
            var result = new List<CommentModel>();

            // Bắt lỗi
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

                if (isXmlFile)
                {
                    doc.Load(data);
                }
                else
                {
                    doc.LoadXml(data);
                }

                // Comments come back as one flat list in document order. IsChild is true when
                // IdCommentParent exists and is not "0", so a top-level comment carries "0" or no
                // parent element at all.
                ns.AddNamespace("gtsr", "http://tempuri.org/");

                // Đọc file xml từ LocalStorage
                XmlNodeList comments = doc.SelectNodes("//gtsr:CommentStory", ns);

                // Đọc dữ liệu từ soap xml request
				foreach (XmlNode xNode in comments)
				{
					// UrlAvatar is the first UrlAvatar in the whole response, looked up again for
					// each comment, so every comment gets the same value or the fixed fallback
					// path. DateTimeOffset.Parse keeps the offset written in the text, and
					// LocalDateTime converts it to the device zone: a time marked +07:00 shows
					// seven hours earlier on a device at UTC. A non-numeric TypeID makes the whole
					// call return null.
					result.Add(new CommentModel
					{
                        UrlAvatar = doc.SelectSingleNode("//gtsr:UrlAvatar", ns) != null ? doc.SelectSingleNode("//gtsr:UrlAvatar", ns).InnerText : "http://weldelia.example/Pictures/Users",
						MongoId = xNode["MongoId"] != null ? xNode["MongoId"].InnerText : string.Empty,
						StoryID = xNode["StoryID"] != null ? xNode["StoryID"].InnerText : string.Empty,
                        StoryName = xNode["StoryName"] != null ? xNode["StoryName"].InnerText : string.Empty,
						TypeID = xNode["TypeID"] != null ? Convert.ToInt32(xNode["TypeID"].InnerText) : 0,
                        LinkUrl = xNode["LinkUrl"] != null ? xNode["LinkUrl"].InnerText : string.Empty,
						UserNameComment = xNode["UserNameComment"] != null ? xNode["UserNameComment"].InnerText : string.Empty,
						UserIdComment = xNode["UserIdComment"] != null ? xNode["UserIdComment"].InnerText : string.Empty,
						IdCommentParent = xNode["IdCommentParent"] != null ? xNode["IdCommentParent"].InnerText : string.Empty,
						IsChild = xNode["IdCommentParent"] != null && xNode["IdCommentParent"].InnerText != "0",
                        CommentDatePost = xNode["CommentDatePost"] != null ? DateTimeOffset.Parse(xNode["CommentDatePost"].InnerText).LocalDateTime : DateTime.Now,
						CommentContent = xNode["CommentContent"] != null ? xNode["CommentContent"].InnerText : string.Empty,
                        UserLevel = xNode["UserLevel"]?["DangCapName"] != null ? xNode["UserLevel"]["DangCapName"].InnerText : string.Empty,
						UserAvatar = xNode["UserAvatar"] != null ? xNode["UserAvatar"].InnerText : string.Empty,
						UserType = xNode["UserType"] != null ? xNode["UserType"].InnerText : string.Empty
					});
				}
				
                data = null;
                comments = null;
                doc = null;
                ns = null;
                return result;
            }
            catch
            {
                return null;
            }
            finally
            {
                GC.GetTotalMemory(false);
                GC.Collect(); 
                GC.GetTotalMemory(true);
            }
        }

        /// <summary>
        /// Lấy list notifycation by user
        /// </summary>
        public List<NotifyModel> ParseSoapXmlItemsForGetNotificationByUser(string data, bool isXmlFile = true)
        {
            var result = new List<NotifyModel>();

            // Bắt lỗi
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

                if (isXmlFile)
                {
                    doc.Load(data);
                }
                else
                {
                    doc.LoadXml(data);
                }

                ns.AddNamespace("gtsr", "http://tempuri.org/");

                // Đọc file xml từ LocalStorage
                XmlNodeList notificationNodes = doc.SelectNodes("//gtsr:Notification", ns);

                // Đọc dữ liệu từ soap xml request
                foreach (XmlNode xNode in notificationNodes)
                {
                    // Heading starts empty and stays empty for a notification without
                    // ContentNotifyCation.
                    String tempHeadingContent = string.Empty;
                    // If the escaped text is not well-formed markup, setting InnerXml throws and
                    // the whole list becomes null.
                    if (xNode["ContentNotifyCation"] != null)
                    {   
                        // Bởi vì trường contentNotify chứa thuộc trong data bị mã hóa
                        // Ta cần phải decode trước
                        xNode["ContentNotifyCation"].InnerXml = xNode["ContentNotifyCation"].InnerText;
                        // After the re-parse, the direct text or CDATA children are scanned and
                        // the last one wins. For content "<strong>X</strong> replied to
                        // <a>Story</a>", the children are strong, the text " replied to " and a,
                        // so Heading is " replied to ". Text inside strong or a is not a direct
                        // child and is not picked here.
                        foreach(XmlNode xNodeChild in xNode["ContentNotifyCation"].ChildNodes)
                        {
                            if (xNodeChild.NodeType == XmlNodeType.Text || xNodeChild.NodeType == XmlNodeType.CDATA)
                                tempHeadingContent = xNodeChild.Value;
                        }
                    }
                    
                    // The emptiness test runs after the content has been rewritten, so a
                    // notification whose text is empty is dropped.
                    if (xNode != null && !String.IsNullOrEmpty(xNode.InnerText))
                    {
                        // ContentNotification is the text of the first a child and UserNameComment
                        // the text of the first strong child of the re-parsed content. IsRead is
                        // true only for "1", and DateCreate is parsed in the current culture,
                        // defaulting to now.
                        result.Add(new NotifyModel
                        {
                            UserID = xNode["UserID"] != null ? xNode["UserID"].InnerText : string.Empty,
                            UserName = xNode["UserName"] != null ? xNode["UserName"].InnerText : string.Empty,
                            DateCreate = xNode["DateCreate"] != null ? Convert.ToDateTime(xNode["DateCreate"].InnerText) : DateTime.Now,
                            Heading = tempHeadingContent,
                            ContentNotification = xNode["ContentNotifyCation"] != null && xNode["ContentNotifyCation"]["a"] != null ? xNode["ContentNotifyCation"]["a"].InnerText : string.Empty,
                            IsRead = xNode["IsRead"] != null && xNode["IsRead"].InnerText == "1" ? true : false,
                            UserNameComment = xNode["ContentNotifyCation"] != null && xNode["ContentNotifyCation"]["strong"] != null ? xNode["ContentNotifyCation"]["strong"].InnerText : string.Empty
                        });
                    }
                }

                data = null;
                doc = null;
                ns = null;
                notificationNodes = null;

                return result;
            }
            catch
            {
                return null;
            }
            finally
            {
                GC.GetTotalMemory(false);
                GC.Collect();
                GC.GetTotalMemory(true);
            }
        }

        /// <summary>
        /// Gửi comment
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="isXmlFile">Có phải là xml file hay không.</param>
        public String ParseSoapXmlForPostComment(string data, bool isXmlFile = true)
        {
            XmlDocument doc = new XmlDocument();
            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

            // Bắt lỗi
            try
            {
                if (isXmlFile)
                {
                    doc.Load(data);
                }
                else
                {
                    doc.LoadXml(data);
                }

                ns.AddNamespace("gtsr", "http://tempuri.org/");

                // The result text is returned as it is. A missing element throws and, like
                // malformed XML, gives "0", so a "0" from the service looks the same as a failure.
                var result = doc.SelectSingleNode("//gtsr:PostCommentResult", ns).InnerText != null ? doc.SelectSingleNode("//gtsr:PostCommentResult", ns).InnerText : "0";

                return result;
            }
            catch
            {
                return "0";
            }
            finally
            {
                data = null;
                doc = null;
                ns = null;

                GC.GetTotalMemory(false);
                GC.Collect();
                GC.GetTotalMemory(true);
            }
        }
        #endregion

        #region Handling elements for favorites mode

        /// <summary>
        /// Lưu bookmark
        /// </summary>
        /// <returns><c>true</c>, if XML for bookmark stories was written, <c>false</c> otherwise.</returns>
        /// <param name="path">Path.</param>
        /// <param name="infos">Infos.</param>
        public Boolean WriteXmlForBookmarkStories(string path, List<BookmarkModel> infos)
        {
            // Bắt lỗi
            try
            {
                // Tạo store history xml content structure.
                string storeXmlContent = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
                // The root has no namespace, while each bookmark declares the app namespace as its
                // default. That puts bookmark and its children in that namespace, which is how
                // GetXmlForBookmarkStories finds them through the gtsr prefix.
                storeXmlContent += "<allbookmark>";

                // A null list writes nothing and still returns true, leaving any earlier file in
                // place; an empty list writes a root with no bookmarks.
                if (infos != null)
                {
                    foreach (BookmarkModel item in infos)
                    {
                        // Text fields pass through SecurityElement.Escape, so a story name
                        // containing < or & is written as entities. BookmarkRow is an int appended
                        // directly. BookmarRow is the element name the reader looks for, so writer
                        // and reader have to change together.
                        storeXmlContent += "<bookmark xmlns=\"http://weldelia.com/\"><StoryId>" + SecurityElement.Escape(item.StoryId) + "</StoryId><StoryName>" + SecurityElement.Escape(item.StoryName) + "</StoryName><ChapterName>" + SecurityElement.Escape(item.ChapterName) + "</ChapterName><ChapterId>" + SecurityElement.Escape(item.ChapterId) + "</ChapterId><BookmarRow>" + item.BookmarkRow + "</BookmarRow></bookmark>";
                    }

                    storeXmlContent += "</allbookmark>";

                    // WriteAllText replaces the whole file on each call; no earlier bookmark
                    // survives unless it is in infos.
                    File.WriteAllText(path, storeXmlContent, Encoding.UTF8);
                }

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                GC.GetTotalMemory(false);
                GC.Collect();
                GC.GetTotalMemory(true);
            }
        }

        /// <summary>
        /// Lấy xml nội dung dành cho bookmark
        /// </summary>
        /// <returns>The XM for bookmard stories.</returns>
        /// <param name="path">Path.</param>
        public List<BookmarkModel> GetXmlForBookmarkStories(string path)
        {
            List<BookmarkModel> result = new List<BookmarkModel>();

            // A missing file gives an empty list; a file that cannot be loaded, or a BookmarRow
            // that is not an integer, gives null.
            if (File.Exists(path))
            {
                XmlDocument doc = new XmlDocument();
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

                try
                {
                    doc.Load(path);
                    ns.AddNamespace("gtsr", "http://weldelia.com/");

                    if (doc.SelectSingleNode("//gtsr:bookmark", ns) != null)
                    {
                        XmlNodeList bookmarksNode = doc.SelectNodes("//gtsr:bookmark", ns);
                        
                        foreach (XmlNode xNode in bookmarksNode)
                        {
                            // Missing text fields fall back to a fixed placeholder rather than an
                            // empty string, and a missing BookmarRow gives a row of 0.
                            result.Add(new BookmarkModel
                            {
                                StoryId = xNode["StoryId"] != null ? xNode["StoryId"].InnerText : "Weldelia",
                                StoryName = xNode["StoryName"] != null ? xNode["StoryName"].InnerText : "Weldelia",
                                ChapterId = xNode["ChapterId"] != null ? xNode["ChapterId"].InnerText : "Weldelia",
                                ChapterName = xNode["ChapterName"] != null ? xNode["ChapterName"].InnerText : "Weldelia",
                                BookmarkRow = xNode["BookmarRow"] != null ? Convert.ToInt32(xNode["BookmarRow"].InnerText) : 0
                            });
                        }

                        bookmarksNode = null;
                    }
                   
                    return result;
                }
                catch
                {
                    return null;
                }
                finally
                {
                    doc = null;
                    ns = null;
                    GC.GetTotalMemory(false);
                    GC.Collect();
                    GC.GetTotalMemory(true);
                }
            }

            return result;
        }
        #endregion

        #region Handling elements for following mode

        /// <summary>
        /// Ghi danh sách truyện theo dõi vào file xml trên máy
        /// </summary>
        /// <returns><c>true</c>, if the file was written, <c>false</c> otherwise.</returns>
        /// <param name="path">Path.</param>
        /// <param name="infos">Infos.</param>
        public Boolean WriteXmlForReadingFollowStory(string path, List<TruyenTheoDoiModel> infos)
        {
            // A null list (the file could not be read) leaves the file as it is; an empty list is
            // written as a file with no story.
            if (infos == null)
                return false;

            XmlDocument doc = new XmlDocument();

            // Bắt lỗi
            try
            {
                // Building the file through XmlDocument lets the DOM escape the values, so names
                // containing < or & come back unchanged. The declaration is inserted before the
                // root, so it stays the document's first node.
                XmlNode rootNode = doc.AppendChild(doc.CreateElement("allfollow", "http://weldelia.com/"));
                doc.InsertBefore(doc.CreateXmlDeclaration("1.0", "utf-8", null), rootNode);

                foreach (TruyenTheoDoiModel item in infos)
                {
                    XmlNode followNode = rootNode.AppendChild(doc.CreateElement("follow", "http://weldelia.com/"));
                    AppendFollowField(followNode, "StoryMongoID", item.StoryMongoID);
                    AppendFollowField(followNode, "StoryName", item.StoryName);
                    AppendFollowField(followNode, "StoryImage", item.StoryImage);
                    AppendFollowField(followNode, "StoryTitleLastChap", item.StoryTitleLastChap);
                    AppendFollowField(followNode, "StoryNameKLastChap", item.StoryNameKLastChap);
                    AppendFollowField(followNode, "UrlImageSmall", item.UrlImageSmall);
                    AppendFollowField(followNode, "UrlImageLarge", item.UrlImageLarge);
                    // Status and SoLanXem are written as plain integers and read back with
                    // Convert.ToInt32.
                    AppendFollowField(followNode, "Status", item.Status.ToString());
                    AppendFollowField(followNode, "SoLanXem", item.SoLanXem.ToString());
                    // The round-trip format keeps the DateTimeKind and every tick. A UTC time is
                    // written with a trailing Z, and ReadXmlForReadingFollowStory reads it back as
                    // UTC with the same value.
                    AppendFollowField(followNode, "StoryUpdateTime", XmlConvert.ToString(item.StoryUpdateTime, XmlDateTimeSerializationMode.RoundtripKind));
                }

                // Save replaces the whole file, so the list passed in becomes the complete set of
                // followed stories.
                doc.Save(path);

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                doc = null;

                GC.GetTotalMemory(false);
                GC.Collect();
                GC.GetTotalMemory(true);
            }
        }

        /// <summary>
        /// Creates the element through followNode.OwnerDocument, so it belongs to the same
        /// document. Its unprefixed name is what the child lookups in ReadXmlForReadingFollowStory
        /// match.
        /// </summary>
        private static void AppendFollowField(XmlNode followNode, string name, string value)
        {
            XmlNode fieldNode = followNode.AppendChild(followNode.OwnerDocument.CreateElement(name, "http://weldelia.com/"));

            // An empty value stays an empty element, which reads back as an empty string.
            if (!string.IsNullOrEmpty(value))
                fieldNode.InnerText = value;
        }

        /// <summary>
        /// Lấy danh sách truyện theo dõi từ file xml trên máy
        /// </summary>
        /// <returns>The followed stories; empty when the file does not exist, null when it cannot be read.</returns>
        /// <param name="path">Path.</param>
        public List<TruyenTheoDoiModel> ReadXmlForReadingFollowStory(string path)
        {
            var result = new List<TruyenTheoDoiModel>();

            if (!File.Exists(path))
                return result;

            XmlDocument doc = new XmlDocument();
            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

            try
            {
                doc.Load(path);
                ns.AddNamespace("gtsr", "http://weldelia.com/");

                // Each follow element becomes one model. Missing text fields read as empty
                // strings, missing Status and SoLanXem as 0, and a missing time as the current
                // time. A non-numeric number, or a time not in XML date format, throws and turns
                // the whole result into null.
                foreach (XmlNode xNode in doc.SelectNodes("//gtsr:follow", ns))
                {
                    result.Add(new TruyenTheoDoiModel
                    {
                        StoryMongoID = xNode["StoryMongoID"] != null ? xNode["StoryMongoID"].InnerText : string.Empty,
                        StoryName = xNode["StoryName"] != null ? xNode["StoryName"].InnerText : string.Empty,
                        StoryImage = xNode["StoryImage"] != null ? xNode["StoryImage"].InnerText : string.Empty,
                        StoryTitleLastChap = xNode["StoryTitleLastChap"] != null ? xNode["StoryTitleLastChap"].InnerText : string.Empty,
                        StoryNameKLastChap = xNode["StoryNameKLastChap"] != null ? xNode["StoryNameKLastChap"].InnerText : string.Empty,
                        UrlImageSmall = xNode["UrlImageSmall"] != null ? xNode["UrlImageSmall"].InnerText : string.Empty,
                        UrlImageLarge = xNode["UrlImageLarge"] != null ? xNode["UrlImageLarge"].InnerText : string.Empty,
                        Status = xNode["Status"] != null ? Convert.ToInt32(xNode["Status"].InnerText) : 0,
                        SoLanXem = xNode["SoLanXem"] != null ? Convert.ToInt32(xNode["SoLanXem"].InnerText) : 0,
                        StoryUpdateTime = xNode["StoryUpdateTime"] != null ? XmlConvert.ToDateTime(xNode["StoryUpdateTime"].InnerText, XmlDateTimeSerializationMode.RoundtripKind) : DateTime.Now
                    });
                }

                return result;
            }
            catch
            {
                return null;
            }
            finally
            {
                doc = null;
                ns = null;
                GC.GetTotalMemory(false);
                GC.Collect();
                GC.GetTotalMemory(true);
            }
        }
        #endregion

        #region Handling settings Mode

        /// <summary>
        /// Saves the XML for setting general.
        /// </summary>
        /// <returns><c>true</c>, if XML for setting general was saved, <c>false</c> otherwise.</returns>
        /// <param name="path">Path.</param>
        /// <param name="info">Info.</param>
        public Boolean WriteXmlForSettingGeneral(string path, SettingGeneralModel info)
        {
            // Bắt lỗi
            try
            {
                // A null model writes nothing and still returns true.
                if (info != null)
                {
                    // Tạo store history xml content structure.
                    string storeXmlContent = String.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><allsetting><setting xmlns=\"http://weldelia.com/\"><IsVerticalDirection>{0}</IsVerticalDirection><IsAnimated>{1}</IsAnimated><IsTheme1>{2}</IsTheme1><IsShowMessageFixVNPTNetwork>{3}</IsShowMessageFixVNPTNetwork><Brightness>{4}</Brightness><LastVisited>{5}</LastVisited></setting></allsetting>", 
						info.IsVerticalDirection ? "1" : "0",
						info.IsAnimated ? "1" : "0",
						info.IsTheme1 ? "1" : "0",
						info.IsShowMessageFixVNPTNetwork ? "1" : "0",
						info.Brightness.ToString(),
						info.LastVisited.ToString()
					);
                    
					// The flags are stored as "1" or "0" to match the reader's test for "1".
					// Brightness and LastVisited use ToString in the current culture, and the
					// reader parses them back with Convert.ToInt32 and Convert.ToDateTime. The
					// whole file is replaced on each call.
					File.WriteAllText(path, storeXmlContent, Encoding.UTF8);
                }

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                GC.GetTotalMemory(false);
                GC.Collect();
                GC.GetTotalMemory(true);
            }
        }

        /// <summary>
        /// Lấy xml nội dung cho cài đặ t
        /// </summary>
        /// <returns>The XM for setting general.</returns>
        /// <param name="path">Path.</param>
        public SettingGeneralModel GetXmlForSettingGeneral(string path)
        {
            // Giá trị trả về
            SettingGeneralModel defaultResult = new SettingGeneralModel(true);

            if (File.Exists(path))
            {
                XmlDocument doc = new XmlDocument();
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

                try
                {
                    doc.Load(path);
                    ns.AddNamespace("gtsr", "http://weldelia.com/");

                    XmlNode settingNode = doc.SelectSingleNode("//gtsr:setting", ns);

                    // A file without a setting element in the app namespace drops through to the
                    // default model at the end.
                    if (settingNode != null)
                    {
                        // Each missing element falls back on its own: the three display flags to
                        // true, the message flag to false, Brightness to 20 and LastVisited to
                        // now.
                        return new SettingGeneralModel(true)
                        {
                            IsVerticalDirection = settingNode["IsVerticalDirection"]  != null ? settingNode["IsVerticalDirection"].InnerText == "1" : true,
                            IsAnimated          = settingNode["IsAnimated"] != null ? settingNode["IsAnimated"].InnerText == "1" : true,
                            IsTheme1            = settingNode["IsTheme1"] != null ? settingNode["IsTheme1"].InnerText == "1" : true,
                            IsShowMessageFixVNPTNetwork = settingNode["IsShowMessageFixVNPTNetwork"] != null ? settingNode["IsShowMessageFixVNPTNetwork"].InnerText == "1" : false,
                            Brightness          = settingNode["Brightness"] != null ? Convert.ToInt32(settingNode["Brightness"].InnerText) : 20,
                            LastVisited         = settingNode["LastVisited"] != null ? Convert.ToDateTime(settingNode["LastVisited"].InnerText) : DateTime.Now
                        };
                    }
                }
                catch
                {
                    // Any failure, such as a non-numeric Brightness, discards every stored value
                    // and returns the default model rather than a mix of stored and default
                    // values.
                    return defaultResult;
                }
                finally
                {

                }
            }

            return defaultResult;
        }

        /// <summary>
        /// History a store resource save XML content.
        /// </summary>
        /// <param name="path">Path</param>
        /// <returns>Boolean</returns>
        public Boolean WriteXmlForHistoryStories(string path, List<HistoryModel> infos)
        {
            // Bắt lỗi
            try
            {
                // Tạo store history xml content structure.
                string storeXmlContent = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
                storeXmlContent += "<allhistories>";

                // A null list writes nothing and returns true; an empty list writes a root with no
                // history entries.
                if (infos != null)
                {
                    foreach (HistoryModel item in infos)
                    {
                        // Empty or null text fields are written as the placeholder before
                        // escaping, so a file written here has no empty element for them.
                        // LastUpdateDate uses the default DateTime text of the current culture,
                        // which GetXmlForHistoryStories parses back with Convert.ToDateTime.
                        storeXmlContent += "<history xmlns=\"http://weldelia.com/\">" + 
                                                "<StoryId>" + (String.IsNullOrEmpty(item.StoryId) ? "Weldelia" : SecurityElement.Escape(item.StoryId)) + "</StoryId>" +
                                                "<StoryName>" + (String.IsNullOrEmpty(item.StoryName) ? "Weldelia" : SecurityElement.Escape(item.StoryName)) + "</StoryName>" +
                                                "<ChapterName>" + (String.IsNullOrEmpty(item.ChapterName) ? "Weldelia" : SecurityElement.Escape(item.ChapterName)) + "</ChapterName>" +
                                                "<ChapterId>" + (String.IsNullOrEmpty(item.ChapterId) ? "Weldelia" : SecurityElement.Escape(item.ChapterId)) + "</ChapterId>" +
                                                "<BookmarRow>" + item.BookmarkRow + "</BookmarRow>" +
												"<LastUpdateDate>" + item.LastUpdateDate + "</LastUpdateDate>" +
                                            "</history>";
                    }

                    storeXmlContent += "</allhistories>";

                    File.WriteAllText(path, storeXmlContent, Encoding.UTF8);
                }

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                GC.GetTotalMemory(false);
                GC.Collect();
                GC.GetTotalMemory(true);
            }
        }

        /// <summary>
        /// Get a history popular store results.
        /// </summary>
        /// <returns>List<HistoryModel></returns>
        /// <param name="path">Xml File path</param>
        public List<HistoryModel> GetXmlForHistoryStories(String path)
        {
            List<HistoryModel> result = new List<HistoryModel>();

            // A missing file gives an empty list; a file that cannot be loaded, or a date or row
            // that does not parse, gives null.
            if (File.Exists(path))
            {
                XmlDocument doc = new XmlDocument();
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

                try
                {
                    doc.Load(path);
                    ns.AddNamespace("gtsr", "http://weldelia.com/");

                    if (doc.SelectSingleNode("//gtsr:history", ns) != null)
                    {
                        XmlNodeList historyNode = doc.SelectNodes("//gtsr:history", ns);

                        foreach (XmlNode xNode in historyNode)
                        {
                            // A missing LastUpdateDate becomes DateTime.MinValue rather than now,
                            // so such an entry compares earlier than any real date.
                            result.Add(new HistoryModel
                            {
                                StoryId = xNode["StoryId"] != null ? xNode["StoryId"].InnerText : "Weldelia",
                                StoryName = xNode["StoryName"] != null ? xNode["StoryName"].InnerText : "Weldelia",
                                ChapterId = xNode["ChapterId"] != null ? xNode["ChapterId"].InnerText : "Weldelia",
                                ChapterName = xNode["ChapterName"] != null ? xNode["ChapterName"].InnerText : "Weldelia",
                                BookmarkRow = xNode["BookmarRow"] != null ? Convert.ToInt32(xNode["BookmarRow"].InnerText) : 0,
                                LastUpdateDate = xNode["LastUpdateDate"] != null ? Convert.ToDateTime(xNode["LastUpdateDate"].InnerText) : DateTime.MinValue
                            });
                        }
                        
                        historyNode = null;
                    }

                    return result;
                }
                catch
                {
                    return null;
                }
                finally
                {
                    doc = null;
                    ns = null;
                    GC.GetTotalMemory(false);
                    GC.Collect();
                    GC.GetTotalMemory(true);
                }
            }

            return result;
        }
        #endregion

        #region Handling elements for menu category mode

        /// <summary>
        /// Ghi xml content category dùng cho phần mềm
        /// </summary>
        /// <returns>The BLX for menu category.</returns>
        /// <param name="path">Path.</param>
        /// <param name="infos">Infos.</param>
        public Boolean WriteXmlForMenuCategory(string path, List<StoryTypeModel> infos)
        {
            // Bắt lỗi
            try
            {
                // Tạo store history xml content structure.
                var storeXmlContent = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
                storeXmlContent += "<CategoryType>";

                // Only a non-empty list is written. Null or empty returns true and leaves any
                // earlier file as it is, so an empty list does not clear the stored categories.
                if (infos != null && infos.Count > 0)
                {
                    foreach (StoryTypeModel item in infos)
                    {
                        // Name and MongoId are escaped, and IDType is written as a plain number
                        // for GetXmlForMenuCategory to parse.
                        storeXmlContent += "<StoryType xmlns=\"http://weldelia.com/\">"
                                               + "<Name>" + SecurityElement.Escape(item.Name) + "</Name>"
                                               + "<MongoId>" + SecurityElement.Escape(item.MongoId) + "</MongoId>"
                                               + "<IDType>" + item.IDType + "</IDType>"
                                           + "</StoryType>";
                    }

                    storeXmlContent += "</CategoryType>";

                    File.WriteAllText(path, storeXmlContent, Encoding.UTF8);
                }

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                GC.GetTotalMemory(false);
                GC.Collect();
                GC.GetTotalMemory(true);
            }
        }

        /// <summary>
        /// Lấy xml content cho category dùng cho phần mềm
        /// </summary>
        /// <returns>The XM for menu category.</returns>
        /// <param name="path">Path.</param>
        public List<StoryTypeModel> GetXmlForMenuCategory(String path)
        {
            var result = new List<StoryTypeModel>();

            if (File.Exists(path))
            {
                XmlDocument doc = new XmlDocument();
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

                try
                {
                    doc.Load(path);
                    ns.AddNamespace("gtsr", "http://weldelia.com/");
                
                    if (doc.SelectSingleNode("//gtsr:StoryType", ns) != null)
                    {
                        XmlNodeList storyTypeNodes = doc.SelectNodes("//gtsr:StoryType", ns);
                        
                        foreach (XmlNode xNode in storyTypeNodes)
                        {  
                            // A missing Name or MongoId falls back to a fixed placeholder and a
                            // missing IDType to 40; a non-numeric IDType makes the whole call
                            // return null.
                            result.Add(new StoryTypeModel
                            {
                                Name            = xNode["Name"] != null ? xNode["Name"].InnerText : "Đang cập nhật",
                                MongoId         = xNode["MongoId"] != null ? xNode["MongoId"].InnerText : "Đang cập nhật",
                                IDType          = xNode["IDType"] != null ? Convert.ToInt32(xNode["IDType"].InnerText) : 40
                            });
                        }

                        storyTypeNodes = null;
                    }

                    return result;
                }
                catch
                {
                    return null;
                }
                finally
                {
                    doc = null;
                    ns = null;
                    GC.GetTotalMemory(false);
                    GC.Collect();
                    GC.GetTotalMemory(true);
                }
            }

            return result;
        }

        #endregion



        #region Business chung cho quảng cáo


		/// <summary>
		/// Lấy nội dung quảng cáo listAds
		/// </summary>
		/// <returns>The XM for ads.</returns>
		/// <param name="data">Data.</param>
		public List<AdsModel> GetXmlForAds(string data)
		{
			var result = new List<AdsModel>();

			XmlDocument doc = new XmlDocument();
			XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

			try
			{
				doc.LoadXml(data);
				// The prefix is bound to the empty namespace but not used. The queries below carry
				// no prefix, so they match only ads and advert elements outside any namespace.
				ns.AddNamespace("gtsr", string.Empty);

				if(doc.SelectSingleNode("//ads", ns) != null)
				{
			        // Once an ads element exists anywhere, advert elements are gathered from the
			        // whole document, not only those inside ads.
			        XmlNodeList advertNodes = doc.SelectNodes("//advert", ns);
					foreach (XmlNode xNode in advertNodes)
					{
						// display has to be exactly "1" for Display to be true. Each missing ID
						// falls back to its placeholder text, and the OS fields fall back to "2"
						// and "Android".
						result.Add(new AdsModel
						{
							Display = xNode["display"] != null && xNode["display"].InnerText == "1" ? true : false,
							AccountID = xNode["accountid"] != null ? xNode["accountid"].InnerText : "YOUR_ADMOB_PUBLISHER_ID",
                            OSID = xNode["OSID"] != null ? xNode["OSID"].InnerText : "2",
                            OSName = xNode["OSName"] != null ? xNode["OSName"].InnerText : "Android",
							AdMobIDBanner = xNode["admodIDbanner"] != null ? xNode["admodIDbanner"].InnerText : "YOUR_ADMOB_BANNER_UNIT_ID",
							AdMobIDFull = xNode["admodIDFull"] != null ? xNode["admodIDFull"].InnerText : "YOUR_ADMOB_INTERSTITIAL_UNIT_ID",
							NameAd = xNode["namead"] != null ? xNode["namead"].InnerText : "Google Admobs",
							FbIDBanner = xNode["fbbanner"] != null ? xNode["fbbanner"].InnerText : "YOUR_FB_BANNER_PLACEMENT_ID",
							FbIDFull = xNode["fbfull"] != null ? xNode["fbfull"].InnerText : "YOUR_FB_INTERSTITIAL_PLACEMENT_ID",
						});
					}

					advertNodes = null;
				}

				// On failure the catch returns this same list, holding any adverts added before
				// the exception, so the method returns a list in every case.
				return result;
			}
			catch 
			{
				// Trả về giá trị mặc định
				return result;
			}
			finally
			{
				doc = null;
				ns = null;

				GC.GetTotalMemory(false);
				GC.Collect();
				GC.GetTotalMemory(true);
			}
        }

		/// <summary>
		/// Lấy phiên bản của truyện
		/// </summary>
		/// <returns>The XM for version.</returns>
		/// <param name="data">Data.</param>
		public VersionModel GetXmlForVersion(string data)
		{
			XmlDocument doc = new XmlDocument();
			XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

			try
			{
				doc.LoadXml(data);
				ns.AddNamespace("gtsr", string.Empty);

				// Fields are taken from the first matching element anywhere in the document, not
				// only inside update, and isupdate is true only for "1". Without an update
				// element, and on any failure, a fixed default model with isupdate false is
				// returned, so callers never receive null.
				if (doc.SelectSingleNode("//update", ns) != null)
				{
					return new VersionModel
					{
						version = doc.SelectSingleNode("//version", ns) != null ? doc.SelectSingleNode("//version", ns).InnerText : "1.1.0",
						isupdate = doc.SelectSingleNode("//isupdate", ns) != null && doc.SelectSingleNode("//isupdate", ns).InnerText == "1" ? true : false,
						linkupdate = doc.SelectSingleNode("//linkupdate", ns) != null ? doc.SelectSingleNode("//linkupdate", ns).InnerText : "https://play.google.com/store/apps/details?id=com.weldelia.manga",
						idversion = doc.SelectSingleNode("//idversion", ns) != null ? doc.SelectSingleNode("//idversion", ns).InnerText : "110"
					};
				}

				//Trả về giá trị mặc định
				return new VersionModel
				{
					version = "1.1.0",
					isupdate = false,
					linkupdate = "https://play.google.com/store/apps/details?id=com.weldelia.manga",
					idversion = "100"
				};
			}
			catch 
			{
				//Trả về giá trị mặc định
				return new VersionModel
				{
					version = "1.1.0",
					isupdate = false,
					linkupdate = "https://play.google.com/store/apps/details?id=com.weldelia.manga",
					idversion = "110"
				};
			}
			finally
			{
				doc = null;
				ns = null;

				GC.GetTotalMemory(false);
				GC.Collect();
				GC.GetTotalMemory(true);
			}
		}
        #endregion


    }
}
