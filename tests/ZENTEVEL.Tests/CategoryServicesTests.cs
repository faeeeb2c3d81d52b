/*
 * Exercises the public category and subcategory lookups on data each test inserts through
 * TestData, so runs work on unique names rather than fixed rows. Categories are checked for their
 * per-language lists, item counts and lookup by name. Subcategories are checked for the left-menu
 * lists, the inventory list and lookup by category and subcategory name. Unknown names are
 * expected to give an empty list or an object with ID 0, never null.
 */
using System.Linq;
using Xunit;
using ZENTEVEL.BE;
using ZENTEVEL.BLL;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Public browsing: categories with counts, subcategories for menus and pages, found by name
    /// </summary>
    public class CategoryServicesTests
    {
        [Fact]
        public void CategoriesAreListedWithCountsAndFoundByName()
        {
            // Unique names keep rows from earlier runs from matching the Single and name lookups
            // below.
            string name = TestData.Unique("Ovens");
            int categoryID = TestData.AddCategory(name);
            // A category with no items, so a count of 0 can be checked beside the stocked one.
            int emptyID = TestData.AddCategory(TestData.Unique("Toasters"));
            int subCategoryID = TestData.AddSubCategory(categoryID, "Convection ovens");
            TestData.AddItem(ProductManagementTests.Stock(), categoryID, subCategoryID, "Oven");
            TestData.AddItem(ProductManagementTests.Stock(), categoryID, subCategoryID, "Oven", 900m);
            // Only the first two items are expected in the category's count of 2; this one, added
            // with a trailing 3, is left out.
            TestData.AddItem(ProductManagementTests.Stock(), categoryID, subCategoryID, "Sold oven", 900m, 3);
            CategoryServices services = new CategoryServices();

            CategoryBE found = services.GetCategoryDetails(1, name);
            CategoryBE unknown = services.GetCategoryDetails(1, TestData.Unique("Unknown"));

            // The test expects the display name to be the name plus " display" and, further down,
            // the description to be "About " plus the name.
            Assert.Contains(services.GetCategoryList(1), c => c.CategoryID == categoryID && c.Name == name && c.DisplayName == name + " display");
            Assert.Equal(2, services.GetCategoryDetailsListWithCountML(1).Single(c => c.CategoryID == categoryID).ItemCount);
            Assert.Equal(0, services.GetCategoryDetailsListWithCountML(1).Single(c => c.CategoryID == emptyID).ItemCount);
            Assert.Contains(services.GetCategoryListHome(1), c => c.CategoryID == categoryID && c.Name == name);
            Assert.DoesNotContain(services.GetCategoryList(2), c => c.CategoryID == categoryID);
            Assert.Equal(categoryID, found.CategoryID);
            Assert.Equal("About " + name, found.Description);
            // An unknown name gives an empty object with ID 0 rather than null.
            Assert.Equal(0, unknown.CategoryID);
        }

        [Fact]
        public void SubCategoriesAreListedForMenusAndFoundByName()
        {
            string categoryName = TestData.Unique("Fryers");
            int categoryID = TestData.AddCategory(categoryName);
            int stockedID = TestData.AddSubCategory(categoryID, "Gas fryers");
            int soldOutID = TestData.AddSubCategory(categoryID, "Electric fryers");
            int emptyID = TestData.AddSubCategory(categoryID, "Pressure fryers");
            TestData.AddItem(ProductManagementTests.Stock(), categoryID, stockedID, "Gas fryer");
            // The fryer is saved and then its INSTOCK is set to 0, so this subcategory has an item
            // but none in stock.
            ProductServicesTests.Change(TestData.AddItem(ProductManagementTests.Stock(), categoryID, soldOutID, "Fryer"), i => i.INSTOCK = 0);
            UtilityBLL utility = new UtilityBLL();
            SubCategoryServices services = new SubCategoryServices();

            SubCategoryBE details = services.GetSubCategoryDetails(1, categoryName, "Electric fryers");
            SubCategoryBE first = services.GetSubCategoryNameBasedCategoryName(1, categoryName);

            // Without the flag, all three subcategories come back in the order they were added,
            // the empty one included. With the flag set, only the one with an in-stock item
            // remains.
            Assert.Equal(new[] { stockedID, soldOutID, emptyID }, utility.GetSubCategoriesByCategoryIdForLeftMenu(1, categoryID).Select(s => s.SubCategoryID));
            Assert.Equal(new[] { "Gas fryers" }, utility.GetSubCategoriesByCategoryIdForLeftMenu(1, categoryID, true).Select(s => s.Name));
            Assert.Equal(new[] { "Gas fryers", "Electric fryers", "Pressure fryers" },
                utility.GetSubcategoryList(1).Where(s => s.CategoryName == categoryName).Select(s => s.SubCategoryName));
            Assert.Equal(new[] { stockedID, soldOutID, emptyID }, services.CategorySubCategoryInventory(1, categoryName).Select(s => s.SubCategoryID));
            Assert.Equal(soldOutID, details.SubCategoryID);
            Assert.Equal(categoryID, details.CategoryID);
            Assert.Equal("Electric fryers display", details.DisplayName);
            // NFMANUFACTURER is the sort field the test expects for a subcategory made by
            // TestData.
            Assert.Equal("NFMANUFACTURER", details.SortField1);
            // With only a category name given, the first subcategory added to it is returned.
            Assert.Equal(stockedID, first.SubCategoryID);
            Assert.Empty(services.CategorySubCategoryInventory(1, TestData.Unique("Unknown")));
            Assert.Equal(0, services.GetSubCategoryDetails(1, categoryName, "Unknown fryers").SubCategoryID);
            Assert.Equal(0, services.GetSubCategoryNameBasedCategoryName(1, TestData.Unique("Unknown")).SubCategoryID);
        }
    }
}
