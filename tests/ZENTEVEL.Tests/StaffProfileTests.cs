/*
 * Drives StaffProfileServices against its store. Profiles are saved, found by name to learn their
 * IDs, edited, reordered and deleted. The single staff page's texts are read, changed and read
 * back. The lookups by name rely on each TestData.Unique name matching exactly one row.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZENTEVEL.BE.Models;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.BLL;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Staff profiles: add, edit, order, website list, delete, and the staff page's texts
    /// </summary>
    public class StaffProfileTests
    {
        [Fact]
        public void StaffAreSavedOrderedListedAndDeleted()
        {
            StaffProfileServices service = new StaffProfileServices();
            string[] names = { TestData.Unique("Ann"), TestData.Unique("Bob"), TestData.Unique("Cy") };
            foreach (string name in names)
            {
                // The third profile gets IsActive 0 and the others 1, so the website list and the
                // admin list can be told apart later.
                service.AddUpdateStaffInformation(new StaffProfile { Name = name, Designation = "Sales", Description = "Bio",
                    Email = "staff@zentevel.test", Image = name + ".jpg", SEOTitle = name, SEOMetaDescription = "Meet " + name,
                    SEOMetaKeyWords = "staff", IsActive = name == names[2] ? 0 : 1 });
            }
            // The save result is not used, so each ID is taken from the admin list by name; Single
            // throws if a name matches no profile or more than one.
            int[] ids = names.Select(n => service.GetStaffProfileList().Single(s => s.Name == n).StaffProfileID).ToArray();

            StaffProfile edit = service.EditStaffProfileDetails(ids[0]);
            edit.Designation = "Manager";
            service.AddUpdateStaffInformation(edit);
            // Each entry joins a value and an ID with '$'; with ids[1] first here, the website
            // list is expected to show ids[1] before ids[0].
            service.SortStaffProfileSortOrder(new[] { "-2$" + ids[1], "-1$" + ids[0] });
            List<int> website = service.GetStaffProfileListForWebSite().Select(s => s.StaffProfileID).ToList();

            Assert.Equal("Meet " + names[0], edit.SEOMetaDescription);
            Assert.Equal("staff", edit.SEOMetaKeyWords);
            Assert.Equal(names[0] + ".jpg", edit.Image);
            Assert.Equal(1, edit.IsActive);
            Assert.Equal("Manager", service.EditStaffProfileDetails(ids[0]).Designation);
            // Filtering to this test's IDs leaves exactly ids[1], ids[0]: the inactive third
            // profile is missing here but present in the admin list on the next line.
            Assert.Equal(new[] { ids[1], ids[0] }, website.Where(ids.Contains));
            Assert.Contains(service.GetStaffProfileList(), s => s.StaffProfileID == ids[2]);

            Assert.True(service.DeleteStaffProfileData(ids[0]));
            // A second delete from a fresh service returns false, and the lookup then yields an
            // object with StaffProfileID 0, not null.
            Assert.False(new StaffProfileServices().DeleteStaffProfileData(ids[0]));
            Assert.Equal(0, new StaffProfileServices().EditStaffProfileDetails(ids[0]).StaffProfileID);
        }

        [Fact]
        public void StaffPageTextsAreSavedAndRead()
        {
            StaffProfileServices service = new StaffProfileServices();
            string title = TestData.Unique("Our team");
            // The loaded page object is changed and saved back; both read methods then report the
            // same StaffProfilePageID.
            StaffProfileViewModel page = service.GetStaffProfilePageInformation();
            page.StaffProfilePageTitle = title;
            page.StaffProfilePageDescription = "People who know ovens";
            service.AddUpdateStaffProfilePageInformation(page);

            StaffProfileViewModel saved = service.GetStaffProfilePageInformation();
            StaffProfilePage info = service.GetStaffProfilePageInfo();

            Assert.True(saved.StaffProfilePageID > 0);
            Assert.Equal(title, saved.StaffProfilePageTitle);
            Assert.Equal("People who know ovens", saved.StaffProfilePageDescription);
            Assert.Equal(saved.StaffProfilePageID, info.StaffProfilePageID);
            Assert.Equal(title, info.StaffProfilePageTitle);
        }
    }
}
