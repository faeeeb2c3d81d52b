/*
 * Drives CategorySubCategoryManagement, the admin logic for subcategories. It covers saving and
 * updating, ordered listing, sort fields, image and logo files, filters, and deletes that are
 * refused while items use a subcategory or filter. Most calls pass data through the shared
 * modelSubCategory property. A caller puts the input in objSubCategoryBE, makes the call, then
 * reads the result from that property or from lstCategories and lstSubCategories. Items that use a
 * filter or subcategory are made with helpers from other test classes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using ZENTEVEL.BE;
using ZENTEVEL.BE.Models;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.BLL;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Subcategory admin: add, update, lists, order, sort fields, images, filters and delete
    /// </summary>
    public class SubCategoryAdminTests
    {
        /// <summary>
        /// GetSubCategoryDetails reads its input from objSubCategoryBE and leaves the loaded record
        /// there, null if the ID is no longer stored.
        /// </summary>
        private static SubCategoryBE GetSubCategory(int subCategoryID)
        {
            CategorySubCategoryManagement management = new CategorySubCategoryManagement();
            management.modelSubCategory.objSubCategoryBE = new SubCategoryBE { SubCategoryID = subCategoryID, LanguageID = 1 };
            management.GetSubCategoryDetails();
            return management.modelSubCategory.objSubCategoryBE;
        }

        [Fact]
        public void SubCategoryIsAddedUpdatedListedAndOrdered()
        {
            int categoryID = TestData.AddCategory(TestData.Unique("Fryers"));
            string name = TestData.Unique("Gas fryers");
            CategorySubCategoryManagement management = new CategorySubCategoryManagement();
            management.modelSubCategory.objSubCategoryBE = new SubCategoryBE
            {
                CategoryID = categoryID, LanguageID = 1, Name = name, DisplayName = "Gas",
                SortField1 = "NFMODEL", SortField2 = "NFMANUFACTURER"
            };
            // Returns a positive value and writes the new SubCategoryID back into
            // objSubCategoryBE.
            int added = management.AddUpdateSubCategoryDetails();
            int firstID = management.modelSubCategory.objSubCategoryBE.SubCategoryID;
            int secondID = TestData.AddSubCategory(categoryID, TestData.Unique("Electric fryers"));
            // The object now carries its ID, so the next save updates this subcategory rather than
            // adding another.
            management.modelSubCategory.objSubCategoryBE.Name = name + " updated";
            management.modelSubCategory.objSubCategoryBE.SortField3 = "NFAARONASKINGPRICE";
            int updated = management.AddUpdateSubCategoryDetails();
            SubCategoryBE stored = GetSubCategory(firstID);

            bool ordered = management.UpdateSubCategoryOrder(new List<SubCategoryBE>
            {
                new SubCategoryBE { SubCategoryID = secondID, SortOrder = 1 },
                new SubCategoryBE { SubCategoryID = firstID, SortOrder = 2 }
            });
            // The listing reads CategoryID from objSubCategoryBE, so the object is replaced before
            // the call fills lstCategories and lstSubCategories.
            management.modelSubCategory.objSubCategoryBE = new SubCategoryBE { CategoryID = categoryID, LanguageID = 1 };
            management.GetCategoryListSubCategoryList();

            Assert.True(added > 0);
            Assert.True(firstID > 0);
            Assert.True(updated > 0);
            Assert.Equal(categoryID, stored.CategoryID);
            Assert.Equal(name + " updated", stored.Name);
            Assert.Equal("Gas", stored.DisplayName);
            Assert.True(ordered);
            Assert.Contains(management.modelSubCategory.lstCategories, c => c.CategoryID == categoryID);
            // The list follows the SortOrder just saved, not the order of adding.
            Assert.Equal(new[] { secondID, firstID }, management.modelSubCategory.lstSubCategories.Select(s => s.SubCategoryID));
            Assert.Equal(name + " updated", management.modelSubCategory.lstSubCategories[1].Name);
            // Sort fields come back as names in SortField1, 2, 3 order; the third was added by the
            // update.
            Assert.Equal(new[] { "NFMODEL", "NFMANUFACTURER", "NFAARONASKINGPRICE" },
                management.GetSortFieldsBySubCategoryID(firstID).Select(f => f.Name));
        }

        [Fact]
        public void SubCategoryWithItsOptionalFieldsLeftEmptyIsSaved()
        {
            int categoryID = TestData.AddCategory(TestData.Unique("Warmers"));
            string name = TestData.Unique("Food warmers");
            CategorySubCategoryManagement management = new CategorySubCategoryManagement();
            management.modelSubCategory.objSubCategoryBE = new SubCategoryBE { CategoryID = categoryID, LanguageID = 1, Name = name };

            int added = management.AddUpdateSubCategoryDetails();
            int subCategoryID = management.modelSubCategory.objSubCategoryBE.SubCategoryID;
            SubCategoryBE stored = GetSubCategory(subCategoryID);

            Assert.True(added > 0);
            Assert.Equal(name, stored.Name);
            // DisplayName was not set and comes back null, and with no sort fields the list is
            // empty.
            Assert.Null(stored.DisplayName);
            Assert.Empty(management.GetSortFieldsBySubCategoryID(subCategoryID));
        }

        [Fact]
        public void SubCategoryImageAndLogoAreSavedAndCleared()
        {
            // The file work runs inside TestHost.RunInSite; the files are checked under
            // TestHost.SiteRoot.
            TestHost.RunInSite(SubCategoryImageAndLogoAreSavedAndClearedInSite);
        }

        private static void SubCategoryImageAndLogoAreSavedAndClearedInSite()
        {
            int subCategoryID = TestData.AddSubCategory(TestData.AddCategory(TestData.Unique("Mixers")), TestData.Unique("Planetary"));
            CategorySubCategoryManagement management = new CategorySubCategoryManagement();
            string folder = Path.Combine(TestHost.SiteRoot, "Content/img/SubCategory");

            // A stored file is named as the subcategory ID, an underscore and the posted name,
            // such as 42_mixer.jpg for ID 42.
            int image = management.ProcessImageUpdate(new SubCategoryBE { SubCategoryID = subCategoryID }, new PostedFile("mixer.jpg", new byte[] { 1 }));
            // IsLogoUpdate makes the upload go to Logo instead of Image.
            int logo = management.ProcessImageUpdate(new SubCategoryBE { SubCategoryID = subCategoryID, IsLogoUpdate = true }, new PostedFile("brand.png", new byte[] { 2 }));
            // A .pdf upload returns 0 and leaves Image as it was.
            int refused = management.ProcessImageUpdate(new SubCategoryBE { SubCategoryID = subCategoryID }, new PostedFile("mixer.pdf", new byte[] { 3 }));
            SubCategoryBE stored = GetSubCategory(subCategoryID);
            // The last argument, true, clears the logo; the call returns 0, removes the file and
            // keeps Image and its file.
            int logoDeleted = management.DeleteSubCategoryImage(subCategoryID, subCategoryID + "_brand.png", true);
            SubCategoryBE afterLogo = GetSubCategory(subCategoryID);

            Assert.Equal(1, image);
            Assert.Equal(1, logo);
            Assert.Equal(0, refused);
            Assert.Equal(subCategoryID + "_mixer.jpg", stored.Image);
            Assert.Equal(subCategoryID + "_brand.png", stored.Logo);
            Assert.Equal(0, logoDeleted);
            Assert.Null(afterLogo.Logo);
            Assert.Equal(subCategoryID + "_mixer.jpg", afterLogo.Image);
            Assert.False(File.Exists(Path.Combine(folder, subCategoryID + "_brand.png")));
            Assert.True(File.Exists(Path.Combine(folder, subCategoryID + "_mixer.jpg")));
        }

        [Fact]
        public void FiltersAreSavedRenamedListedAndDeleted()
        {
            int categoryID = TestData.AddCategory(TestData.Unique("Ranges"));
            int subCategoryID = TestData.AddSubCategory(categoryID, TestData.Unique("Restaurant ranges"));
            CategorySubCategoryManagement management = new CategorySubCategoryManagement();

            // Returns the number of filters saved: 2 here.
            int saved = management.AddUpdateFilters(1, new List<SubcategoryFilter>
            {
                new SubcategoryFilter { SubCategoryID = subCategoryID, Name = "Gas" },
                new SubcategoryFilter { SubCategoryID = subCategoryID, Name = "Electric" }
            });
            List<SubcategoryFilter> filters = management.GetSubCategoryFilters(subCategoryID);
            SubcategoryFilter gas = filters.Single(f => f.Name == "Gas");
            SubcategoryFilter electric = filters.Single(f => f.Name == "Electric");
            // A filter with a FilterID is renamed rather than added; one filter changed returns 1.
            int renamed = management.AddUpdateFilters(1, new List<SubcategoryFilter>
            {
                new SubcategoryFilter { FilterID = gas.FilterID, SubCategoryID = subCategoryID, Name = "Natural gas" }
            });
            List<SubcategoryFilter> listed = new ProductManagement().GetFilters(subCategoryID);

            // An item now uses the Electric filter, so that filter may no longer be deleted.
            ProductServicesTests.Change(TestData.AddItem(ProductManagementTests.Stock(), categoryID, subCategoryID, "Range"), i => i.Filter = electric.FilterID);

            // Filter deletes return a message: the filter in use is kept, and the unused one is
            // deleted.
            string inUse = management.DeleteSubCategoryFilter(electric.FilterID);
            string deleted = management.DeleteSubCategoryFilter(gas.FilterID);

            Assert.Equal(2, saved);
            Assert.Equal(1, renamed);
            // The expected order puts Electric first although Gas was saved first.
            Assert.Equal(new[] { "Electric", "Natural gas" }, listed.Select(f => f.Name));
            Assert.All(listed, f => Assert.Equal(subCategoryID, f.SubCategoryID));
            Assert.Equal("Filter is assigned to items and cannot be deleted.", inUse);
            Assert.Equal("Filter deleted successfully.", deleted);
            Assert.Equal(new[] { electric.FilterID }, management.GetSubCategoryFilters(subCategoryID).Select(f => f.FilterID));
        }

        [Fact]
        public void SubCategoryInUseIsKeptAndAnUnusedOneIsDeleted()
        {
            int categoryID = TestData.AddCategory(TestData.Unique("Slicers"));
            // The names repeat across runs, but each sits under its own new category.
            int usedID = TestData.AddSubCategory(categoryID, "Meat slicers");
            int unusedID = TestData.AddSubCategory(categoryID, "Bread slicers");
            TestData.AddItem(ProductManagementTests.Stock(), categoryID, usedID, "Slicer");
            CategorySubCategoryManagement management = new CategorySubCategoryManagement();

            // Deleting a subcategory used by an item returns nonzero and keeps it; an unused one
            // returns 0 and is gone, so the lookup yields null.
            int usedResult = management.DeleteSubCategory(usedID);
            int unusedResult = management.DeleteSubCategory(unusedID);

            Assert.NotEqual(0, usedResult);
            Assert.Equal(usedID, GetSubCategory(usedID).SubCategoryID);
            Assert.Equal(0, unusedResult);
            Assert.Null(GetSubCategory(unusedID));
        }
    }
}
