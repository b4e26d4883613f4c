// Stand-in for the comic web service's database: the small in-memory data set (categories,
// translation groups, stories with chapters and page counts, users, follows, comments,
// notifications, version and ad settings) from which ComicService computes every answer.
// Tests may read and change it; the server locks this object while it answers a request.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace WeldeLia.Server
{
    public sealed class ComicCategory
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public sealed class ComicGroup
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public sealed class ComicChapter
    {
        public string Id { get; set; }
        public string StoryId { get; set; }
        public int Number { get; set; }
        public string Title { get; set; }
        public string NameK { get; set; }
        public DateTime PostDate { get; set; }
        public int Pages { get; set; } = 3;
    }

    public sealed class ComicStory
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string NameK { get; set; }
        /// <summary>File name under Pictures/Truyen/Small and Pictures/Truyen/Large.</summary>
        public string Image { get; set; }
        public string Author { get; set; }
        public string Description { get; set; }
        public bool IsFull { get; set; }
        /// <summary>Creation order: getNewStory lists the largest first.</summary>
        public int CreatedOrder { get; set; }
        public DateTime UpdateTime { get; set; }
        public int Views { get; set; }
        public string Mark { get; set; }
        /// <summary>Followers outside this data set; NumberUserFollow adds the users following here.</summary>
        public int OtherFollowers { get; set; }
        public List<string> CategoryIds { get; set; } = new List<string>();
        public List<string> GroupIds { get; set; } = new List<string>();
        public List<ComicChapter> Chapters { get; set; } = new List<ComicChapter>();

        public ComicChapter LastChapter => Chapters.OrderByDescending(c => c.Number).FirstOrDefault();
    }

    public sealed class ComicUser
    {
        public string Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>File name under Pictures/Users.</summary>
        public string Avatar { get; set; }
        public string BirthDay { get; set; }
        public string Phone { get; set; }
        public int LevelNumber { get; set; }
        public string LevelName { get; set; }
        public int LevelExperience { get; set; }
        public int LevelContribution { get; set; }
        public int Experience { get; set; }
        public int TotalExperience { get; set; }
        public int Active { get; set; } = 1;
        public string Title { get; set; }
        public int Contribution { get; set; }
        public int UserType { get; set; }
        public string GroupId { get; set; }
    }

    public sealed class ComicFollow
    {
        public string UserId { get; set; }
        public string StoryId { get; set; }
        /// <summary>False while the story has a chapter the user has not read (row Status 1).</summary>
        public bool IsRead { get; set; }
    }

    public sealed class ComicComment
    {
        public string Id { get; set; }
        public string ChapterId { get; set; }
        public string UserId { get; set; }
        /// <summary>"0" for a top-level comment.</summary>
        public string ParentId { get; set; } = "0";
        public DateTimeOffset Posted { get; set; }
        public string Content { get; set; }
    }

    public sealed class ComicNotification
    {
        public string Id { get; set; }
        public string UserId { get; set; }
        /// <summary>The user whose action it reports (shown in strong).</summary>
        public string FromUserName { get; set; }
        /// <summary>The text between the user and the link.</summary>
        public string Heading { get; set; }
        /// <summary>The link text.</summary>
        public string Content { get; set; }
        /// <summary>Link path, relative to the server root.</summary>
        public string Link { get; set; }
        public DateTime Created { get; set; }
        public bool IsRead { get; set; }
    }

    public sealed class ComicData
    {
        /// <summary>Service time zone (Vietnam).</summary>
        public static readonly TimeSpan Offset = TimeSpan.FromHours(7);

        public bool AdsDisplay { get; set; } = true;
        public string FbBanner { get; set; } = "placement-banner-1";
        public string FbFull { get; set; } = "placement-interstitial-1";
        public string LatestVersion { get; set; } = "1.1.0";
        public bool IsUpdate { get; set; }
        public string LinkUpdate { get; set; } = "https://play.google.com/store/apps/details?id=com.weldelia.manga";

        public List<ComicCategory> Categories { get; } = new List<ComicCategory>();
        public List<ComicGroup> Groups { get; } = new List<ComicGroup>();
        public List<ComicStory> Stories { get; } = new List<ComicStory>();
        public List<ComicUser> Users { get; } = new List<ComicUser>();
        public List<ComicFollow> Follows { get; } = new List<ComicFollow>();
        public List<ComicComment> Comments { get; } = new List<ComicComment>();
        public List<ComicNotification> Notifications { get; } = new List<ComicNotification>();

        public ComicData()
        {
            Categories.Add(new ComicCategory { Id = "cat1", Name = "Hành động" });
            Categories.Add(new ComicCategory { Id = "cat2", Name = "Phiêu lưu" });
            Categories.Add(new ComicCategory { Id = "cat3", Name = "Hài hước" });

            Groups.Add(new ComicGroup { Id = "g1", Name = "Nhóm Dịch Sao Băng" });
            Groups.Add(new ComicGroup { Id = "g2", Name = "Team Mây Trắng" });

            // id, name, nameK, full, created order, updated, views, categories, groups, chapter titles
            AddStory("s1", "Kiếm Khách Phương Nam", "kiem-khach-phuong-nam", false, 1, new DateTime(2024, 5, 19, 20, 0, 0), 15230, "cat1,cat2", "g1",
                "Nguyễn Văn Hùng", "Chàng kiếm khách trẻ rời làng chài đi tìm người thầy mất tích.", "8.5",
                "Lên đường", "Bến đò đêm", "Trận chiến trên đèo");
            AddStory("s2", "Ngôi Làng Mèo Mun", "ngoi-lang-meo-mun", true, 2, new DateTime(2024, 5, 12, 9, 30, 0), 8021, "cat3", "g2",
                "Trần Thu Hà", "Một ngôi làng nơi mèo đen làm trưởng thôn.", "7.9",
                "Trưởng thôn mới", "Lễ hội cá khô");
            AddStory("s3", "Hành Tinh Thứ Bảy", "hanh-tinh-thu-bay", false, 3, new DateTime(2024, 5, 20, 7, 15, 0), 20544, "cat2", "g1,g2",
                "Lê Minh", "Phi hành đoàn lạc đến một hành tinh không có trên bản đồ.", "9.1",
                "Hạ cánh", "Rừng kim loại", "Tín hiệu lạ");
            AddStory("s4", "Quán Trà Đầu Hẻm", "quan-tra-dau-hem", true, 4, new DateTime(2024, 4, 28, 16, 0, 0), 3120, "cat3", "g2",
                "Phạm Thảo", "Những câu chuyện nhỏ quanh một quán trà đá.", "7.2",
                "Khách quen", "Cơn mưa chiều");
            AddStory("s5", "Đảo Gió", "dao-gio", false, 5, new DateTime(2024, 5, 5, 11, 45, 0), 5675, "cat2", "g1",
                "Hoàng Long", "Hai anh em lạc trên hòn đảo lúc nào cũng có gió.", "8.0",
                "Bão đêm", "Ngọn hải đăng");
            AddStory("s6", "Võ Sĩ Giấy", "vo-si-giay", true, 6, new DateTime(2024, 5, 15, 14, 20, 0), 11890, "cat1,cat3", "g1",
                "Đỗ Quang", "Cậu bé gấp giấy thành những võ sĩ biết đánh nhau.", "8.8",
                "Con hạc đầu tiên", "Giải đấu sân trường", "Võ sĩ cuối cùng");

            Users.Add(new ComicUser
            {
                Id = "u1", UserName = "reader", Password = "matkhau1", Avatar = "reader.png", BirthDay = "12/03/1998", Phone = "0901234567",
                LevelNumber = 2, LevelName = "Thành viên tích cực", LevelExperience = 100, LevelContribution = 10,
                Experience = 35, TotalExperience = 135, Title = "Mọt truyện", Contribution = 5, UserType = 0, GroupId = null
            });
            Users.Add(new ComicUser
            {
                Id = "u2", UserName = "editor", Password = "matkhau2", Avatar = "editor.png", BirthDay = "01/10/1990", Phone = "0987654321",
                LevelNumber = 5, LevelName = "Biên tập viên", LevelExperience = 1000, LevelContribution = 100,
                Experience = 420, TotalExperience = 2420, Title = "Trưởng nhóm dịch", Contribution = 250, UserType = 1, GroupId = "g1"
            });

            Follows.Add(new ComicFollow { UserId = "u1", StoryId = "s1", IsRead = false });
            Follows.Add(new ComicFollow { UserId = "u1", StoryId = "s2", IsRead = true });
            Follows.Add(new ComicFollow { UserId = "u2", StoryId = "s3", IsRead = true });

            var vn = Offset;
            Comments.Add(new ComicComment { Id = "cm1", ChapterId = "c1c", UserId = "u1", ParentId = "0", Posted = new DateTimeOffset(2024, 5, 19, 21, 5, 0, vn), Content = "Truyện hay quá :59: chờ chương mới" });
            Comments.Add(new ComicComment { Id = "cm2", ChapterId = "c1c", UserId = "u2", ParentId = "cm1", Posted = new DateTimeOffset(2024, 5, 19, 22, 10, 0, vn), Content = "Cảm ơn bạn đã ủng hộ nhóm :th_4:" });
            Comments.Add(new ComicComment { Id = "cm3", ChapterId = "c1c", UserId = "u1", ParentId = "0", Posted = new DateTimeOffset(2024, 5, 20, 6, 30, 0, vn), Content = "Chương này buồn quá :sad:" });
            Comments.Add(new ComicComment { Id = "cm4", ChapterId = "c1c", UserId = "u2", ParentId = "cm3", Posted = new DateTimeOffset(2024, 5, 20, 8, 0, 0, vn), Content = ":hoho: Chương sau vui hơn" });
            Comments.Add(new ComicComment { Id = "cm5", ChapterId = "c3c", UserId = "u2", ParentId = "0", Posted = new DateTimeOffset(2024, 5, 20, 7, 40, 0, vn), Content = "Chương mới đã lên :full:" });

            AddReplyNotification(Comments[1], Comments[0], new DateTime(2024, 5, 19, 22, 10, 0), true);
            AddReplyNotification(Comments[3], Comments[2], new DateTime(2024, 5, 20, 8, 0, 0), false);
        }

        private void AddStory(string id, string name, string nameK, bool isFull, int createdOrder, DateTime updated, int views,
            string categories, string groups, string author, string description, string mark, params string[] chapterTitles)
        {
            var story = new ComicStory
            {
                Id = id, Name = name, NameK = nameK, Image = nameK + ".png", IsFull = isFull, CreatedOrder = createdOrder,
                UpdateTime = updated, Views = views, Author = author, Description = description, Mark = mark,
                OtherFollowers = views / 100,
                CategoryIds = categories.Split(',').ToList(), GroupIds = groups.Split(',').ToList()
            };
            for (int i = 0; i < chapterTitles.Length; i++)
            {
                int number = i + 1;
                story.Chapters.Add(new ComicChapter
                {
                    Id = "c" + id.Substring(1) + (char)('a' + i),
                    StoryId = id,
                    Number = number,
                    Title = "Chương " + number + ": " + chapterTitles[i],
                    NameK = nameK + "-chuong-" + number,
                    PostDate = updated.AddDays(-7 * (chapterTitles.Length - number)),
                    Pages = 3
                });
            }
            Stories.Add(story);
        }

        /// <summary>Records for the parent comment's author that someone answered them.</summary>
        internal ComicNotification AddReplyNotification(ComicComment reply, ComicComment parent, DateTime created, bool isRead)
        {
            var from = FindUser(reply.UserId);
            var chapter = FindChapter(reply.ChapterId);
            var story = chapter == null ? null : FindStory(chapter.StoryId);
            if (from == null || chapter == null || story == null || parent.UserId == reply.UserId)
                return null;
            var n = new ComicNotification
            {
                Id = "n" + (Notifications.Count + 1),
                UserId = parent.UserId,
                FromUserName = from.UserName,
                Heading = " đã trả lời bình luận của bạn trong " + story.Name + " - Chương " + chapter.Number + ": ",
                Content = reply.Content,
                Link = "truyen/" + story.NameK + "/" + chapter.NameK,
                Created = created,
                IsRead = isRead
            };
            Notifications.Add(n);
            return n;
        }

        public ComicStory FindStory(string id) =>
            Stories.FirstOrDefault(s => string.Equals(s.Id, id?.Trim(), StringComparison.OrdinalIgnoreCase));

        public ComicChapter FindChapter(string id) =>
            Stories.SelectMany(s => s.Chapters).FirstOrDefault(c => string.Equals(c.Id, id?.Trim(), StringComparison.OrdinalIgnoreCase));

        public ComicChapter FindChapterByNameK(string nameK) =>
            Stories.SelectMany(s => s.Chapters).FirstOrDefault(c => string.Equals(c.NameK, nameK?.Trim(), StringComparison.OrdinalIgnoreCase));

        /// <summary>By user id or user name.</summary>
        public ComicUser FindUser(string idOrName)
        {
            if (string.IsNullOrWhiteSpace(idOrName)) return null;
            idOrName = idOrName.Trim();
            return Users.FirstOrDefault(u => u.Id == idOrName)
                ?? Users.FirstOrDefault(u => string.Equals(u.UserName, idOrName, StringComparison.OrdinalIgnoreCase));
        }

        public ComicGroup FindGroup(string id) => Groups.FirstOrDefault(g => g.Id == id);

        public ComicCategory FindCategory(string id) =>
            Categories.FirstOrDefault(c => string.Equals(c.Id, id?.Trim(), StringComparison.OrdinalIgnoreCase));

        /// <summary>Upper case, accents and spaces removed, đ as D: the key for keyword search.</summary>
        public static string SearchKey(string text)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;
            var sb = new StringBuilder();
            foreach (var c in text.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark || char.IsWhiteSpace(c)) continue;
                sb.Append(c == 'đ' || c == 'Đ' ? 'D' : char.ToUpperInvariant(c));
            }
            return sb.ToString();
        }
    }
}
