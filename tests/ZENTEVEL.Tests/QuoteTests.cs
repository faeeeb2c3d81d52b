/*
 * Drives QuoteBLL against the database. Quotes are created either through SaveQuote with a view
 * model or through the AddQuote helper, then read back through the list, detail, status,
 * assignment and cart calls. Tests that touch SessionValues run their body through
 * TestHost.RunInSite. In the save test this supplies the logged-in user recorded as the creator,
 * and in the cart test it holds the session carts that are checked afterwards. Because lists span
 * the whole database, results are narrowed to the test's own quotation IDs or to a unique company
 * before they are compared. AddQuote sets the estimated price to 1000 times the interest ID, and
 * the price sorts rely on this.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZENTEVEL.BE;
using ZENTEVEL.BE.Models;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.BLL;
using ZENTEVEL.Utilities;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Quotes: saving, lists, status, assignment, lookups and the quote carts
    /// </summary>
    public class QuoteTests
    {
        /// <summary>
        /// A quote stored as RequestForm stores one; returns its QuotationID
        /// </summary>
        private static int AddQuote(int contactID, Guid? createdBy, int interestID = 1, int quoteFrom = 1, bool isEbayLead = false)
        {
            // The fixed follow-up date lets the list test check that status changes leave it
            // untouched.
            Quote quote = new Quote
            {
                ContactID = contactID, CreatedBy = createdBy, InterestID = interestID, QuoteFrom = quoteFrom, IsEbayLead = isEbayLead,
                QuoteID = QuoteBLL.GenerateQuoteID(), EstimateCloseDate = DateTime.Today.AddMonths(1), EstimateSalePrice = 1000m * interestID,
                CRMStatusID = (int)CRMStatus.Saved, LanguageID = 1, WebsiteID = 1, FollowUpDate = new DateTime(2031, 3, 10, 14, 0, 0)
            };
            // Inserting fills QuotationID on the same object, and the helper returns it.
            QuoteBLL.InsertUpdateQuote(quote, null);
            return quote.QuotationID;
        }

        private static string QuoteID(int quotationID)
        {
            // Reads the generated quote number back, since AddQuote returns only the numeric ID.
            return QuoteBLL.GetQuotationDetails(quotationID, 1).QuoteID;
        }

        [Fact]
        public void QuoteIsSavedWithItemsAndUpdated()
        {
            // The added user becomes SessionValues.LoggedInUserID inside the site, which is why
            // the stored CreatedBy is expected to equal it.
            TestHost.RunInSite(QuoteIsSavedWithItemsAndUpdatedInSite, TestData.AddUser("quo" + Guid.NewGuid().ToString("N")));
        }

        private static void QuoteIsSavedWithItemsAndUpdatedInSite()
        {
            int contactID = SalesData.AddContact("Quinn");
            QuoteViewModel model = new QuoteViewModel { ContactDetails = QuoteBLL.GetCotactDetails(contactID) };
            // Neither EstimateSalePrice nor QuoteID is set, and the first save is expected to fill
            // both.
            model.Quote = new Quote
            {
                ContactID = contactID, InterestID = 2, EstimateCloseDate = new DateTime(2030, 1, 31), CustomerComments = "Needed soon",
                CRMStatusID = 1, OpportunityFunnelStageID = 2, FollowUpDate = new DateTime(2030, 1, 15, 12, 30, 0)
            };
            model.QuoteItems.Add(new QuoteItem { ItemID = "A1", QuotePrice = 1200m, ItemDesc = "Gas oven", ItemNote = "As is" });
            model.QuoteItems.Add(new QuoteItem { ItemID = "B2", QuotePrice = 800m, ItemDesc = "Mixer" });

            // The first save inserts the quote and fills QuotationID and QuoteID on model.Quote,
            // which the later lookups use.
            bool saved = QuoteBLL.SaveQuote(model);
            int quotationID = model.Quote.QuotationID;
            string quoteID = model.Quote.QuoteID;
            Quote stored = QuoteBLL.GetQuotationDetails(quotationID, 1);
            List<QuoteItem> items = QuoteBLL.GetQuoteItems(quotationID);
            // The item list is replaced and the same model is saved again, which updates the
            // existing quotation instead of adding one.
            model.QuoteItems = new List<QuoteItem> { new QuoteItem { ItemID = "C3", QuotePrice = 500m, ItemDesc = "Slicer" } };
            model.Quote.EstimateSalePrice = 450m;
            model.Quote.CustomerComments = "Only the slicer";
            model.Quote.FollowUpDate = new DateTime(2031, 3, 12);
            bool updated = QuoteBLL.SaveQuote(model);
            Quote after = QuoteBLL.GetQuotationDetailsBasedOnQuoteID(quoteID, 1);

            Assert.True(saved);
            // The generated number is ZT followed by exactly six digits.
            Assert.Matches(@"^ZT\d{6}$", quoteID);
            Assert.Equal(1, QuoteBLL.CheckIsQuoteIDAlreadyExists(quoteID));
            // A quote number that cannot exist reports 0.
            Assert.Equal(0, QuoteBLL.CheckIsQuoteIDAlreadyExists("ZT" + quotationID + "x"));
            Assert.Equal(quoteID, stored.QuoteID);
            Assert.Equal(SessionValues.LoggedInUserID, stored.CreatedBy);
            Assert.Equal(1, stored.QuoteFrom);
            Assert.Equal(1, stored.WebsiteID);
            Assert.Equal(2, stored.OpportunityFunnelStageID);
            // The customer link is built from the site host, the contact's email and the quote
            // number, and the update is expected to keep it unchanged.
            Assert.Equal("http://localhost/quote-lookup/" + model.ContactDetails.Email + "/" + quoteID, stored.CustomerLink);
            // No price was set, so it is the sum of the items: 1200 + 800 = 2000.
            Assert.Equal(2000m, stored.EstimateSalePrice);
            Assert.Equal(new DateTime(2030, 1, 15, 12, 30, 0), stored.FollowUpDate);
            // Prices come back with two decimals, so 1200m reads as 1200.00, and a missing note
            // comes back as empty text.
            Assert.Equal(new[] { "A1|1200.00|Gas oven|As is", "B2|800.00|Mixer|" }, items.Select(i => i.ItemID + "|" + i.QuotePrice + "|" + i.ItemDesc + "|" + i.ItemNote));
            Assert.True(updated);
            Assert.Equal(quotationID, after.QuotationID);
            Assert.Equal(stored.CustomerLink, after.CustomerLink);
            Assert.Equal("Only the slicer", after.CustomerComments);
            // Set explicitly, 450 is kept even though the remaining item is 500, so the sum is
            // used only when no price is given.
            Assert.Equal(450m, after.EstimateSalePrice);
            Assert.Equal(new DateTime(2031, 3, 12), after.FollowUpDate);
            // Only the new item remains, so saving replaces the items rather than appending to
            // them.
            Assert.Equal(new[] { "C3" }, QuoteBLL.GetQuoteItems(quotationID).Select(i => i.ItemID));
            // Each of the two saves adds a ContactSource row for the contact.
            Assert.Equal(2, SalesData.Count("SELECT COUNT(*) FROM ContactSource WHERE ContactID = " + contactID));
        }

        [Fact]
        public void QuoteListsFilterBySalesmanStatusViewAndSource()
        {
            Guid salesmanID = TestData.AddUser("lst" + Guid.NewGuid().ToString("N"));
            int contactID = SalesData.AddContact("Lisa");
            // The sent quote is Hot (interest 1). The second quote is Warm (interest 2), comes
            // from source 5 and is an eBay lead. The third belongs to another salesman.
            int sent = AddQuote(contactID, salesmanID, 1);
            int pizza = AddQuote(contactID, salesmanID, 2, 5, true);
            int others = AddQuote(contactID, TestData.AddUser("oth" + Guid.NewGuid().ToString("N")));

            // Each status call reports one changed row or success.
            int sentCount = QuoteBLL.UpdateQuoteStatusOnSend(sent);
            bool noQuote = QuoteBLL.UpdateQuoteStatusOnNoQuote(pizza);
            int lookedUp = QuoteBLL.UpdateQuoteLookUpFlag(sent);
            // Keeps only this test's three quotes and preserves their order, so rows from other
            // tests do not affect the arrays.
            Func<List<Quote>, int[]> ids = quotes => quotes.Select(q => q.QuotationID).Where(id => id == sent || id == pizza || id == others).ToArray();

            Assert.Equal(1, sentCount);
            Assert.True(noQuote);
            Assert.Equal(1, lookedUp);
            // The contact's list holds all three quotes, in reverse of creation order.
            Assert.Equal(new[] { others, pizza, sent }, ids(QuoteBLL.GetQuotationsListForContact(1, contactID)));
            // With no filters the salesman's view holds only his own two quotes.
            Assert.Equal(new[] { pizza, sent }, ids(QuoteBLL.GetQuotationsListForView(salesmanID, 1, 0, 0, false, 0, 0)));
            // A 2 in the third argument keeps only the sent quote. The fourth argument selects by
            // interest: 1 gives the Hot quote and 2 the Warm one.
            Assert.Equal(new[] { sent }, ids(QuoteBLL.GetQuotationsListForView(salesmanID, 1, 2, 0, false, 0, 0)));
            Assert.Equal(new[] { sent }, ids(QuoteBLL.GetQuotationsListForView(salesmanID, 1, 0, 1, false, 0, 0)));
            Assert.Equal(new[] { pizza }, ids(QuoteBLL.GetQuotationsListForView(salesmanID, 1, 0, 2, false, 0, 0)));
            // A true fifth argument keeps only the eBay lead, and a 5 in the sixth argument keeps
            // only the quote from source 5.
            Assert.Equal(new[] { pizza }, ids(QuoteBLL.GetQuotationsListForView(salesmanID, 1, 0, 0, true, 0, 0)));
            Assert.Equal(new[] { pizza }, ids(QuoteBLL.GetQuotationsListForView(salesmanID, 1, 0, 0, false, 5, 0)));
            // The admin view spans all salesmen, and a 1 in the second argument leaves only the
            // other salesman's quote.
            Assert.Equal(new[] { others, pizza, sent }, ids(QuoteBLL.GetQuotationsListForAdminForView(1, 0, 0, false, 0)));
            Assert.Equal(new[] { others }, ids(QuoteBLL.GetQuotationsListForAdminForView(1, 1, 0, false, 0)));
            // The pizza list holds the source-5 eBay quote by default and with IsEbayLead set, and
            // nothing when QuoteFrom is 1.
            Assert.Equal(new[] { pizza }, ids(QuoteBLL.GetPizzaQuotationsList(1, new QuoteListViewModel())));
            Assert.Equal(new[] { pizza }, ids(QuoteBLL.GetPizzaQuotationsList(1, new QuoteListViewModel { IsEbayLead = true })));
            Assert.Empty(ids(QuoteBLL.GetPizzaQuotationsList(1, new QuoteListViewModel { QuoteFrom = 1 })));
            Assert.Equal(new DateTime(2031, 3, 10, 14, 0, 0), QuoteBLL.GetQuotationDetails(sent, 1).FollowUpDate);
            // The sent quote counts as Hot and the other as Warm. Cold stays at 0 and is still
            // listed.
            Assert.Equal(new[] { "Hot:1", "Warm:1", "Cold:0" }, QuoteBLL.GetInterestStageCountsForSalesman(salesmanID).Select(i => i.InterestName + ":" + i.QuoteCount));
            // With true only the Warm eBay quote is counted.
            Assert.Equal(new[] { 0, 1, 0 }, QuoteBLL.GetInterestStageCountsForSalesman(salesmanID, true).Select(i => i.QuoteCount));
            // The salesman has two quotes, and with true only the eBay one is counted.
            Assert.Equal(2, QuoteBLL.GetSalesUsersAssignments().Single(s => s.UserID == salesmanID).QuoteCount);
            Assert.Equal(1, QuoteBLL.GetSalesUsersAssignments(true).Single(s => s.UserID == salesmanID).QuoteCount);
        }

        [Fact]
        public void ProcessedQuotesAreSearchedSortedAndPaged()
        {
            Guid salesmanID = TestData.AddUser("prc" + Guid.NewGuid().ToString("N"));
            string company = TestData.Unique("Bakery");
            // Hot is priced 1000 and Warm 2000, from source 5. The third quote is never sent or
            // closed.
            int hot = AddQuote(SalesData.AddContact("Hal", company), salesmanID, 1);
            int warm = AddQuote(SalesData.AddContact("Wes", company), salesmanID, 2, 5);
            int open = AddQuote(SalesData.AddContact("Ora", company), salesmanID, 1);
            QuoteBLL.UpdateQuoteStatusOnSend(hot);
            QuoteBLL.UpdateQuoteStatusOnNoQuote(warm);
            // Fixes the salesman, the company search text and today's date, so each assertion
            // varies only sort, direction, interest, page, source and the pizza flag.
            Func<string, string, int, int, int, bool, int[]> list = (sort, direction, interest, page, quoteFrom, pizza) =>
                QuoteBLL.GetProcessedQuotationsList(1, salesmanID, company, DateTime.Today.ToString("MM/dd/yyyy"), sort, direction, 0, false,
                    interest, 0, page, quoteFrom, null, pizza).Select(q => q.QuotationID).ToArray();

            // An empty sort field with DESC puts the later-created Warm quote first.
            Assert.Equal(new[] { warm, hot }, list("", "DESC", 0, 1, 0, false));
            // Sorting by price ascending gives 1000 before 2000.
            Assert.Equal(new[] { hot, warm }, list("EstimateSalePrice", "ASC", 0, 1, 0, false));
            Assert.Equal(new[] { warm, hot }, list("EstimateSalePrice", "DESC", 0, 1, 0, false));
            Assert.Equal(new[] { hot }, list("", "DESC", 1, 1, 0, false));
            Assert.Equal(new[] { warm }, list("", "DESC", 0, 1, 5, false));
            Assert.Equal(new[] { warm }, list("", "DESC", 0, 1, 0, true));
            // Both rows fit on page 1, so page 2 is empty.
            Assert.Empty(list("", "DESC", 0, 2, 0, false));
            // A date long before creation excludes both quotes.
            Assert.Empty(QuoteBLL.GetProcessedQuotationsList(1, salesmanID, company, "01/01/2001", "", "", 0, false, 0, 0, 1, 0, null, false));
            // With an empty salesman Guid, the quote number as search text finds that one quote.
            Assert.Equal(new[] { hot }, QuoteBLL.GetProcessedQuotationsList(1, Guid.Empty, QuoteID(hot), "", "", "", 0, false, 0, 0, 1, 0, null, false).Select(q => q.QuotationID));
            // The quote that was neither sent nor marked no-quote is not in the processed list.
            Assert.DoesNotContain(open, list("", "DESC", 0, 1, 0, false));
        }

        [Fact]
        public void QuoteHousekeepingNotesAndDeletion()
        {
            Guid userID = TestData.AddUser("hk" + Guid.NewGuid().ToString("N"));
            int contactID = SalesData.AddContact("Hank");
            int quotationID = AddQuote(contactID, userID);
            string quoteID = QuoteID(quotationID);
            // Two items priced 10 and 20, used below for the estimate and the item deletion.
            QuoteBLL.InsertQuoteItems(new List<QuoteItem> { new QuoteItem { ItemID = "H1", QuotePrice = 10m }, new QuoteItem { ItemID = "H2", QuotePrice = 20m } }, 1, quotationID);
            int categoryID = TestData.AddCategory(TestData.Unique("Sinks"));
            string stockNumber = new Random().Next(100000000, 999999999).ToString();
            TestData.AddItem(stockNumber, categoryID, TestData.AddSubCategory(categoryID, TestData.Unique("Hand sinks")), "Hand sink");

            // The estimate becomes the item total: 10 + 20 = 30.
            int estimated = QuoteBLL.UpdateEstSalesForQuote(quotationID);
            decimal? estimate = QuoteBLL.GetQuotationDetails(quotationID, 1).EstimateSalePrice;
            // A note without a quotation ID is refused.
            bool noteWithoutQuote = QuoteBLL.AddQuotationNote(new QuoteNote { QuotationID = 0, Notes = "Lost", CreatedBy = userID.ToString() });
            bool noted = QuoteBLL.AddQuotationNote(new QuoteNote { QuotationID = quotationID, Notes = "Called back", CreatedBy = userID.ToString() });
            List<QuoteNote> notes = QuoteBLL.GetNoteList(quotationID);

            Assert.Equal(1, estimated);
            Assert.Equal(30m, estimate);
            Assert.False(noteWithoutQuote);
            Assert.True(noted);
            Assert.Equal(new[] { "Called back|" + userID }, notes.Select(n => n.Notes + "|" + n.CreatedBy));
            // An existing quote number updates one row, while an unknown one updates none.
            Assert.Equal(1, QuoteBLL.SaveDealerInformation(7, quoteID));
            Assert.True(QuoteBLL.SaveDealerInformation(7, quoteID + "x") < 1);
            // The first call links the stock item's category to the contact, and repeating it adds
            // nothing.
            Assert.Equal(1, QuoteBLL.AddCatSubcatFromQuote(contactID, stockNumber));
            Assert.True(QuoteBLL.AddCatSubcatFromQuote(contactID, stockNumber) < 1);
            // Deleting removes the two items, and a second call finds none.
            Assert.Equal(2, QuoteBLL.DeleteAllItemsOfQuotation(quotationID));
            Assert.True(QuoteBLL.DeleteAllItemsOfQuotation(quotationID) < 1);
            // A quote can be deleted only once. Afterwards its details are null, its notes are
            // gone and new notes are refused.
            Assert.True(QuoteBLL.DeleteQuote(quotationID));
            Assert.False(QuoteBLL.DeleteQuote(quotationID));
            Assert.Null(QuoteBLL.GetQuotationDetails(quotationID, 1));
            Assert.Empty(QuoteBLL.GetNoteList(quotationID));
            Assert.False(QuoteBLL.AddQuotationNote(new QuoteNote { QuotationID = quotationID, Notes = "Too late", CreatedBy = userID.ToString() }));
        }

        [Fact]
        public void QuoteIsAssignedAndItsPeopleFound()
        {
            Guid first = TestData.AddUser("as1" + Guid.NewGuid().ToString("N"), "Abe");
            Guid second = TestData.AddUser("as2" + Guid.NewGuid().ToString("N"), "Bea");
            int contactID = SalesData.AddContact("Carl", TestData.Unique("Cafe"));
            int quotationID = AddQuote(contactID, null);
            string quoteID = QuoteID(quotationID);
            // Sets an image only for the second user, so the later lookup can show it came from
            // the reassigned salesman.
            TestHost.ExecuteSql("UPDATE Users SET Image = 'bea.jpg' WHERE UserId = '" + second + "'");

            // An empty salesman ID leaves the quote unassigned, so the details lookup returns
            // null.
            QuoteBLL.AssignSalesmanForQuote(contactID, quotationID, string.Empty, 1, null);
            Salesman unassigned = QuoteBLL.GetSalesManDetails(quoteID);
            QuoteBLL.AssignSalesmanForQuote(contactID, quotationID, first.ToString(), 1, null);
            Salesman assigned = QuoteBLL.GetSalesManDetails(quoteID);
            bool reassigned = QuoteBLL.ReassignQuote(quoteID, second);
            ContactViewModel contact = QuoteBLL.GetCotactDetails(contactID);
            ZENTEVEL.BE.Models.Contact byQuote = QuoteBLL.GetContactDetails(quoteID);
            ZENTEVEL.BE.Models.Contact information = QuoteBLL.GetContactInformation(contactID);

            Assert.Null(unassigned);
            Assert.Equal(first, assigned.UserID);
            Assert.Equal("Abe Seller", assigned.SalesmanName);
            Assert.True(reassigned);
            Assert.Equal(second, QuoteBLL.GetSalesManDetails(quoteID).UserID);
            // After reassignment the contact's salesman is the second user, along with the image
            // set above.
            Assert.Equal("Bea Seller|bea.jpg", QuoteBLL.GetSalesManDetailsForContact(contactID).SalesmanName + "|" + QuoteBLL.GetSalesManDetailsForContact(contactID).Image);
            // A contact with no quotes gives a Salesman object whose name is null, not a null
            // object.
            Assert.Null(QuoteBLL.GetSalesManDetailsForContact(SalesData.AddContact("Nobody")).SalesmanName);
            Assert.Contains(QuoteBLL.GetSalesmanList(), s => s.UserID == first && s.Email.StartsWith("as1"));
            Assert.StartsWith("Carl", contact.FirstName);
            Assert.Equal("Austin", contact.City);
            Assert.Equal(contact.Email, byQuote.Email);
            Assert.Equal(contactID, byQuote.ContactID);
            Assert.Equal(contact.Company, information.Company);
            Assert.Equal(contact.LastName, information.LastName);
            // Contact ID 0 gives an empty view model rather than null.
            Assert.Equal(0, QuoteBLL.GetCotactDetails(0).ContactID);
        }

        [Fact]
        public void LookupsAreShipped()
        {
            Assert.Equal("Saved", QuoteBLL.GetCRMStatusList().Single(s => s.CRMStatusID == (int)CRMStatus.Saved).CRMStatusName);
            // Five funnel stages, and the interest types in the order Hot, Warm, Cold.
            Assert.Equal(5, QuoteBLL.GetOpportunityFunnelStageList().Count);
            Assert.Equal(new[] { "Hot", "Warm", "Cold" }, QuoteBLL.GetInterestTypeList().Select(i => i.InterestName));
            Assert.Equal("Website", QuoteBLL.GetQuoteFrom().Single(q => q.QuoteFromID == 1).Name);
        }

        [Fact]
        public void QuoteCartsTakeAvailableItemsOnce()
        {
            TestHost.RunInSite(QuoteCartsTakeAvailableItemsOnceInSite);
        }

        private static void QuoteCartsTakeAvailableItemsOnceInSite()
        {
            int categoryID = TestData.AddCategory(TestData.Unique("Fryers"));
            int subCategoryID = TestData.AddSubCategory(categoryID, TestData.Unique("Gas fryers"));
            string prefix = "Q" + Guid.NewGuid().ToString("N").Substring(0, 6);
            TestData.AddItem(prefix + "A", categoryID, subCategoryID, "Fryer A", 900m);
            TestData.AddItem(prefix + "B", categoryID, subCategoryID, "Fryer B", 700m);
            TestData.AddItem(prefix + "S", categoryID, subCategoryID, "Sold fryer", 500m, 3);
            string notAvailable = null, already = null, webNotAvailable = null, webAlready = null, siteNotAvailable = null, siteAlready = null;
            // The list mixes a space after a comma, a sold item and an unknown stock number.
            string list = prefix + "A, " + prefix + "B," + prefix + "S,UNKNOWN";

            bool added = QuoteBLL.AddSelectedItems(list, ref notAvailable, ref already);
            string firstNotAvailable = notAvailable;
            bool addedAgain = QuoteBLL.AddSelectedItems(prefix + "A", ref notAvailable, ref already);
            // The web cart is separate from the admin cart, so the second item is added here
            // again.
            bool webAdded = QuoteBLL.AddSelectedItemsToWebCat(prefix + "B," + prefix + "S", ref webNotAvailable, ref webAlready);
            string webFirstNotAvailable = webNotAvailable;
            bool webAddedAgain = QuoteBLL.AddSelectedItemsToWebCat(prefix + "B", ref webNotAvailable, ref webAlready);
            // Category and subcategory are passed in swapped order between the two calls. The
            // second call fails because the item is already in the website cart.
            bool siteAdded = QuoteBLL.AddSelectedWebsiteItems(prefix + "A", subCategoryID, categoryID, ref siteNotAvailable, ref siteAlready);
            bool siteAddedAgain = QuoteBLL.AddSelectedWebsiteItems(prefix + "A", categoryID, subCategoryID, ref siteNotAvailable, ref siteAlready);
            // Takes a comma list of quoted stock numbers and returns the items A before B, even
            // though B is listed first.
            List<QuoteItem> details = QuoteBLL.GetStockItemDetailsForQuotations("'" + prefix + "B','" + prefix + "A'");

            Assert.True(added);
            // Unavailable entries are joined by commas, and the space before the first item does
            // not stop it being found.
            Assert.Equal(prefix + "S,UNKNOWN", firstNotAvailable);
            Assert.True(SessionValues.IsItemExistsInAdminQuote(prefix + "A"));
            Assert.True(SessionValues.IsItemExistsInAdminQuote(prefix + "B"));
            // Adding an item already in the admin cart fails, names it in already and resets
            // notAvailable to empty text.
            Assert.False(addedAgain);
            Assert.Equal(prefix + "A", already);
            Assert.Equal("", notAvailable);
            Assert.True(webAdded);
            Assert.Equal(prefix + "S", webFirstNotAvailable);
            Assert.False(webAddedAgain);
            Assert.Equal(prefix + "B", webAlready);
            Assert.True(siteAdded);
            Assert.False(siteAddedAgain);
            Assert.True(SessionValues.IsItemExistsInWebsiteQuote(prefix + "A"));
            Assert.Equal(new[] { prefix + "A|900.00|Fryer A", prefix + "B|700.00|Fryer B" }, details.Select(i => i.ItemID + "|" + i.QuotePrice + "|" + i.ItemDesc));
        }
    }
}
