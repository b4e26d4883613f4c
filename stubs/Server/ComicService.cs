// Stand-in for the comic web service's operations (services.asmx?op=…, updateversion_pro.xml,
// admodserviceweldelia.xml, Pictures/…): each answer is computed from ComicData and the request,
// shaped as the app's XmlParser reads it (SOAP envelope, elements in http://tempuri.org/).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace WeldeLia.Server
{
    internal sealed class Answer
    {
        public int Status = 200;
        public string ContentType = "text/xml; charset=utf-8";
        public byte[] Body = new byte[0];

        public static Answer Xml(string xml) => new Answer { Body = Encoding.UTF8.GetBytes(xml) };
        public static Answer NotFound(string why) =>
            new Answer { Status = 404, ContentType = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(why) };
    }

    /// <summary>Request values by name, matched case-insensitively; the first one given wins.</summary>
    internal sealed class Values
    {
        public readonly List<KeyValuePair<string, string>> Items = new List<KeyValuePair<string, string>>();

        public string Get(params string[] names)
        {
            foreach (var n in names)
                foreach (var kv in Items)
                    if (string.Equals(kv.Key, n, StringComparison.OrdinalIgnoreCase))
                        return kv.Value;
            return null;
        }

        /// <summary>
        /// Splits "a=1&amp;b=2". The app puts values in without encoding them, so a piece that does
        /// not start with "name=" belongs to the value before it (an "&amp;" typed in a comment).
        /// </summary>
        public static Values Parse(string text, bool plusIsSpace)
        {
            var v = new Values();
            if (string.IsNullOrEmpty(text)) return v;
            foreach (var piece in text.Split('&'))
            {
                int eq = piece.IndexOf('=');
                bool isName = eq > 0 && IsName(piece.Substring(0, eq));
                if (!isName && v.Items.Count > 0)
                {
                    var last = v.Items[v.Items.Count - 1];
                    v.Items[v.Items.Count - 1] = new KeyValuePair<string, string>(last.Key, last.Value + "&" + Decode(piece, plusIsSpace));
                }
                else if (isName)
                    v.Items.Add(new KeyValuePair<string, string>(Decode(piece.Substring(0, eq), plusIsSpace), Decode(piece.Substring(eq + 1), plusIsSpace)));
                else if (piece.Length > 0)
                    v.Items.Add(new KeyValuePair<string, string>(Decode(piece, plusIsSpace), string.Empty));
            }
            return v;
        }

        private static bool IsName(string s) =>
            (char.IsLetter(s[0]) || s[0] == '_') && s.All(c => c < 128 && (char.IsLetterOrDigit(c) || c == '_'));

        private static string Decode(string s, bool plusIsSpace)
        {
            if (plusIsSpace) s = s.Replace('+', ' ');
            try { return Uri.UnescapeDataString(s); } catch { return s; }
        }
    }

    internal sealed class ComicService
    {
        private const string Ns = "http://tempuri.org/";
        private readonly ComicData data;
        private readonly string root;

        private delegate string Op(Values q, Values form, IDictionary<string, string> headers);
        private readonly Dictionary<string, Op> ops;
        private readonly Dictionary<string, string> opNames;

        public ComicService(ComicData data, string root)
        {
            this.data = data;
            this.root = root;
            ops = new Dictionary<string, Op>(StringComparer.OrdinalIgnoreCase)
            {
                ["getNewStoryUpdate"] = (q, f, h) => StoryList(data.Stories.OrderByDescending(s => s.UpdateTime), q.Get("iPageSize"), q.Get("iPage")),
                ["getNewStory"] = (q, f, h) => StoryList(data.Stories.OrderByDescending(s => s.CreatedOrder), q.Get("iPageSize"), q.Get("iPage")),
                ["getTopStory"] = (q, f, h) => StoryList(data.Stories.OrderByDescending(s => s.Views), q.Get("iPageSize"), q.Get("iPage")),
                ["GetStoryByStatus"] = GetStoryByStatus,
                ["GetStoryInCategory"] = GetStoryInCategory,
                ["findStoryByKeyword"] = FindStoryByKeyword,
                ["GetAllCategory"] = GetAllCategory,
                ["GetDetailStory"] = GetDetailStory,
                ["GetDetailChapter"] = GetDetailChapter,
                ["GetChapByNameK"] = GetChapByNameK,
                ["UserLogin"] = UserLogin,
                ["TheoDoiTruyen"] = TheoDoiTruyen,
                ["UpdateTruyenTheoDoiStatus"] = UpdateTruyenTheoDoiStatus,
                ["getTruyenTheoDoi"] = GetTruyenTheoDoi,
                ["GetListComment"] = GetListComment,
                ["PostComment"] = PostComment,
                ["getNotificationByUser"] = GetNotificationByUser,
            };
            opNames = ops.Keys.ToDictionary(k => k, k => k, StringComparer.OrdinalIgnoreCase);
        }

        private string SmallLink => root + "Pictures/Truyen/Small";
        private string LargeLink => root + "Pictures/Truyen/Large";
        private string UsersLink => root + "Pictures/Users";

        public Answer Handle(string path, Values query, Values form, IDictionary<string, string> headers)
        {
            var segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => { try { return Uri.UnescapeDataString(s); } catch { return s; } }).ToArray();
            if (segments.Length == 0) return Answer.NotFound("not found");
            var last = segments[segments.Length - 1];

            if (last.Equals("services.asmx", StringComparison.OrdinalIgnoreCase))
            {
                var op = query.Get("op") ?? string.Empty;
                // GetChapByNameK's key is appended to the address; take it if it ran into the op.
                if (!ops.ContainsKey(op) && op.StartsWith("GetChapByNameK", StringComparison.OrdinalIgnoreCase))
                {
                    query.Items.Add(new KeyValuePair<string, string>("sNameK", op.Substring("GetChapByNameK".Length)));
                    op = "GetChapByNameK";
                }
                if (!ops.TryGetValue(op, out var handler)) return Answer.NotFound("unknown op " + op);
                var name = opNames[op];
                return Answer.Xml(Soap(name, handler(query, form, headers)));
            }
            if (last.Equals("updateversion_pro.xml", StringComparison.OrdinalIgnoreCase))
                return Answer.Xml(Version());
            if (last.Equals("admodserviceweldelia.xml", StringComparison.OrdinalIgnoreCase))
                return Answer.Xml(Ads());

            int pic = Array.FindIndex(segments, s => s.Equals("Pictures", StringComparison.OrdinalIgnoreCase));
            if (pic >= 0) return Picture(segments.Skip(pic + 1).ToArray());
            return Answer.NotFound("not found");
        }

        // ---- envelope and helpers ----

        private static string Soap(string op, string inner) =>
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
            + "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">"
            + "<soap:Body><" + op + "Response xmlns=\"" + Ns + "\">"
            + (string.IsNullOrEmpty(inner) ? "<" + op + "Result />" : "<" + op + "Result>" + inner + "</" + op + "Result>")
            + "</" + op + "Response></soap:Body></soap:Envelope>";

        /// <summary>XML text escape.</summary>
        private static string X(string s) =>
            (s ?? string.Empty).Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");

        private static string El(string name, string value) => "<" + name + ">" + X(value) + "</" + name + ">";
        private static string El(string name, int value) => El(name, value.ToString(CultureInfo.InvariantCulture));
        private static string Date(DateTime d) => d.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
        private static DateTime VietnamNow => DateTimeOffset.UtcNow.ToOffset(ComicData.Offset).DateTime;

        private static int ToInt(string s, int fallback) =>
            int.TryParse(s?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : fallback;

        /// <summary>Page (from 1) of the given size; a missing or non-positive size means everything.</summary>
        private static IEnumerable<T> Page<T>(IEnumerable<T> items, string size, string page)
        {
            int s = ToInt(size, 0), p = Math.Max(1, ToInt(page, 1));
            return s <= 0 ? items : items.Skip((p - 1) * s).Take(s);
        }

        private static bool Blank(string v) => string.IsNullOrWhiteSpace(v) || v.Trim().StartsWith("[");

        // ---- stories ----

        private string StoryElement(ComicStory s)
        {
            var lastChap = s.LastChapter;
            return "<Story>" + El("MongoId", s.Id) + El("StoryName", s.Name) + El("StoryImage", s.Image)
                + El("StoryUpdateTime", Date(s.UpdateTime)) + El("IsFull", s.IsFull ? "1" : "0")
                + El("StoryTitleLastChap", lastChap?.Title) + El("LastChapterId", lastChap?.Id ?? "0")
                + El("NameKLastChap", lastChap?.NameK) + El("StoryView", s.Views) + "</Story>";
        }

        private string StoryList(IEnumerable<ComicStory> stories, string size, string page)
        {
            var all = stories.ToList();
            var sb = new StringBuilder("<ListStories>");
            foreach (var s in Page(all, size, page)) sb.Append(StoryElement(s));
            sb.Append("</ListStories>");
            sb.Append(El("StoryLinkImageSmall", SmallLink)).Append(El("StoryLinkImageLarge", LargeLink)).Append(El("TotalRow", all.Count));
            return sb.ToString();
        }

        private string GetStoryByStatus(Values q, Values f, IDictionary<string, string> h)
        {
            var isFull = q.Get("iIsFull")?.Trim();
            var stories = data.Stories.Where(s => isFull == "1" ? s.IsFull : isFull == "0" ? !s.IsFull : true);
            return StoryList(stories.OrderByDescending(s => s.UpdateTime), q.Get("iPageSize"), q.Get("iPage"));
        }

        private string GetStoryInCategory(Values q, Values f, IDictionary<string, string> h)
        {
            var cat = data.FindCategory(q.Get("SCategoryID"));
            var stories = data.Stories.Where(s => cat != null && s.CategoryIds.Contains(cat.Id));
            return StoryList(stories.OrderByDescending(s => s.UpdateTime), q.Get("SPageSize", "iPageSize"), q.Get("SPage", "iPage"));
        }

        private string FindStoryByKeyword(Values q, Values f, IDictionary<string, string> h)
        {
            var key = ComicData.SearchKey(q.Get("KeyWords", "KeyWord"));
            var stories = data.Stories.Where(s => ComicData.SearchKey(s.Name).Contains(key)
                || ComicData.SearchKey(s.LastChapter?.Title).Contains(key));
            return StoryList(stories.OrderByDescending(s => s.UpdateTime), q.Get("iPageSize"), q.Get("iPage"));
        }

        private string GetAllCategory(Values q, Values f, IDictionary<string, string> h) =>
            string.Concat(data.Categories.Select(c => "<TheLoai>" + El("MongoId", c.Id) + El("TenTheLoai", c.Name) + "</TheLoai>"));

        private string GetDetailStory(Values q, Values f, IDictionary<string, string> h)
        {
            var s = data.FindStory(q.Get("MongoId"));
            if (s == null) return null;
            int followers = s.OtherFollowers + data.Follows.Count(x => x.StoryId == s.Id);
            var sb = new StringBuilder();
            sb.Append(El("MongoId", s.Id)).Append(El("StoryName", s.Name)).Append(El("StoryNameK", s.NameK))
              .Append(El("StoryImage", s.Image)).Append(El("StoryDescription", s.Description))
              .Append(El("IsFull", s.IsFull ? "1" : "0")).Append(El("TenTacGia", s.Author))
              .Append(El("StoryMark", s.Mark)).Append(El("NumberUserFollow", followers))
              .Append(El("StoryView", s.Views)).Append(El("StoryUpdateTime", Date(s.UpdateTime)))
              .Append(El("MenuID", s.CategoryIds.FirstOrDefault()))
              .Append(El("StoryLinkImageSmall", SmallLink)).Append(El("StoryLinkImageLarge", LargeLink));
            sb.Append("<ListTheLoai>");
            foreach (var c in s.CategoryIds.Select(data.FindCategory).Where(c => c != null))
                sb.Append("<TheLoai>").Append(El("MongoId", c.Id)).Append(El("TenTheLoai", c.Name)).Append("</TheLoai>");
            sb.Append("</ListTheLoai><ListNhomDich>");
            foreach (var g in s.GroupIds.Select(data.FindGroup).Where(g => g != null))
                sb.Append("<NhomDich>").Append(El("MongoId", g.Id)).Append(El("TenNhomDich", g.Name)).Append("</NhomDich>");
            sb.Append("</ListNhomDich><ListChapter>");
            foreach (var c in s.Chapters.OrderByDescending(c => c.Number))
                sb.Append("<Chapter>").Append(El("MongoId", c.Id)).Append(El("ChapNumber", c.Number))
                  .Append(El("ChapTitle", c.Title)).Append(El("ChapNameK", c.NameK))
                  .Append(El("ChapPostDate", Date(c.PostDate))).Append(El("ChapPCount", c.Pages)).Append("</Chapter>");
            sb.Append("</ListChapter>");
            return sb.ToString();
        }

        // ---- chapters ----

        /// <summary>
        /// The chapter parser turns every "&amp;lt;"/"&amp;gt;" of the answer into "&lt;"/"&gt;" before
        /// reading it, so other text carries them as character references instead.
        /// </summary>
        private static string ChapterText(string name, string value) =>
            "<" + name + ">" + (value ?? string.Empty).Replace("&", "&amp;").Replace("<", "&#60;").Replace(">", "&#62;") + "</" + name + ">";

        private string PageUrl(ComicChapter c, int n) => root + "Pictures/Chapters/" + Uri.EscapeDataString(c.Id) + "/" + n + ".png";

        private string GetDetailChapter(Values q, Values f, IDictionary<string, string> h)
        {
            var id = q.Get("MongoId");
            if (Blank(id) && h.TryGetValue("Authorization", out var auth) && auth.StartsWith("valnorix ", StringComparison.OrdinalIgnoreCase))
                id = auth.Substring("valnorix ".Length);
            var c = data.FindChapter(id);
            if (c == null) return null;
            var s = data.FindStory(c.StoryId);
            var html = new StringBuilder();
            for (int n = 1; n <= c.Pages; n++)
                html.Append("&lt;img src=\"").Append(X(PageUrl(c, n)).Replace("\"", "&quot;")).Append("\" alt=\"")
                    .Append(n).Append("\" /&gt;");
            return ChapterText("MongoId", c.Id) + ChapterText("ChapNumber", c.Number.ToString(CultureInfo.InvariantCulture))
                + ChapterText("StoryID", s?.Id) + ChapterText("StoryName", s?.Name) + ChapterText("ChapTitle", c.Title)
                + ChapterText("ChapNameK", c.NameK) + "<ChapContent>" + html + "</ChapContent>";
        }

        private string GetChapByNameK(Values q, Values f, IDictionary<string, string> h)
        {
            var key = q.Get("sNameK", "NameK", "SNameK");
            if (Blank(key)) key = q.Items.LastOrDefault(kv => !kv.Key.Equals("op", StringComparison.OrdinalIgnoreCase)).Value;
            var c = data.FindChapterByNameK(key) ?? data.FindChapter(key);
            if (c == null) return null;
            var s = data.FindStory(c.StoryId);
            return El("MongoId", c.Id) + El("ChapNumber", c.Number) + El("StoryID", s?.Id) + El("StoryName", s?.Name)
                + El("ChapTitle", c.Title) + El("ChapNameK", c.NameK) + El("ChapPostDate", Date(c.PostDate)) + El("ChapPCount", c.Pages);
        }

        // ---- users and follows ----

        private string UserLogin(Values q, Values form, IDictionary<string, string> h)
        {
            var name = form.Get("UserName", "SUserName", "user") ?? q.Get("UserName", "SUserName");
            var pass = form.Get("Password", "SPassword", "pass") ?? q.Get("Password", "SPassword");
            var u = data.Users.FirstOrDefault(x => string.Equals(x.UserName, name?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (u == null || pass == null || u.Password != pass || u.Active != 1) return null;
            var group = data.FindGroup(u.GroupId);
            return El("MongoId", u.Id) + El("UserName", u.UserName) + El("Password", u.Password)
                + El("Avatar", u.Avatar) + El("UrlAvatar", UsersLink) + El("BirthDay", u.BirthDay) + El("Phone", u.Phone)
                + "<DangCap>" + El("SoThuTu", u.LevelNumber) + El("DangCapName", u.LevelName)
                + El("TriKinhNghiem", u.LevelExperience) + El("CongHienYeuCau", u.LevelContribution) + "</DangCap>"
                + El("KinhNghiem", u.Experience) + El("TotalKinhNghiem", u.TotalExperience) + El("Active", u.Active)
                + El("DanhHieu", u.Title) + El("CongHien", u.Contribution) + El("UserType", u.UserType)
                + El("NhomDich", group?.Name) + El("NhomDichID", group?.Id);
        }

        private string TheoDoiTruyen(Values q, Values f, IDictionary<string, string> h)
        {
            var u = data.FindUser(q.Get("SUserID"));
            var s = data.FindStory(q.Get("SStoryID"));
            var status = q.Get("Status")?.Trim();
            if (u == null || s == null || (status != "0" && status != "1")) return "false";
            var existing = data.Follows.FirstOrDefault(x => x.UserId == u.Id && x.StoryId == s.Id);
            if (status == "1" && existing == null)
                data.Follows.Add(new ComicFollow { UserId = u.Id, StoryId = s.Id, IsRead = true });
            if (status == "0" && existing != null)
                data.Follows.Remove(existing);
            return "true";
        }

        private string UpdateTruyenTheoDoiStatus(Values q, Values f, IDictionary<string, string> h)
        {
            var u = data.FindUser(q.Get("SUserName", "SUserID"));
            var key = q.Get("SCHotTruyen", "SStoryID");
            var s = data.FindStory(key) ?? data.FindStory((data.FindChapter(key) ?? data.FindChapterByNameK(key))?.StoryId);
            var follow = u == null || s == null ? null : data.Follows.FirstOrDefault(x => x.UserId == u.Id && x.StoryId == s.Id);
            if (follow == null) return "false";
            follow.IsRead = true;
            return "true";
        }

        private string GetTruyenTheoDoi(Values q, Values f, IDictionary<string, string> h)
        {
            var u = data.FindUser(q.Get("SUser", "SUserName", "SUserID"));
            var rows = u == null ? new List<(ComicFollow F, ComicStory S)>()
                : data.Follows.Where(x => x.UserId == u.Id).Select(x => (F: x, S: data.FindStory(x.StoryId)))
                    .Where(x => x.S != null).OrderByDescending(x => x.S.UpdateTime).ToList();
            var sb = new StringBuilder("<ListTruyenTheoDoi>");
            foreach (var (fo, s) in Page(rows, q.Get("iPageSize"), q.Get("iPage")))
            {
                var lastChap = s.LastChapter;
                sb.Append("<TruyenTheoDoiService>").Append(El("StoryID", s.Id)).Append(El("UserName", u.UserName))
                  .Append(El("StoryName", s.Name)).Append(El("StoryTitleLastChap", lastChap?.Title))
                  .Append(El("StoryImage", s.Image)).Append(El("StoryNameKLastChap", lastChap?.NameK))
                  .Append(El("LastChapterId", lastChap?.Id)).Append(El("StoryUpdateTime", Date(s.UpdateTime)))
                  .Append(El("Status", fo.IsRead ? 0 : 1)).Append("</TruyenTheoDoiService>");
            }
            sb.Append("</ListTruyenTheoDoi>");
            sb.Append(El("TotalRow", rows.Count)).Append(El("TotalRowNotRead", rows.Count(x => !x.F.IsRead)))
              .Append(El("UrlImageSmall", SmallLink)).Append(El("UrlImageLarge", LargeLink));
            return sb.ToString();
        }

        // ---- comments and notifications ----

        private string ChapterLink(ComicStory s, ComicChapter c) => "truyen/" + s?.NameK + "/" + c?.NameK;

        private string GetListComment(Values q, Values f, IDictionary<string, string> h)
        {
            var c = data.FindChapter(q.Get("SChapID"));
            var s = c == null ? null : data.FindStory(c.StoryId);
            var rows = c == null ? new List<ComicComment>()
                : data.Comments.Where(x => x.ChapterId == c.Id).OrderByDescending(x => x.Posted).ToList();
            var sb = new StringBuilder("<ListComment>");
            foreach (var m in Page(rows, q.Get("iPageSize"), q.Get("iPage")))
            {
                var u = data.FindUser(m.UserId);
                sb.Append("<CommentStory>").Append(El("MongoId", m.Id)).Append(El("StoryID", s?.Id)).Append(El("StoryName", s?.Name))
                  .Append(El("TypeID", 1)).Append(El("LinkUrl", root + ChapterLink(s, c)))
                  .Append(El("UserNameComment", u?.UserName)).Append(El("UserIdComment", m.UserId))
                  .Append(El("IdCommentParent", string.IsNullOrEmpty(m.ParentId) ? "0" : m.ParentId))
                  .Append(El("CommentDatePost", m.Posted.ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture)))
                  .Append(El("CommentContent", m.Content))
                  .Append("<UserLevel>").Append(El("SoThuTu", u?.LevelNumber ?? 0)).Append(El("DangCapName", u?.LevelName)).Append("</UserLevel>")
                  .Append(El("UserAvatar", u?.Avatar)).Append(El("UserType", u?.UserType ?? 0)).Append("</CommentStory>");
            }
            sb.Append("</ListComment>").Append(El("UrlAvatar", UsersLink)).Append(El("TotalRow", rows.Count));
            return sb.ToString();
        }

        private string PostComment(Values q, Values f, IDictionary<string, string> h)
        {
            var u = data.FindUser(q.Get("SUserID")) ?? data.FindUser(q.Get("SUserName"));
            var content = q.Get("SContent")?.Trim();
            var c = data.FindChapter(q.Get("SIDPost"));
            var parentId = q.Get("SIDParent")?.Trim();
            if (Blank(parentId)) parentId = "0";
            var parent = parentId == "0" ? null : data.Comments.FirstOrDefault(x => x.Id == parentId);
            if (u == null || u.Active != 1 || string.IsNullOrEmpty(content) || content == "[SContent]" || c == null
                || (parentId != "0" && (parent == null || parent.ChapterId != c.Id)))
                return "0";

            int next = data.Comments.Select(x => x.Id.StartsWith("cm") ? ToInt(x.Id.Substring(2), 0) : 0).DefaultIfEmpty(0).Max() + 1;
            var comment = new ComicComment
            {
                Id = "cm" + next, ChapterId = c.Id, UserId = u.Id, ParentId = parentId,
                Posted = DateTimeOffset.UtcNow.ToOffset(ComicData.Offset), Content = content
            };
            data.Comments.Add(comment);
            u.Experience++;
            u.TotalExperience++;
            if (parent != null) data.AddReplyNotification(comment, parent, VietnamNow, false);
            return comment.Id;
        }

        /// <summary>
        /// ContentNotifyCation holds the notification's HTML as text, so its markup is escaped once
        /// and the text inside the markup twice.
        /// </summary>
        private string GetNotificationByUser(Values q, Values f, IDictionary<string, string> h)
        {
            var u = data.FindUser(q.Get("SUserName", "SUserID", "SUser"));
            var rows = u == null ? new List<ComicNotification>()
                : data.Notifications.Where(n => n.UserId == u.Id).OrderByDescending(n => n.Created).ToList();
            var sb = new StringBuilder("<ListNotification>");
            foreach (var n in Page(rows, q.Get("iPageSize"), q.Get("iPage")))
            {
                var html = "<strong>" + X(n.FromUserName) + "</strong>" + X(n.Heading)
                    + "<a href=\"" + X(root + n.Link).Replace("\"", "&quot;") + "\">" + X(n.Content) + "</a>";
                sb.Append("<Notification>").Append(El("MongoId", n.Id)).Append(El("UserID", u.Id))
                  .Append(El("UserName", u.UserName)).Append(El("DateCreate", Date(n.Created)))
                  .Append(El("IsRead", n.IsRead ? "1" : "0")).Append(El("ContentNotifyCation", html)).Append("</Notification>");
            }
            sb.Append("</ListNotification>").Append(El("TotalRow", rows.Count)).Append(El("TotalRowNotRead", rows.Count(n => !n.IsRead)));
            return sb.ToString();
        }

        // ---- plain XML files ----

        private string Version()
        {
            var id = new string((data.LatestVersion ?? string.Empty).Where(char.IsDigit).ToArray());
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><update>" + El("version", data.LatestVersion)
                + El("isupdate", data.IsUpdate ? "1" : "0") + El("linkupdate", data.LinkUpdate) + El("idversion", id) + "</update>";
        }

        private string Ads() =>
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><ads><advert>" + El("display", data.AdsDisplay ? "1" : "0")
            + El("OSID", "2") + El("OSName", "Android") + El("namead", "Audience Network")
            + El("fbbanner", data.FbBanner) + El("fbfull", data.FbFull) + "</advert></ads>";

        // ---- pictures ----

        private Answer Picture(string[] rest)
        {
            bool Is(int i, string name) => rest.Length > i && rest[i].Equals(name, StringComparison.OrdinalIgnoreCase);
            byte[] png = null;
            if (rest.Length == 3 && Is(0, "Truyen") && (Is(1, "Small") || Is(1, "Large")))
            {
                bool small = Is(1, "Small");
                if (data.Stories.Any(s => string.Equals(s.Image, rest[2], StringComparison.OrdinalIgnoreCase)))
                    png = small ? Png.Solid(90, 120, 0xB0C4DE) : Png.Solid(300, 400, 0xB0C4DE);
            }
            else if (rest.Length == 2 && Is(0, "Users"))
            {
                if (data.Users.Any(u => string.Equals(u.Avatar, rest[1], StringComparison.OrdinalIgnoreCase)))
                    png = Png.Solid(64, 64, 0xC0C0C0);
            }
            else if (rest.Length == 3 && Is(0, "Chapters"))
            {
                var c = data.FindChapter(rest[1]);
                var file = rest[2];
                int n = file.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? ToInt(file.Substring(0, file.Length - 4), 0) : 0;
                if (c != null && n >= 1 && n <= c.Pages)
                    png = Png.Solid(400, 600, 0xFFFFFF);
            }
            if (png == null) return Answer.NotFound("no such picture");
            return new Answer { ContentType = "image/png", Body = png };
        }
    }
}
