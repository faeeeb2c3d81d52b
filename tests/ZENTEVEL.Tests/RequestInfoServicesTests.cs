/*
 * Checks the "request more info" path: adding an item to the website's selection succeeds once,
 * and each InsertRequestInfo call stores its own row. The item gets a fresh category and
 * subcategory so that earlier runs leave no trace. The selection is read back through
 * SessionValues, so the test runs under TestHost.RunInSite.
 */
using System;
using Xunit;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.BLL;
using ZENTEVEL.Utilities;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Requests for more information about items
    /// </summary>
    public class RequestInfoServicesTests
    {
        [Fact]
        public void ItemIsListedOnceAndTheRequestIsStored()
        {
            TestHost.RunInSite(ItemIsListedOnceAndTheRequestIsStoredInSite);
        }

        private static void ItemIsListedOnceAndTheRequestIsStoredInSite()
        {
            int categoryID = TestData.AddCategory(TestData.Unique("Mixers"));
            int subCategoryID = TestData.AddSubCategory(categoryID, TestData.Unique("Planetary mixers"));
            string stockNumber = "RI" + Guid.NewGuid().ToString("N").Substring(0, 8);
            TestData.AddItem(stockNumber, categoryID, subCategoryID, "Hobart 20 qt mixer");
            int contactID = SalesData.AddContact("Ria");
            string notAvailable = null, alreadyThere = null;

            // The first add returns true. The same stock number given a second time below returns
            // false, and the two ref strings are passed through both calls.
            bool added = RequestInfoServices.AddSelectedWebsiteItemsForInfo(stockNumber, subCategoryID, categoryID, ref notAvailable, ref alreadyThere, null);
            // The category and subcategory arguments are in the other order here than in the first
            // call.
            bool addedAgain = RequestInfoServices.AddSelectedWebsiteItemsForInfo(stockNumber, categoryID, subCategoryID, ref notAvailable, ref alreadyThere, null);
            // Disposing the services object when the block ends comes from the using statement.
            using (RequestInfoServices services = new RequestInfoServices())
            {
                services.InsertRequestInfo(new ContactViewModel { ContactID = contactID, Comments = "Is the bowl included?" }, stockNumber);
                services.InsertRequestInfo(new ContactViewModel { ContactID = contactID, Comments = "And the guard?" }, stockNumber);
            }

            Assert.True(added);
            Assert.False(addedAgain);
            Assert.True(SessionValues.IsItemExistsInWebsiteRequestInfo(stockNumber));
            // Rows are counted with direct SQL; two calls with different comments must give two
            // separate rows.
            Assert.Equal(1, SalesData.Count("SELECT COUNT(*) FROM RequestInfo WHERE ContactID = " + contactID + " AND APMOBJECTID = '" + stockNumber + "' AND Comments = 'Is the bowl included?'"));
            Assert.Equal(1, SalesData.Count("SELECT COUNT(*) FROM RequestInfo WHERE ContactID = " + contactID + " AND Comments = 'And the guard?'"));
        }
    }
}
