/*
 * Tests User against the database: adding a user and reading it back, granting and revoking a
 * menu, updating with login and logout stamps, listing and deleting. It also covers the
 * forgotten-password mail and the salesman text, signature and salesmen list. Those last two tests
 * run through TestHost.RunInSite, because they use the mail pickup folder and session values.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using ZENTEVEL.BE;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.BLL;
using ZENTEVEL.Utilities;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Users and their menus
    /// </summary>
    public class UserTests
    {
        [Fact]
        public void AddedUserIsReturnedWithItsDetails()
        {
            string userName = "sam" + Guid.NewGuid().ToString("N");
            Guid userID = TestData.AddUser(userName);
            User user = new User();

            // The details arrive in UpdateUserDetails.objUserDetails; the PhoneNo saved by AddUser
            // comes back as Phone.
            user.GetUserDetails(userID);

            GetUserDetails details = user.UpdateUserDetails.objUserDetails;
            Assert.Equal(userID, details.UserId);
            Assert.Equal(userName, details.UserName);
            Assert.Equal("Sam", details.FirstName);
            Assert.Equal(userName + "@zentevel.test", details.Email);
            Assert.Equal("555-0100", details.Phone);
            Assert.True(details.IsActiveSalesman);
        }

        [Fact]
        public void MenuIsAddedToAndRemovedFromAUser()
        {
            Guid userID = TestData.AddUser("menu" + Guid.NewGuid().ToString("N"));
            User user = new User();

            // The same User object is reused, and each GetUserDetails call refills AllMenuList.
            // That list holds all four menus, with IsSelected marking the granted ones.
            user.SaveMenuToUser(3, userID, true);
            user.GetUserDetails(userID);
            bool selectedAfterAdd = user.UpdateUserDetails.AllMenuList.Single(m => m.MenuID == 3).IsSelected;
            user.SaveMenuToUser(3, userID, false);
            user.GetUserDetails(userID);
            bool selectedAfterRemove = user.UpdateUserDetails.AllMenuList.Single(m => m.MenuID == 3).IsSelected;

            Assert.True(selectedAfterAdd);
            Assert.False(selectedAfterRemove);
            Assert.Equal(4, user.UpdateUserDetails.AllMenuList.Count);
        }

        [Fact]
        public void UserIsUpdatedStampedListedAndDeleted()
        {
            string userName = "upd" + Guid.NewGuid().ToString("N");
            Guid userID = TestData.AddUser(userName);
            User user = new User();

            // Given a UserID, AddUpdateUser updates that user in place.
            user.AddUpdateUser(new UserBE { UserID = userID, UserName = userName, FirstName = "Pat", LastName = "Buyer",
                Email = "pat@zentevel.test", IsActiveSalesman = false, DisableUser = true });
            user.SetLoginDetails(userID);
            user.SetLogoutDetails(userID);
            user.GetUserDetails(userID);
            GetUserDetails details = user.UpdateUserDetails.objUserDetails;
            user.GetUsers();
            bool listed = user.UserList.Any(u => u.UserId == userID && u.FirstName == "Pat");
            // Adding a second user with no UserID under a name already taken must throw;
            // Record.Exception captures it so the later steps still run.
            Exception taken = Record.Exception(() => user.AddUpdateUser(new UserBE { UserName = userName, FirstName = "Other" }));
            user.DeleteUser(userID);
            user.GetUsers();

            Assert.Equal("Pat", details.FirstName);
            Assert.Equal("pat@zentevel.test", details.Email);
            Assert.False(details.IsActiveSalesman);
            Assert.True(details.DisableUser);
            Assert.NotNull(details.LastLoginDate);
            Assert.NotNull(details.LastLogoutDate);
            Assert.True(listed);
            Assert.NotNull(taken);
            Assert.DoesNotContain(user.UserList, u => u.UserId == userID);
            // Once the user is deleted, details come back null instead of throwing.
            user.GetUserDetails(userID);
            Assert.Null(user.UpdateUserDetails.objUserDetails);
        }

        [Fact]
        public void ForgottenPasswordIsReplacedAndMailedToAKnownUserOnly()
        {
            TestHost.RunInSite(ForgottenPasswordIsReplacedAndMailedToAKnownUserOnlyInSite);
        }

        private static void ForgottenPasswordIsReplacedAndMailedToAKnownUserOnlyInSite()
        {
            string userName = "pwd" + Guid.NewGuid().ToString("N");
            TestData.AddUser(userName);
            // Empties the pickup folder first, so the mails read below come from this test only.
            TestHost.TakeMails();

            bool sent = new User().SendForgotPasswordEmail(userName);
            // An unknown name returns false and sends nothing, which is why exactly one mail is
            // expected.
            bool sentToUnknown = new User().SendForgotPasswordEmail("nobody" + Guid.NewGuid().ToString("N"));
            string[] mails = TestHost.TakeMails();

            Assert.True(sent);
            Assert.False(sentToUnknown);
            Assert.Single(mails);
            Assert.Contains("To: " + userName + "@zentevel.test", mails[0]);
            // The new password is cut from the mail's HTML body, and HtmlDecode turns entities
            // such as &amp; back into characters.
            string mailed = WebUtility.HtmlDecode(Regex.Match(mails[0], "User name: " + userName + "<br />Password: (.+?)</p>").Groups[1].Value);
            Assert.NotEqual("secret", mailed);
            // The UPDATE touches one row only if the stored password equals the mailed one. Quotes
            // in the password are doubled so the SQL literal stays intact.
            Assert.Equal(1, TestHost.ExecuteSql("UPDATE Users SET Title = 'Reset' WHERE UserName = '" + userName
                + "' AND Password = '" + mailed.Replace("\\", "\\\\").Replace("'", "''") + "'"));
        }

        [Fact]
        public void SalesmanTextSignatureAndSalesmenList()
        {
            TestHost.RunInSite(SalesmanTextSignatureAndSalesmenListInSite);
        }

        private static void SalesmanTextSignatureAndSalesmenListInSite()
        {
            Guid salesmanID = TestData.AddUser("sal" + Guid.NewGuid().ToString("N"), "Sally");
            Guid inactiveID = TestData.AddUser("ina" + Guid.NewGuid().ToString("N"), "Ian", false);
            // The title is set with raw SQL because AddUser has no field for it.
            TestHost.ExecuteSql("UPDATE Users SET Title = 'Sales Manager' WHERE UserId = '" + salesmanID + "'");
            string email = null, signatureEmail = null, signedEmail = null;

            // The expected text below shows the layout: first name, two spaces, last name, then
            // title, a mailto link and phone, joined by <br>. This static call also sets
            // SessionValues.SalesPersonName__ and fills email through ref.
            string text = User.GetSalesProfUserDetailsText(salesmanID, ref email);
            string built = new User().GetSalesProfUserDetailsSignature(salesmanID, ref signatureEmail);
            // Once EmailSignature is set, the signature method returns it as stored instead of
            // building it.
            TestHost.ExecuteSql("UPDATE Users SET EmailSignature = 'Sally<br>ZENTEVEL sales' WHERE UserId = '" + salesmanID + "'");
            string signed = new User().GetSalesProfUserDetailsSignature(salesmanID, ref signedEmail);
            UtilityBLL utility = new UtilityBLL();
            // Fills _users, which must hold the active salesman and leave out the user added with
            // isActiveSalesman false.
            utility.GetListOfSalesPersonForRequestForm();

            string expected = "Sally  Seller<br>Sales Manager<br> <a href=\"mailto:" + email + "\" >" + email + "</a><br>Phone: 555-0100";
            Assert.EndsWith("@zentevel.test", email);
            Assert.Equal(expected, text);
            Assert.Equal("Sally  Seller", SessionValues.SalesPersonName__);
            Assert.Equal(expected, built);
            Assert.Equal(email, signatureEmail);
            Assert.Equal("Sally<br>ZENTEVEL sales", signed);
            Assert.Equal(email, signedEmail);
            Assert.Contains(utility._users, u => u.UserID == salesmanID && u.FirstName == "Sally" && u.Email == email);
            Assert.DoesNotContain(utility._users, u => u.UserID == inactiveID);
        }
    }
}
