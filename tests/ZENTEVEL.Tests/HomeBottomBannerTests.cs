/*
 * Checks the home page bottom banners: saving each banner with its texts, and the website list
 * that shows only enabled banners. It also covers the admin list that shows all of them, loading
 * one for editing and switching its enabled flag. Each banner is saved in two calls. Negative sort
 * orders and filtering the lists to the test's own IDs keep other banners in the database from
 * disturbing the order checks.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZENTEVEL.BE.Models;
using ZENTEVEL.BLL;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Home page bottom banners: add with texts, website and admin lists, edit, enable switch
    /// </summary>
    public class HomeBottomBannerTests
    {
        /// <summary>
        /// Builds a banner with three buttons and its texts, saves it and returns the new ID.
        /// </summary>
        private static int AddBanner(string heading, int sortOrder, int isEnable)
        {
            HomeBottomBannerService service = new HomeBottomBannerService();
            HomeBottomBanner slide = new HomeBottomBanner
            {
                ImageName = heading + ".jpg", BackGroundImageName = "bg.jpg", SortOrder = sortOrder, IsEnable = isEnable, Button1OpenInNewWindow = true,
                Button1NavigateUrl = "/ovens", Button2NavigateUrl = "/sell", Button3NavigateUrl = "/contact",
                ImageHeading = heading, ImageSubHeading = "Sub", Button1Text = "Ovens", Button2Text = "Sell",
                Button3Text = "Call", ImageAlt = "Alt " + heading, SubHeadLine = "About " + heading
            };
            // This call fills in HomeBottomBannerID on the object; the texts call after it needs
            // that ID, so the two must stay in this order.
            service.AddupdateHomeBottomBanner(slide);
            service.AddUpdateHomeBottomBannerMLInformation(slide.HomeBottomBannerID, slide);
            return slide.HomeBottomBannerID;
        }

        [Fact]
        public void BannersAreSavedListedEditedAndSwitched()
        {
            HomeBottomBannerService service = new HomeBottomBannerService();
            string heading = TestData.Unique("Banner");
            // The sort orders -1, -2 and -3 are added in reverse, so the lists must order by sort
            // order, not insertion. Thus first (-2) comes before second (-1), and in the admin
            // list disabled (-3) leads.
            int second = AddBanner(heading, -1, 1);
            int first = AddBanner(TestData.Unique("Banner"), -2, 1);
            int disabled = AddBanner(TestData.Unique("Banner"), -3, 0);

            // The edit load returns the texts from the second save call too, such as ImageAlt,
            // SubHeadLine and the button URLs.
            HomeBottomBanner edit = service.EditHomeBottomBanerList(second);
            edit.ImageHeading = heading + " new";
            edit.Button2OpenInNewWindow = true;
            service.AddupdateHomeBottomBanner(edit);
            service.AddUpdateHomeBottomBannerMLInformation(edit.HomeBottomBannerID, edit);
            HomeBottomBanner edited = service.EditHomeBottomBanerList(second);
            List<int> website = service.GetHomeBottomBanerList(1).Select(s => s.ImageID).ToList();
            List<int> admin = service.GetHomeBottomBanerListAdmin(1).Select(s => s.ImageID).ToList();
            // Each call flips the flag: the enabled banner becomes disabled and the disabled one
            // enabled, as the checks after it show.
            service.UpdateStatusForHomeBottomBaner(second);
            service.UpdateStatusForHomeBottomBaner(disabled);

            Assert.True(second > 0);
            Assert.Equal("Alt " + heading, edit.ImageAlt);
            Assert.Equal("About " + heading, edit.SubHeadLine);
            Assert.Equal("/contact", edit.Button3NavigateUrl);
            Assert.True(edit.Button1OpenInNewWindow);
            Assert.Equal(second, edit.HomeBottomBannerID);
            Assert.Equal(heading + " new", edited.ImageHeading);
            Assert.True(edited.Button2OpenInNewWindow);
            // Saving the edit keeps the sort order the banner was added with.
            Assert.Equal(-1, edited.SortOrder);
            Assert.Equal(new[] { first, second }, website.Where(new[] { first, second }.Contains));
            Assert.DoesNotContain(disabled, website);
            Assert.Equal(new[] { disabled, first, second }, admin.Where(new[] { disabled, first, second }.Contains));
            Assert.Equal(0, service.EditHomeBottomBanerList(second).IsEnable);
            website = service.GetHomeBottomBanerList(1).Select(s => s.ImageID).ToList();
            Assert.True(website.Contains(disabled) && !website.Contains(second));
            // An unknown ID gives an object with ImageID 0 rather than null.
            Assert.Equal(0, service.EditHomeBottomBanerList(-5).ImageID);
        }
    }
}
