/*
 * Tests UserMenu. One test checks which parent and sub menus a user sees when only the user is
 * set, with IsAll and with IsAdminUserLoggedIn. Another checks that the admin and non-admin menu
 * counts move as new requests, leads and quotes are added, marked quoted or assigned. The count
 * test runs through TestHost.RunInSite, so its work happens in a request that has a session.
 */
using System;
using System.Linq;
using Xunit;
using ZENTEVEL.BLL;
using ZENTEVEL.Utilities;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// The admin menu: a user's menus and the counts of new work
    /// </summary>
    public class UserMenuTests
    {
        [Fact]
        public void MenusAreTheUsersOrAllForAnAdmin()
        {
            Guid userID = TestData.AddUser("mnu" + Guid.NewGuid().ToString("N"));
            new User().SaveMenuToUser(1, userID, true);
            new User().SaveMenuToUser(3, userID, true);
            UserMenu menu = new UserMenu();
            menu.UserMenuData.UserID = userID;

            // With only UserID set, the list holds just the two menus granted above, 1 and 3.
            menu.GetParentMenuList();
            string[] own = menu.UserMenuData.objParentMenuList.Select(m => m.MenuName).ToArray();
            // IsAll lists all four parent menus; the test marks the user's granted ones with "*".
            menu.UserMenuData.IsAll = true;
            menu.GetParentMenuList();
            string[] all = menu.UserMenuData.objParentMenuList.Select(m => m.MenuName + (m.IsSelected ? "*" : "")).ToArray();
            // Still non-admin, so only sub menus under the granted parents come back: 11 to 14 and
            // 31 to 33.
            menu.GetSubMenuList();
            int[] ownSub = menu.UserMenuData.objSubtMenuList.Select(m => m.MenuID).ToArray();
            menu.UserMenuData.IsAdminUserLoggedIn = true;
            // With the admin flag on, all 12 sub menus are returned.
            menu.GetSubMenuList();

            Assert.Equal(new[] { "Catalogue", "Sales" }, own);
            Assert.Equal(new[] { "Catalogue*", "Content", "Sales*", "Users" }, all);
            Assert.Equal(new[] { 11, 12, 13, 14, 31, 32, 33 }, ownSub);
            Assert.Equal(12, menu.UserMenuData.objSubtMenuList.Count);
            Assert.Equal("/Admin/Quote", menu.UserMenuData.objSubtMenuList.Single(m => m.MenuID == 33).MenuURL);
        }

        [Fact]
        public void MenuCountsFollowNewRequestsLeadsAndQuotes()
        {
            TestHost.RunInSite(MenuCountsFollowNewRequestsLeadsAndQuotesInSite);
        }

        /// <summary>
        /// Reads the three counts in a fixed order; Single throws if a menu name is missing or
        /// appears twice.
        /// </summary>
        private static int[] Counts(bool isAdmin)
        {
            UserMenu menu = new UserMenu();
            menu.UserMenuData.IsAdminUserLoggedIn = isAdmin;
            menu.GetMenuCount();
            return new[] { "Email Us Requests", "Sell Your Equipment", "Quotes" }.Select(n => menu.UserMenuData.objMenuCount.Single(c => c.MenuName == n).Count).ToArray();
        }

        private static void MenuCountsFollowNewRequestsLeadsAndQuotesInSite()
        {
            // Counts are taken first because rows from other tests stay in the database, so every
            // assertion compares against these baselines.
            int[] before = Counts(true), salesmanBefore = Counts(false);
            int contactID = SalesData.AddContact("Mia");
            int quotedID = RequestFormTests.AddEmailUsRequest(contactID, "Quote me a range");
            int assignedID = RequestFormTests.AddEmailUsRequest(contactID, "Any griddles?");
            SalesData.AddLead("Max");
            RequestForm form = new RequestForm();
            form.AddQuoteDetails(contactID, "mia@customer.test", string.Empty);
            // Two quotes are added: one with no salesman and one assigned to a fresh user.
            form.AddQuoteDetails(contactID, "mia@customer.test", TestData.AddUser("mc" + Guid.NewGuid().ToString("N")).ToString());
            int[] added = Counts(true);

            form.UpdateIsQuotedForEmailBelvanor(quotedID);
            // ID 0 matches no request; the asserts expect only the quotedID call to lower the
            // count.
            form.UpdateIsQuotedForEmailBelvanor(0);
            form.UpdateSalesman(assignedID, TestData.AddUser("ma" + Guid.NewGuid().ToString("N")));

            // Adding gives email requests +2, leads +1 and quotes +2. Marking one request quoted
            // drops email requests to +1, while assigning a salesman leaves it there. The
            // non-admin view sees neither request, but does see the lead and one of the two
            // quotes.
            Assert.Equal(new[] { before[0] + 2, before[1] + 1, before[2] + 2 }, added);
            Assert.Equal(new[] { before[0] + 1, before[1] + 1, before[2] + 2 }, Counts(true));
            Assert.Equal(new[] { salesmanBefore[0], salesmanBefore[1] + 1, salesmanBefore[2] + 1 }, Counts(false));
        }
    }
}
