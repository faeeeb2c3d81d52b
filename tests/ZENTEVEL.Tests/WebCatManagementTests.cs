/*
 * Creates one category with two subcategories and three items whose titles share a random word. It
 * then checks that each web catalogue search returns exactly the expected stock numbers, in the
 * expected order. Filters tried are subcategory, stage, object type, keyword or stock number, and
 * purchase age in days. The test ends by checking the order set by SortItemsOrder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.BLL;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Web catalogue stock searches by category, keyword, recent purchase and for sorting
    /// </summary>
    public class WebCatManagementTests
    {
        [Fact]
        public void StockSearchesAreNarrowedByTheirArguments()
        {
            // The first 12 hex digits of a fresh GUID make a keyword that no other item's title
            // contains.
            string word = Guid.NewGuid().ToString("N").Substring(0, 12);
            int categoryID = TestData.AddCategory(TestData.Unique("Refrigeration"));
            int coolersID = TestData.AddSubCategory(categoryID, "Coolers");
            int partsID = TestData.AddSubCategory(categoryID, "Parts");
            string active = ProductManagementTests.Stock(), sold = ProductManagementTests.Stock(), part = ProductManagementTests.Stock();
            int activeID = TestData.AddItem(active, categoryID, coolersID, "Cooler " + word);
            // This item differs from the first by price 10 and stage 3.
            TestData.AddItem(sold, categoryID, coolersID, "Cooler " + word, 10m, 3);
            int partID = TestData.AddItem(part, categoryID, partsID, "Compressor " + word);
            // The part becomes type 2 and is backdated 100 days, setting it apart for the type
            // filter and the purchase-age window.
            ProductServicesTests.Change(partID, i => { i.APMOBJECTTYPEID = 2; i.PurchaseDate = DateTime.Today.AddDays(-100); });
            WebCatManagement webCat = new WebCatManagement();
            Func<List<ItemDetails>, IEnumerable<string>> stock = items => items.Select(i => i.APMOBJECTID);

            // With only a category, all three items come back in the order they were added; adding
            // subcategory and stage 1 leaves one.
            Assert.Equal(new[] { active, sold, part }, stock(webCat.GetItemDetailsForCategorySearch(new WebCatCategorySearch { CategoryID = categoryID }, 1)));
            Assert.Equal(new[] { active }, stock(webCat.GetItemDetailsForCategorySearch(new WebCatCategorySearch { CategoryID = categoryID, SubCategoryID = coolersID, APMOBJSTAGE = 1 }, 1)));
            Assert.Equal(new[] { part }, stock(webCat.GetItemDetailsForCategorySearch(new WebCatCategorySearch { CategoryID = categoryID, APMOBJECTTYPEID = 2 }, 1)));
            // Searching by a stock number finds that item even at stage 3; searching by the shared
            // word with stage 1 finds the other two.
            Assert.Equal(new[] { sold }, stock(webCat.GetItemDetailsForKeyWordSearch(new WebCatKeywordSearch { StockOrKeyword = sold }, 1)));
            Assert.Equal(new[] { active, part }, stock(webCat.GetItemDetailsForKeyWordSearch(new WebCatKeywordSearch { StockOrKeyword = word, APMOBJSTAGE = 1 }, 1)));
            Assert.Equal(new[] { part }, stock(webCat.GetItemDetailsForKeyWordSearch(new WebCatKeywordSearch { StockOrKeyword = word, APMOBJECTTYPEID = 2 }, 1)));
            // An empty keyword returns nothing rather than every item.
            Assert.Empty(webCat.GetItemDetailsForKeyWordSearch(new WebCatKeywordSearch { StockOrKeyword = "" }, 1));
            Assert.Empty(webCat.GetItemDetailsForKeyWordSearch(new WebCatKeywordSearch { StockOrKeyword = Guid.NewGuid().ToString("N") }, 1));
            // PurchasedBefore 30 takes in the items bought today but not the part bought 100 days
            // ago; 101 brings it in.
            List<string> recent = stock(webCat.GetItemDetailsForRecentPurchaseSearch(new WebCatRecentPurchaseSearch { PurchasedBefore = 30 }, 1)).ToList();
            Assert.Contains(active, recent);
            Assert.Contains(sold, recent);
            Assert.DoesNotContain(part, recent);
            Assert.Contains(part, stock(webCat.GetItemDetailsForRecentPurchaseSearch(new WebCatRecentPurchaseSearch { APMOBJSTAGE = 1, PurchasedBefore = 101, APMOBJECTTYPEID = 2 }, 1)));
            // The stage 1 filter leaves out the stage 3 item even inside the 30-day window.
            Assert.DoesNotContain(sold, stock(webCat.GetItemDetailsForRecentPurchaseSearch(new WebCatRecentPurchaseSearch { APMOBJSTAGE = 1, PurchasedBefore = 30 }, 1)));

            // Entries are "order$id": 1 for the part and 2 for the active item, so the part comes
            // first, and the stage 3 item is not in the result.
            new ProductManagement().SortItemsOrder(new[] { "1$" + partID, "2$" + activeID });
            Assert.Equal(new[] { part, active }, stock(webCat.GetAllActiveItemsForSorting(categoryID, 0, 1, 1)));
        }
    }
}
