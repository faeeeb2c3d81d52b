/*
 * Tests the contact-form request flow and the quote emails against the database, inside
 * TestHost.RunInSite, with a new user signed in as salesman. AddEmailUsRequest inserts request
 * rows with plain SQL and then finds their IDs through RequestForm's own list. The first scenario
 * assigns a request, changes its status, loads its details, attachments and reply letter, and
 * turns it into a quote. The second saves a quote, renders its emails and sends one, and reads
 * outgoing mail through TestHost.TakeMails. Results depend on SessionValues (role, user ID,
 * e-mail), so where each scenario sets them matters.
 */
using System;
using System.Linq;
using Xunit;
using ZENTEVEL.BE;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.BLL;
using ZENTEVEL.Utilities;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Email-us requests (stored by the website's contact form) and the quote emails
    /// </summary>
    public class RequestFormTests
    {
        /// <summary>
        /// An email-us request as the website's contact form stores it; returns its ID
        /// </summary>
        internal static int AddEmailUsRequest(int contactID, string comments)
        {
            // The row goes in without the library, so its ID is unknown until it is read back;
            // language 1 matches the language that GetEmailUsList is given below.
            TestHost.ExecuteSql("INSERT INTO EmailBelvanor (ContactID, Comments, LanguageID) VALUES (" + contactID + ", '" + comments + "', 1)");
            RequestForm form = new RequestForm();
            // Under the salesman role the list holds only requests assigned to the caller, as the
            // scenario's salesman lists show, so a fresh row could not be found. The role stays
            // superadmin after this helper returns.
            SessionValues.LoggedInUserRole = "superadmin";
            // Status 0 lists requests of every status; the salesman's status-0 list below still
            // holds a request that has moved to status 2.
            form.GetEmailUsList(1, 0);
            // The row is matched on contact and comment text because its ID is unknown; First
            // throws if no listed row matches.
            return form.lstEmailUsBE.First(e => e.ContactID == contactID && e.Comments == comments).EmailUsID;
        }

        /// <summary>
        /// Filters by whatever role SessionValues holds when it is called, so the same status can
        /// give different IDs before and after a role change.
        /// </summary>
        private static int[] EmailUsList(int status)
        {
            RequestForm form = new RequestForm();
            form.GetEmailUsList(1, status);
            return form.lstEmailUsBE.Select(e => e.EmailUsID).ToArray();
        }

        [Fact]
        public void EmailUsRequestIsListedAssignedAnsweredAndQuoted()
        {
            // The GUID keeps the user name unique on every run; RunInSite signs this new user in
            // with the salesman role.
            TestHost.RunInSite(EmailUsRequestIsListedAssignedAnsweredAndQuotedInSite, TestData.AddUser("eu" + Guid.NewGuid().ToString("N"), "Ed"), "salesman");
        }

        private static void EmailUsRequestIsListedAssignedAnsweredAndQuotedInSite()
        {
            // RunInSite has signed in the new user, so this ID is the salesman the request gets
            // assigned to.
            Guid salesmanID = SessionValues.LoggedInUserID;
            int contactID = SalesData.AddContact("Eve");
            int requestID = AddEmailUsRequest(contactID, "Do you have a 3-door cooler?");
            int otherID = AddEmailUsRequest(contactID, "And a freezer?");
            // Only the first request gets an attachment, so its detail list must hold exactly this
            // one file.
            TestHost.ExecuteSql("INSERT INTO EmailBelvanorAttachment (EmailBelvanorID, FileName) VALUES (" + requestID + ", 'cooler.jpg')");
            RequestForm form = new RequestForm();
            // Still superadmin here, left by AddEmailUsRequest, and taken before any status
            // change, so both new requests are listed.
            int[] allNew = EmailUsList(1);

            form.UpdateSalesman(requestID, salesmanID);
            form.UpdateStatusForEmailUs(2, requestID);
            // No stored request has ID 0. The asserts still find requestID at status 2, so this
            // call must leave the real request alone.
            form.UpdateStatusForEmailUs(3, 0);
            SessionValues.LoggedInUserRole = "salesman";
            // The role is back to salesman, so only the assigned request shows: otherID is never
            // assigned, and the status-1 list is empty because the request moved to 2.
            int[] own = EmailUsList(0), ownNew = EmailUsList(1), ownResponded = EmailUsList(2);
            // Both detail and attachment loads key on this ID, so it must be set before either
            // call; attachments land in objEmailUsDetails.objEmailUsAttachmentList.
            form.objEmailUsDetails.EmailUsID = requestID;
            form.GetEmailUsDetails();
            form.GetEmailUsAttachment();
            string email = null;
            // The email argument comes back as the salesman's address. CRLF in the answer becomes
            // <br/> inside one paragraph, and the apostrophe in the company name is encoded as
            // &#39;.
            string reply = form.LoadEmailTemplateEmailUs(requestID, contactID, "We have one.\r\nCall us.", ref email);
            // Request ID 0 yields an empty letter, while email keeps the value from the call
            // before.
            string noReply = form.LoadEmailTemplateEmailUs(0, contactID, "Nothing", ref email);
            ContactViewModel contact = QuoteBLL.GetCotactDetails(contactID);
            // The salesman ID is passed as a string. The returned quotation ID is the key for
            // GetQuotationDetails, while quote.QuoteID is the separate number used in the customer
            // link.
            int quotationID = form.AddQuoteDetails(contactID, contact.Email, salesmanID.ToString());
            Quote quote = QuoteBLL.GetQuotationDetails(quotationID, 1);

            Assert.Contains(requestID, allNew);
            Assert.Contains(otherID, allNew);
            Assert.Equal(new[] { requestID }, own);
            Assert.Empty(ownNew);
            Assert.Equal(new[] { requestID }, ownResponded);
            Assert.Equal("Do you have a 3-door cooler?", form.objEmailUsDetails.EmailBelvanorComments);
            Assert.Equal(new[] { "cooler.jpg" }, form.objEmailUsDetails.objEmailUsAttachmentList.Select(a => a.FileName));
            Assert.Equal(User.GetUserDetailsObject(salesmanID).Email, email);
            Assert.Contains("<p>We have one.<br/>Call us.</p>", reply);
            Assert.Contains("Your message:<br />Do you have a 3-door cooler?", reply);
            Assert.Contains("Your details:<br />" + contact.FirstName + " Buyer<br>Joe&#39;s Diner<br>1 Main St<br>Austin, Texas - 78701", reply);
            Assert.Contains("Best regards,<br />Ed  Seller<br />Ed  Seller<br>", reply);
            Assert.Contains("<a href=\"mailto:" + email + "\"", reply);
            Assert.Equal(string.Empty, noReply);
            Assert.Equal(contactID, quote.ContactID);
            Assert.Equal("Do you have a 3-door cooler?", quote.CustomerComments);
            Assert.StartsWith("Thank you for your interest", quote.CoverLetter);
            Assert.Equal((int)CRMStatus.Saved, quote.CRMStatusID);
            Assert.Equal("http://localhost/quote-lookup/" + contact.Email + "/" + quote.QuoteID, quote.CustomerLink);
            Assert.Equal(salesmanID, QuoteBLL.GetSalesManDetails(quote.QuoteID).UserID);
        }

        [Fact]
        public void QuoteEmailsAreFilledAndSent()
        {
            // Same setup as the first scenario, with another unique user signed in as salesman.
            TestHost.RunInSite(QuoteEmailsAreFilledAndSentInSite, TestData.AddUser("qe" + Guid.NewGuid().ToString("N"), "Quincy"), "salesman");
        }

        private static void QuoteEmailsAreFilledAndSentInSite()
        {
            string salesmanEmail = User.GetUserDetailsObject(SessionValues.LoggedInUserID).Email;
            // The photo name is set directly so that the e-mail signature shows the user's image
            // under Content/img/User.
            TestHost.ExecuteSql("UPDATE Users SET Image = 'quincy.jpg' WHERE UserId = '" + SessionValues.LoggedInUserID + "'");
            // The send below uses this session value as the From address.
            SessionValues.UserEmail = salesmanEmail;
            int contactID = SalesData.AddContact("Nora");
            QuoteViewModel model = new QuoteViewModel { ContactDetails = QuoteBLL.GetCotactDetails(contactID) };
            // With AutoQuoteLink set, this quote's e-mail links to it. The quote made by
            // AddQuoteDetails has none and links to its CustomerLink instead.
            model.Quote = new Quote { ContactID = contactID, InterestID = 1, EstimateCloseDate = DateTime.Today, CustomerComments = "Need a slicer", AutoQuoteLink = "http://localhost/auto/17" };
            // SaveQuote fills model.Quote.QuotationID and QuoteID, which the later calls and the
            // subject check use.
            QuoteBLL.SaveQuote(model);
            int linkedID = new RequestForm().AddQuoteDetails(contactID, model.ContactDetails.Email, string.Empty);
            // This drains mail sent during setup, so the next TakeMails returns only the quote
            // e-mail.
            TestHost.TakeMails();

            string autoHtml = QuoteBLL.GetSendQuoteEmailHTML(model.Quote.QuotationID, contactID, 1, false);
            string linkedHtml = QuoteBLL.GetSendQuoteEmailHTML(linkedID, contactID, 1, false);
            // The last argument becomes the Cc header; the To address comes from the contact's
            // e-mail.
            bool sent = QuoteBLL.SendQuoteEmailtoCustomer(model.Quote.QuotationID, contactID, 1, model.Quote.QuoteID, "boss@zentevel.test");
            string[] mails = TestHost.TakeMails();
            string email = null;
            // The email argument comes back as the salesman's address. The text quotes the quote's
            // CustomerComments as the customer's request.
            string noQuote = QuoteBLL.GetNoQuoteEmailText(model, "Sorry, it is sold.", ref email);

            Assert.Contains("Dear " + model.ContactDetails.FirstName + " Buyer,", autoHtml);
            Assert.Contains("<img src=\"http://localhost/Content/img/User/quincy.jpg\" alt=\"Quincy Seller\" /><br />Quincy Seller", autoHtml);
            Assert.Contains("href='http://localhost/auto/17'><b>View Your Quote Now</b>", autoHtml);
            Assert.Contains("<p>Quincy  Seller<br> <a href=\"mailto:" + salesmanEmail + "\"", autoHtml);
            Assert.Contains("<img src=\"http://localhost/Content/img/logo.png\"", autoHtml);
            Assert.Contains("href='" + QuoteBLL.GetQuotationDetails(linkedID, 1).CustomerLink + "'", linkedHtml);
            // Quotation ID 0 renders an empty e-mail body.
            Assert.Equal(string.Empty, QuoteBLL.GetSendQuoteEmailHTML(0, contactID, 1, false));
            Assert.True(sent);
            Assert.Single(mails);
            Assert.Contains("From: " + salesmanEmail, mails[0]);
            Assert.Contains("To: " + model.ContactDetails.Email, mails[0]);
            Assert.Contains("Cc: boss@zentevel.test", mails[0]);
            Assert.Contains("Subject: Your Quote Request " + model.Quote.QuoteID, mails[0]);
            Assert.Equal(salesmanEmail, email);
            Assert.Contains("Dear " + model.ContactDetails.FirstName + ",", noQuote);
            Assert.Contains("<p>Sorry, it is sold.</p>", noQuote);
            Assert.Contains("Your request:<br />Need a slicer", noQuote);
            Assert.Contains("Joe&#39;s Diner", noQuote);
            Assert.Contains("Best regards,<br />Quincy  Seller<br />Quincy  Seller<br>", noQuote);
        }
    }
}
