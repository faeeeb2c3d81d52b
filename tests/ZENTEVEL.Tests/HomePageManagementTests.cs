/*
 * Covers the home page slides: a slide is saved, then its texts are stored under the ID the first
 * save gave it. The slides are read back through the website list (enabled only), the admin list
 * (all) and the edit load. The enabled flag is toggled last, after both lists have been read, and
 * the lists are read again to see the switch.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZENTEVEL.BE.Models;
using ZENTEVEL.BLL;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Home page slides: add with texts, website and admin lists, edit, enable switch
    /// </summary>
    public class HomePageManagementTests
    {
        /// <summary>
        /// Builds a slide with all three buttons and its texts, saves it in two steps and returns
        /// the new HomePageImageID.
        /// </summary>
        private static int AddSlide(string heading, int sortOrder, int isEnable)
        {
            HomePageManagementService service = new HomePageManagementService();
            HomePageManagement slide = new HomePageManagement
            {
                ImageName = heading + ".jpg", SortOrder = sortOrder, IsEnable = isEnable, Button1OpenInNewWindow = true,
                Button1NavigateUrl = "/ovens", Button2NavigateUrl = "/sell", Button3NavigateUrl = "/contact",
                ImageHeading = heading, ImageSubHeading = "Sub", Button1Text = "Ovens", Button2Text = "Sell",
                Button3Text = "Call", ImageAlt = "Alt " + heading, Description = "About " + heading
            };
            // Sets HomePageImageID on the object, which the next call needs to store the texts, so
            // the order of the two calls matters.
            service.AddupdateHomePageImage(slide);
            service.AddupdateHomePageImageInformation(slide.HomePageImageID, slide);
            return slide.HomePageImageID;
        }

        [Fact]
        public void SlidesAreSavedListedEditedAndSwitched()
        {
            HomePageManagementService service = new HomePageManagementService();
            string heading = TestData.Unique("Slide");
            // Added as -1, -2, -3 so that ordering by sort field differs from insertion order,
            // letting the checks expect first (-2) before second (-1).
            int second = AddSlide(heading, -1, 1);
            int first = AddSlide(TestData.Unique("Slide"), -2, 1);
            int disabled = AddSlide(TestData.Unique("Slide"), -3, 0);

            // The edit load carries the texts stored by the second save call, such as ImageAlt and
            // Description.
            HomePageManagement edit = service.EditHomePageManagementList(second);
            edit.ImageHeading = heading + " new";
            edit.Button2OpenInNewWindow = true;
            service.AddupdateHomePageImage(edit);
            service.AddupdateHomePageImageInformation(edit.HomePageImageID, edit);
            HomePageManagement edited = service.EditHomePageManagementList(second);
            List<int> website = service.GetHomePageManagementList(1).Select(s => s.ImageID).ToList();
            List<int> admin = service.GetHomePageManagementListAdmin(1).Select(s => s.ImageID).ToList();
            service.UpdateStatusForHomePageManagement(second);
            service.UpdateStatusForHomePageManagement(disabled);

            Assert.True(second > 0);
            Assert.Equal("Alt " + heading, edit.ImageAlt);
            Assert.Equal("About " + heading, edit.Description);
            Assert.Equal("/contact", edit.Button3NavigateUrl);
            Assert.True(edit.Button1OpenInNewWindow);
            Assert.Equal(second, edit.HomePageImageID);
            Assert.Equal(heading + " new", edited.ImageHeading);
            Assert.True(edited.Button2OpenInNewWindow);
            Assert.Equal(-1, edited.SortOrder);
            // Filtering to this test's own IDs keeps their relative order, so the check holds
            // whatever other slides exist.
            Assert.Equal(new[] { first, second }, website.Where(new[] { first, second }.Contains));
            Assert.DoesNotContain(disabled, website);
            Assert.Equal(new[] { disabled, first, second }, admin.Where(new[] { disabled, first, second }.Contains));
            // The status call turned second from 1 to 0 and disabled from 0 to 1.
            Assert.Equal(0, service.EditHomePageManagementList(second).IsEnable);
            website = service.GetHomePageManagementList(1).Select(s => s.ImageID).ToList();
            Assert.True(website.Contains(disabled) && !website.Contains(second));
            Assert.Equal(0, service.EditHomePageManagementList(-5).ImageID);
        }
    }
}
