/*
 * One test takes videos through VideoLibraryService from start to end: adding, editing, ordering,
 * the website list, lookup by title and deletion. Three uniquely titled videos are added, the
 * third disabled and without a description. It checks that the disabled video shows only in the
 * admin list. It also checks that a deleted one is gone from every list while the others stay.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZENTEVEL.BE.Models;
using ZENTEVEL.BLL;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Video library: add, edit, order, website list, find by title, delete
    /// </summary>
    public class VideoLibraryTests
    {
        [Fact]
        public void VideosAreSavedOrderedListedFoundAndDeleted()
        {
            VideoLibraryService service = new VideoLibraryService();
            string[] titles = { TestData.Unique("Mixer demo"), TestData.Unique("Oven tour"), TestData.Unique("Hidden") };
            foreach (string title in titles)
            {
                service.AddUpdateVideoLibraryInformation(new VideoLibrary { Title = title, Link = "https://video/" + title,
                    Description = title != titles[2] ? "About " + title : null, IsEnable = title != titles[2] });
            }
            // Adding returns no ID, so each ID is found by matching its unique title in the admin
            // list.
            int[] ids = titles.Select(t => service.GetVideoLibraryList().Single(v => v.Title == t).VideoLibraryID).ToArray();

            VideoLibrary edit = service.EditVideoLibraryDetails(ids[0]);
            edit.Description = "New text";
            service.AddUpdateVideoLibraryInformation(edit);
            // Each entry is "order$id"; -2 for ids[1] and -1 for ids[0] puts ids[1] first.
            service.SortVideoLibraryOrder(new[] { "-2$" + ids[1], "-1$" + ids[0] });
            List<int> website = service.GetVideoLibraryListForWebsite().Select(v => v.VideoLibraryID).ToList();
            List<int> admin = service.GetVideoLibraryList().Select(v => v.VideoLibraryID).ToList();

            Assert.Equal("https://video/" + titles[0], edit.Link);
            Assert.True(edit.IsEnable);
            Assert.Equal("New text", service.EditVideoLibraryDetails(ids[0]).Description);
            // Where(ids.Contains) drops other tests' videos. The disabled ids[2] is absent from
            // the website list, so only the two ordered IDs remain.
            Assert.Equal(new[] { ids[1], ids[0] }, website.Where(ids.Contains));
            Assert.Contains(ids[2], admin);
            Assert.Equal(new[] { ids[0] }, service.GetVideoLibraryDetailsByTitle(titles[0]).Select(v => v.VideoLibraryID));
            // A title search does not find the disabled video.
            Assert.Empty(service.GetVideoLibraryDetailsByTitle(titles[2]));

            // Deleting returns true once; the same ID again, and -1, return false.
            Assert.True(service.DeleteVideoLibraryDetails(ids[0]));
            Assert.False(service.DeleteVideoLibraryDetails(ids[0]));
            Assert.False(service.DeleteVideoLibraryDetails(-1));
            Assert.DoesNotContain(service.GetVideoLibraryList(), v => v.VideoLibraryID == ids[0]);
            Assert.Contains(service.GetVideoLibraryList(), v => v.VideoLibraryID == ids[1]);
            Assert.Empty(service.GetVideoLibraryDetailsByTitle(titles[0]));
        }
    }
}
