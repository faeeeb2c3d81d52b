/*
 * Exercises the category admin operations of CategorySubCategoryManagement against a real store:
 * each test creates its own categories through TestData, calls a management method, then reads the
 * rows back through the GetCategory helper to check what was persisted. The management object
 * carries its input and output on modelCategory, so each test sets objCategoryBE before a call and
 * reads objCategoryBE or lstCategories afterwards. Image tests run inside TestHost.RunInSite and
 * check files under the site's Content/img/Category folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using ZENTEVEL.BE;
using ZENTEVEL.BLL;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Category admin: add, update, order, images and delete
    /// </summary>
    public class CategoryAdminTests
    {
        private static readonly string CategoryFolder = Path.Combine(TestHost.SiteRoot, "Content/img/Category");

        /// <summary>
        /// Loads one category in language 1; the result comes back on the model's objCategoryBE,
        /// not as a return value, and the unused-category test expects it to be null when the row
        /// no longer exists.
        /// </summary>
        private static CategoryBE GetCategory(int categoryID)
        {
            CategorySubCategoryManagement management = new CategorySubCategoryManagement();
            management.modelCategory.objCategoryBE = new CategoryBE { CategoryID = categoryID, LanguageID = 1 };
            management.GetCategoryDetails();
            return management.modelCategory.objCategoryBE;
        }

        [Fact]
        public void CategoryIsAddedThenUpdated()
        {
            string name = TestData.Unique("Ovens");
            int categoryID = TestData.AddCategory(name);

            CategoryBE added = GetCategory(categoryID);
            CategorySubCategoryManagement management = new CategorySubCategoryManagement();
            management.modelCategory.objCategoryBE = added;
            // added is the same object handed to management, so after this its Name holds the
            // updated value; the asserts below on added check only fields left unchanged, which
            // are the values TestData.AddCategory stored.
            added.Name = name + " updated";
            added.SEOTitle = "New title";
            int updatedID = management.AddUpdateCategoryDetails();
            CategoryBE updated = GetCategory(categoryID);
            // The list call reads its language from objCategoryBE, so a fresh object with
            // LanguageID 1 replaces the edited one.
            management.modelCategory.objCategoryBE = new CategoryBE { LanguageID = 1 };
            management.GetCategoryList();

            Assert.True(categoryID > 0);
            Assert.Equal(name + " display", added.DisplayName);
            Assert.Equal("About " + name, added.Description);
            Assert.Equal("Used " + name, added.SEOMetaDescription);
            // Updating an existing ID is expected to return that same ID rather than a new one.
            Assert.Equal(categoryID, updatedID);
            Assert.Equal(name + " updated", updated.Name);
            Assert.Equal("New title", updated.SEOTitle);
            Assert.Contains(management.modelCategory.lstCategories, c => c.CategoryID == categoryID && c.Name == name + " updated");
        }

        [Fact]
        public void CategoryWithItsOptionalFieldsLeftEmptyIsSaved()
        {
            string name = TestData.Unique("Proofers");
            CategorySubCategoryManagement management = new CategorySubCategoryManagement();
            management.modelCategory.objCategoryBE = new CategoryBE { LanguageID = 1, Name = name };

            int categoryID = management.AddUpdateCategoryDetails();
            CategoryBE stored = GetCategory(categoryID);

            Assert.True(categoryID > 0);
            Assert.Equal(name, stored.Name);
            // Optional fields left unset are expected to be stored and read back as null, not as
            // empty strings.
            Assert.Null(stored.DisplayName);
            Assert.Null(stored.Description);
            Assert.Null(stored.SEOMetaKeyWords);
        }

        [Fact]
        public void CategoryOrderChangesTheList()
        {
            int first = TestData.AddCategory(TestData.Unique("Fryers"));
            int second = TestData.AddCategory(TestData.Unique("Mixers"));
            CategorySubCategoryManagement management = new CategorySubCategoryManagement();

            // second gets the lower SortOrder (-2 against -1), so the list is expected to show
            // second before first.
            bool ordered = management.UpdateCategoryOrder(new List<CategoryBE>
            {
                new CategoryBE { CategoryID = second, SortOrder = -2 },
                new CategoryBE { CategoryID = first, SortOrder = -1 }
            });
            management.modelCategory.objCategoryBE = new CategoryBE { LanguageID = 1 };
            management.GetCategoryList();

            List<int> order = management.modelCategory.lstCategories.Select(c => c.CategoryID).ToList();
            Assert.True(ordered);
            Assert.True(order.IndexOf(second) < order.IndexOf(first));
        }

        [Fact]
        public void CategoryImageIsSavedRecordedAndDeleted()
        {
            TestHost.RunInSite(CategoryImageIsSavedRecordedAndDeletedInSite);
        }

        private static void CategoryImageIsSavedRecordedAndDeletedInSite()
        {
            int categoryID = TestData.AddCategory(TestData.Unique("Grills"));
            CategorySubCategoryManagement management = new CategorySubCategoryManagement();
            // Saved images are named with the category ID, an underscore and the uploaded name,
            // for example ID 42 gives "42_grill.jpg".
            string expectedFile = Path.Combine(CategoryFolder, categoryID + "_grill.jpg");

            int saved = management.ProcessImageUpdate(new CategoryBE { CategoryID = categoryID }, new PostedFile("grill.jpg", new byte[] { 1, 2, 3 }));
            int refused = management.ProcessImageUpdate(new CategoryBE { CategoryID = categoryID }, new PostedFile("price-list.pdf", new byte[] { 4 }));
            // The recorded name and the file's existence are captured before the delete, because
            // the delete clears both.
            string recorded = GetCategory(categoryID).Image;
            bool fileWritten = File.Exists(expectedFile);
            int deleted = management.DeleteCategoryImage(categoryID, categoryID + "_grill.jpg");

            Assert.Equal(1, saved);
            Assert.Equal(0, refused);
            Assert.False(File.Exists(Path.Combine(CategoryFolder, categoryID + "_price-list.pdf")));
            Assert.True(fileWritten);
            Assert.Equal(categoryID + "_grill.jpg", recorded);
            // DeleteCategoryImage reports success with 0, while ProcessImageUpdate reports success
            // with 1.
            Assert.Equal(0, deleted);
            Assert.Null(GetCategory(categoryID).Image);
            Assert.False(File.Exists(expectedFile));
        }

        [Fact]
        public void CategoryInUseIsKeptAndAnUnusedOneIsDeleted()
        {
            int usedID = TestData.AddCategory(TestData.Unique("Slicers"));
            int unusedID = TestData.AddCategory(TestData.Unique("Scales"));
            TestData.AddSubCategory(usedID, "Meat slicers");
            CategorySubCategoryManagement management = new CategorySubCategoryManagement();

            // A category with a subcategory is expected to be refused with a nonzero result and
            // kept, while the unused one returns 0 and is gone.
            int usedResult = management.DeleteCategory(usedID);
            int unusedResult = management.DeleteCategory(unusedID);

            Assert.NotEqual(0, usedResult);
            Assert.Equal(usedID, GetCategory(usedID).CategoryID);
            Assert.Equal(0, unusedResult);
            Assert.Null(GetCategory(unusedID));
        }

        [Fact]
        public void ProcedureErrorIsLoggedAndTheNextCallWorks()
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "zentevel.log");
            // Removing the log first means the assert below can only match an entry written during
            // this test.
            File.Delete(log);

            // A null name makes the save fail; AddCategory is expected to return 0 and log the
            // error rather than throw, and the next call must still succeed.
            int failed = TestData.AddCategory(null);
            int next = TestData.AddCategory(TestData.Unique("Sinks"));

            Assert.Equal(0, failed);
            Assert.Contains("Error in AddUpdateCategoryDetails() method of CategorySubCategoryManagement.cs", File.ReadAllText(log));
            Assert.True(next > 0);
        }
    }
}
