/*
 * Checks the public product services against the database. Each test builds its own category,
 * subcategory and items through TestData and the admin classes, then reads them back through
 * ProductServices. The Change helper loads an item by ID, lets a callback edit it and saves it, so
 * tests can set fields that AddItem does not take. Items given 10m and 3 by AddItem are the sold
 * ones, and each test expects the public lookups to leave them out. Categories and search words
 * are made unique so that rows from other runs do not match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZENTEVEL.BE.Models;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.BLL;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Public product pages: listings, the product page with its images, bullets, specifications and related items, search
    /// </summary>
    public class ProductServicesTests
    {
        /// <summary>
        /// Changes an item through the item admin
        /// </summary>
        internal static void Change(int itemID, Action<ItemDetails> change)
        {
            ProductManagement management = new ProductManagement();
            management.objItemDetails.ItemID = itemID;
            // GetItemDetails fills objItemDetails for the ItemID set just above, so the callback
            // edits the stored item rather than an empty object before AddUpdateItemDetails writes
            // it back.
            management.GetItemDetails();
            change(management.objItemDetails);
            management.AddUpdateItemDetails();
        }

        [Fact]
        public void ListingFollowsTheStockAndFilterSwitchesAndTheItemOrder()
        {
            int categoryID = TestData.AddCategory(TestData.Unique("Grills"));
            int subCategoryID = TestData.AddSubCategory(categoryID, "Char grills");
            CategorySubCategoryManagement management = new CategorySubCategoryManagement();
            // The filter is read back on the next line because its FilterID is only known after
            // the save.
            management.AddUpdateFilters(1, new List<SubcategoryFilter> { new SubcategoryFilter { SubCategoryID = subCategoryID, Name = "Gas" } });
            int gasID = management.GetSubCategoryFilters(subCategoryID)[0].FilterID;
            // Three fresh stock numbers: one gets the filter, one is marked out of stock, and one
            // is sold.
            string gas = ProductManagementTests.Stock(), outOfStock = ProductManagementTests.Stock(), sold = ProductManagementTests.Stock();
            int gasItemID = TestData.AddItem(gas, categoryID, subCategoryID, "Gas grill");
            Change(gasItemID, i => i.Filter = gasID);
            int outOfStockID = TestData.AddItem(outOfStock, categoryID, subCategoryID, "Grill");
            Change(outOfStockID, i => i.INSTOCK = 0);
            TestData.AddItem(sold, categoryID, subCategoryID, "Sold grill", 10m, 3);
            // Each entry is a position, a dollar sign and an item ID. Putting the out-of-stock
            // item at 1 and the gas item at 2 is why the listing is expected in that order rather
            // than in creation order.
            new ProductManagement().SortItemsOrder(new[] { "1$" + outOfStockID, "2$" + gasItemID });
            ProductServices services = new ProductServices();

            // With no further arguments the listing keeps the out-of-stock item but not the sold
            // one, ordered by the sort positions.
            List<ItemDetails> all = services.GetProductListing(1, subCategoryID);

            Assert.Equal(new[] { outOfStock, gas }, all.Select(i => i.APMOBJECTID));
            Assert.Equal("Gas grill", all[1].APMObjectTitle);
            // The gas item was added without a price argument, and its asking price is expected to
            // be 1500.
            Assert.Equal(1500m, all[1].NFAARONASKINGPRICE);
            Assert.Equal("Char grills", all[1].SubCategoryName);
            // A true third argument drops the item whose INSTOCK was set to 0.
            Assert.Equal(new[] { gas }, services.GetProductListing(1, subCategoryID, true).Select(i => i.APMOBJECTID));
            // Passing the filter ID keeps only the item whose Filter was set to it.
            Assert.Equal(new[] { gas }, services.GetProductListing(1, subCategoryID, false, gasID).Select(i => i.APMOBJECTID));
            // This list takes no subcategory, so Contains is used instead of an exact match. It
            // keeps out-of-stock items and leaves out sold ones.
            List<string> products = new UtilityBLL().GetProductList(1).Select(i => i.APMOBJECTID).ToList();
            Assert.Contains(gas, products);
            Assert.Contains(outOfStock, products);
            Assert.DoesNotContain(sold, products);
        }

        [Fact]
        public void ProductPageShowsTheItemWithItsImagesBulletsSpecificationsAndRelatedItems()
        {
            int categoryID = TestData.AddCategory(TestData.Unique("Kettles"));
            int subCategoryID = TestData.AddSubCategory(categoryID, "Tilting kettles");
            string stock = ProductManagementTests.Stock(), other = ProductManagementTests.Stock(), sold = ProductManagementTests.Stock();
            TestData.AddItem(stock, categoryID, subCategoryID, "Kettle");
            TestData.AddItem(other, categoryID, subCategoryID, "Other kettle");
            TestData.AddItem(sold, categoryID, subCategoryID, "Sold kettle", 10m, 3);
            // An in-stock item in a second subcategory of the same category, which the related
            // list must leave out.
            TestData.AddItem(ProductManagementTests.Stock(), categoryID, TestData.AddSubCategory(categoryID, "Stock pots"), "Pot");
            ProductManagement management = new ProductManagement();
            ObjectImage front = new ObjectImage { APMOBJECTID = stock, ImageName = stock + "-front.jpg" };
            ObjectImage side = new ObjectImage { APMOBJECTID = stock, ImageName = stock + "-side.jpg" };
            management.AddItemImageDetails(front);
            management.AddItemImageDetails(side);
            // The side image becomes the default even though it was added second, so it is
            // expected first in the image list and as ItemImage.
            management.UpdateDefaultImage(side.ObjectImageID, stock);
            management.AddItemImageDetails(new ObjectImage { APMOBJECTID = other, ImageName = other + "-front.jpg" });
            management.objItemDetails.objBulletPoint = new BulletPoint { APMOBJECTID = stock, Detail = "40 gallons" };
            management.AddUpdateBulletPoint();
            ItemSpecificationService specifications = new ItemSpecificationService();
            int exists = 0;
            ItemSpecification capacity = new ItemSpecification { Name = TestData.Unique("Capacity"), Type = 1 };
            // AddUpdateItemSpecification fills capacity.ItemSpecificationID, which the next two
            // calls use to link the specification to the category and give the stock item its
            // value.
            specifications.AddUpdateItemSpecification(capacity, ref exists);
            specifications.AssignItemSpecificationToCategory(categoryID, capacity.ItemSpecificationID);
            management.AssignItemInventoryToSpecification(new[] { new Specification { ID = capacity.ItemSpecificationID, Value = "40 gal" } }, stock);
            ProductServices services = new ProductServices();

            ItemDetails direct = services.GetProductDetails(1, categoryID, subCategoryID, stock);
            // Category and subcategory are swapped here, and the same item is still expected back
            // by its stock number.
            ItemDetails fromQuote = services.GetProductDetails(1, subCategoryID, categoryID, stock);

            Assert.Equal("Kettle", direct.APMObjectTitle);
            Assert.Equal(categoryID, direct.CategoryID);
            Assert.Equal(side.ImageName, direct.ItemImage);
            Assert.Equal(stock, fromQuote.APMOBJECTID);
            // A sold item yields an object with a null stock number rather than null.
            Assert.Null(services.GetProductDetails(1, categoryID, subCategoryID, sold).APMOBJECTID);
            Assert.Equal(new[] { side.ImageName, front.ImageName }, services.LoadImagesByCategory(stock).Select(i => i.ImageName));
            Assert.Equal(new[] { "40 gallons" }, services.LoadBulletPoint(stock).Select(b => b.Detail));
            Assert.Equal("40 gal", services.LoadSpecificationByCategory(categoryID, stock).Single().Value);
            // Related items come only from the same subcategory. The item itself, the sold kettle
            // and the pot are left out, and each related entry carries its own image.
            List<ObjectImage> related = services.GetRelatedProducts(1, categoryID, subCategoryID, stock);
            Assert.Equal(new[] { other }, related.Select(i => i.APMOBJECTID));
            Assert.Equal(other + "-front.jpg", related[0].ImageName);
        }

        [Fact]
        public void SearchFindsActiveItemsByTitleManufacturerModelOrDescription()
        {
            // A random twelve-character word that only this test's items contain, so other rows
            // cannot match.
            string word = Guid.NewGuid().ToString("N").Substring(0, 12);
            int categoryID = TestData.AddCategory(TestData.Unique("Mixers"));
            int subCategoryID = TestData.AddSubCategory(categoryID, "Planetary mixers");
            string byTitle = ProductManagementTests.Stock(), byMaker = ProductManagementTests.Stock(), byText = ProductManagementTests.Stock();
            TestData.AddItem(byTitle, categoryID, subCategoryID, "Mixer " + word);
            Change(TestData.AddItem(byMaker, categoryID, subCategoryID, "Mixer"), i => i.NFMANUFACTURER = word + " Inc");
            Change(TestData.AddItem(byText, categoryID, subCategoryID, "Mixer"), i => i.APMOBJECTDESCRIPTION = "Fits " + word);
            // A sold item with the word in its title, which search must skip.
            TestData.AddItem(ProductManagementTests.Stock(), categoryID, subCategoryID, "Sold mixer " + word, 10m, 3);
            ProductServices services = new ProductServices();

            // Expected in creation order: one match on title, one on manufacturer and one on
            // description.
            Assert.Equal(new[] { byTitle, byMaker, byText }, services.GetSearchResult(word).Select(i => i.APMOBJECTID));
            // Searching for M- followed by a stock number is expected to return only that item.
            Assert.Equal(new[] { byMaker }, services.GetSearchResult("M-" + byMaker).Select(i => i.APMOBJECTID));
            // An empty search returns nothing rather than every item.
            Assert.Empty(services.GetSearchResult(""));
            Assert.Empty(services.GetSearchResult(Guid.NewGuid().ToString("N")));
        }
    }
}
