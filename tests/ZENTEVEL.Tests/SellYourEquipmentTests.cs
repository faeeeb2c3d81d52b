/*
 * Builds contacts and sell-your-equipment leads through the library's own request-form calls
 * (SalesData), then tests the website form, the admin lead lists, default response messages and
 * the response e-mail. AddUpdateContactFromRequestFormV2 must run first: it writes ContactID and
 * AccountID back into the form's contactViewModel, and AddSellYourEquipmentDetails and the
 * attachment calls rely on them. The lead lists depend on SessionValues.LoggedInUserRole, so tests
 * switch roles before listing. Outgoing mail is drained with TestHost.TakeMails before the action
 * under test and read back after it.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using Xunit;
using ZENTEVEL.BE;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.BLL;
using ZENTEVEL.Utilities;

namespace ZENTEVEL.Tests
{
    using SellYourEquipment = ZENTEVEL.BLL.SellYourEquipment;

    /// <summary>
    /// Contacts and sell-your-equipment leads as the sales area's tests make them
    /// </summary>
    internal static class SalesData
    {
        /// <summary>
        /// A filled-in request form of the website
        /// </summary>
        public static SellYourEquipment NewForm(string firstName, string company, string phone = "555-0199")
        {
            // Country 1 comes back as "United States" in the lead details, and the "Website"
            // source fields mark the contact as coming from the web form.
            return new SellYourEquipment
            {
                contactViewModel = new ContactViewModel
                {
                    FirstName = firstName, LastName = "Buyer", Company = company, Email = firstName + "@customer.test",
                    Address1 = "1 Main St", City = "Austin", State = "Texas", ZipCode = "78701", CountryID = 1, Phone = phone,
                    IsActive = 1, CreatedFrom = "Website", LastChangedSource = "Website"
                }
            };
        }

        /// <summary>
        /// A new contact (first name made unique) made as the website's request forms make them; returns its ContactID
        /// </summary>
        public static int AddContact(string firstName, string company = "Joe's Diner")
        {
            // A same-name, same-company form finds the existing contact, as the website test
            // shows, so eight GUID characters make this contact new on every call.
            SellYourEquipment form = NewForm(firstName + Guid.NewGuid().ToString("N").Substring(0, 8), company);
            // The form is passed to its own method, which writes ContactID back into
            // form.contactViewModel.
            form.AddUpdateContactFromRequestFormV2(form);
            return form.contactViewModel.ContactID;
        }

        /// <summary>
        /// A sell-your-equipment request of a new contact with the given attachments; returns its ID
        /// </summary>
        public static int AddLead(string firstName, params string[] attachments)
        {
            // The name is not made unique here. Callers that need a fresh contact add their own
            // suffix, and a repeated name with this company can reuse an existing contact.
            SellYourEquipment form = NewForm(firstName, "Joe's Diner");
            form.AddUpdateContactFromRequestFormV2(form);
            form.contactViewModel.Comments = "Two gas ovens";
            form.contactViewModel.AskingPrice = 2500m;
            form.SellYourEquipment_BE.SellTimeFrame = "15-30 Days";
            // This needs the ContactID set above, and it writes SellYourEquipmentID back into
            // contactViewModel for the attachments and the return value.
            form.AddSellYourEquipmentDetails(form);
            foreach (string attachment in attachments)
            {
                // Only the names are stored. Whether a name counts as an image or another file is
                // decided when the details are read back.
                form.AddSellYourEquipmentAttachment(form.contactViewModel.SellYourEquipmentID, attachment);
            }
            return form.contactViewModel.SellYourEquipmentID;
        }

        /// <summary>
        /// A count read directly, for what the library stores but has no job to read back
        /// </summary>
        public static int Count(string sql)
        {
            // A separate connection uses the library's own connection string. The reader expects a
            // one-value query such as COUNT(*), and ExecuteScalar returns its first column.
            using (SqlConnection connection = new SqlConnection(Utility.GetDBConnectionString()))
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                connection.Open();
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
    }

    /// <summary>
    /// Sell-your-equipment requests: the website's form and the admin's leads
    /// </summary>
    public class SellYourEquipmentTests
    {
        [Fact]
        public void WebsiteRequestFindsOrAddsItsContactAndIsStored()
        {
            TestHost.RunInSite(WebsiteRequestFindsOrAddsItsContactAndIsStoredInSite);
        }

        private static void WebsiteRequestFindsOrAddsItsContactAndIsStoredInSite()
        {
            // The ampersand in the company name shows the HTML encoding in CustomerInformation;
            // Unique keeps this company from matching another run's contacts.
            string company = TestData.Unique("Dine & Grill");
            SellYourEquipment first = SalesData.NewForm("Ann", company);
            first.AddUpdateContactFromRequestFormV2(first);
            first.contactViewModel.Comments = "Two gas ovens";
            first.contactViewModel.AskingPrice = 2500m;
            // Entry 1 of the five-entry timeframe list is "15-30 Days", as the assert on the
            // stored lead confirms.
            first.SellYourEquipment_BE.SellTimeFrame = first.ddSellTimeFrame.ElementAt(1).Value;
            first.AddSellYourEquipmentDetails(first);
            int leadID = first.contactViewModel.SellYourEquipmentID;
            first.AddSellYourEquipmentAttachment(leadID, "oven.jpg");
            first.AddSellYourEquipmentAttachment(leadID, "IMG_2041.JPG");
            first.AddSellYourEquipmentAttachment(leadID, "manual.pdf");
            // Same name and company with a new phone: the existing contact is found and its phone
            // is updated to 555-0111.
            SellYourEquipment again = SalesData.NewForm("Ann", company, "555-0111");
            again.AddUpdateContactFromRequestFormV2(again);
            // A different company gives a new contact and also a new account, even with the same
            // name.
            SellYourEquipment otherCompany = SalesData.NewForm("Ann", company + " 2");
            otherCompany.AddUpdateContactFromRequestFormV2(otherCompany);

            // A new instance reads the lead from the database rather than from the first form's
            // state.
            SellYourEquipmentViewModel details = new SellYourEquipment().GetSellYourEquipmentDetails(leadID);

            Assert.True(first.contactViewModel.ContactID > 0);
            Assert.Equal(0, first.contactViewModel.ErrorNo);
            Assert.Equal(first.contactViewModel.ContactID, again.contactViewModel.ContactID);
            Assert.NotEqual(first.contactViewModel.ContactID, otherCompany.contactViewModel.ContactID);
            Assert.True(first.contactViewModel.AccountID > 0);
            Assert.NotEqual(first.contactViewModel.AccountID, otherCompany.contactViewModel.AccountID);
            Assert.Equal(5, first.ddSellTimeFrame.Count());
            Assert.True(leadID > 0);
            Assert.Equal("Two gas ovens", details.objSellYourEquipmentBE.Description);
            Assert.Equal(2500m, details.objSellYourEquipmentBE.AskingPrice);
            Assert.Equal("15-30 Days", details.objSellYourEquipmentBE.SellTimeFrame);
            Assert.Equal(company, details.objContact.Company);
            Assert.Equal("555-0111", details.objContact.Phone);
            Assert.Equal("United States", details.objContact.Country);
            Assert.Contains(">Ann  Buyer</a>", details.CustomerInformation);
            Assert.Contains(company.Replace("&", "&amp;"), details.CustomerInformation);
            // .jpg and .JPG are both images and keep the order they were added; manual.pdf goes to
            // the other-attachments list.
            Assert.Equal(new[] { "oven.jpg", "IMG_2041.JPG" }, details.lstSellYourEquipmentImageAttachement.Select(a => a.AttachmentName));
            Assert.Equal(new[] { "manual.pdf" }, details.lstSellYourEquipmentOtherAttachement.Select(a => a.AttachmentName));
            // No response has been sent yet, so the response list is empty.
            Assert.Empty(details.lstSellYourEquipmentResponse);
        }

        [Fact]
        public void LeadsListStatusAndDefaultMessages()
        {
            // The salesman is a new user, so no default message or quote of an earlier run belongs
            // to them.
            TestHost.RunInSite(LeadsListStatusAndDefaultMessagesInSite, TestData.AddUser("lead" + Guid.NewGuid().ToString("N")), "salesman");
        }

        private static void LeadsListStatusAndDefaultMessagesInSite()
        {
            Guid salesmanID = SessionValues.LoggedInUserID;
            // Only this lead's contact later gets the salesman's quote; otherLead stays
            // unassigned.
            int ownLead = SalesData.AddLead("Own" + Guid.NewGuid().ToString("N").Substring(0, 8));
            int otherLead = SalesData.AddLead("Other");
            SellYourEquipment admin = new SellYourEquipment();
            int ownContact = admin.GetSellYourEquipmentDetails(ownLead).objSellYourEquipmentBE.ContactID;
            // The quote created by this salesman for the lead's contact is what makes the lead
            // appear in the salesman's own status-1 list. The other lead, without one, does not
            // appear.
            QuoteBLL.InsertUpdateQuote(new Quote { ContactID = ownContact, CreatedBy = salesmanID, QuoteID = QuoteBLL.GenerateQuoteID(), EstimateCloseDate = DateTime.Today }, null);
            SellYourEquipmentMessage message = new SellYourEquipmentMessage { Name = "Thanks", Subject = "Your equipment", Message = "We will call you.", UserID = salesmanID };

            // With ID 0 this inserts and writes the new ID back into message; the second call
            // below updates the same row.
            admin.AddUpdateLeadMessage(message);
            int messageID = message.SellYourEquipmentMessageID;
            message.Subject = "About your equipment";
            admin.AddUpdateLeadMessage(message);
            // The lookup needs only the message ID.
            SellYourEquipmentMessage stored = admin.GetSellEquipmentResponseMessageDetails(new SellYourEquipmentMessage { SellYourEquipmentMessageID = messageID });
            // The lead details carry the signed-in salesman's default messages, here just the one
            // just saved.
            SellYourEquipmentViewModel details = new SellYourEquipment().GetSellYourEquipmentDetails(ownLead);
            admin.GetSellYourEquipmentList(1);
            var salesmansNew = admin.objSellYourEquipmentViewModel.lstSellYourEquipment.Select(l => l.SellYourEquipmentID).ToList();
            // Status 3 moves the lead out of the status-1 list and into the status-3 list; the two
            // empty strings go with the status change.
            admin.UpdateEquipmentRequestStatus(3, ownLead, string.Empty, string.Empty);
            admin.GetSellYourEquipmentList(1);
            var salesmansNewAfter = admin.objSellYourEquipmentViewModel.lstSellYourEquipment.Select(l => l.SellYourEquipmentID).ToList();
            admin.GetSellYourEquipmentList(3);
            var salesmansClosed = admin.objSellYourEquipmentViewModel.lstSellYourEquipment.Select(l => l.SellYourEquipmentID).ToList();
            // With the admin role the status-0 list holds every lead, including the one not tied
            // to this salesman.
            SessionValues.LoggedInUserRole = "SuperAdmin";
            admin.GetSellYourEquipmentList(0);
            var all = admin.objSellYourEquipmentViewModel.lstSellYourEquipment.Select(l => l.SellYourEquipmentID).ToList();
            // After this delete, LoadDefaultList must return nothing, as the last assert expects.
            admin.DeleteDefaultMessageEntry(messageID);

            Assert.True(messageID > 0);
            Assert.Equal(messageID, message.SellYourEquipmentMessageID);
            Assert.Equal("About your equipment", stored.Subject);
            Assert.Equal("We will call you.", stored.Message);
            Assert.Equal(salesmanID, stored.UserID);
            Assert.Equal(new[] { messageID }, details.lstSellYourEquipmentMessage.Select(m => m.SellYourEquipmentMessageID));
            Assert.Equal(new[] { ownLead }, salesmansNew);
            Assert.Empty(salesmansNewAfter);
            Assert.Equal(new[] { ownLead }, salesmansClosed);
            Assert.Contains(ownLead, all);
            Assert.Contains(otherLead, all);
            // otherLead was created after ownLead and is listed before it.
            Assert.True(all.IndexOf(otherLead) < all.IndexOf(ownLead));
            Assert.Empty(admin.LoadDefaultList());
        }

        [Fact]
        public void ProcessLeadMailsTheResponseWithAttachments()
        {
            TestHost.RunInSite(ProcessLeadMailsTheResponseWithAttachmentsInSite, TestData.AddUser("resp" + Guid.NewGuid().ToString("N"), "Rita"), "salesman");
        }

        private static void ProcessLeadMailsTheResponseWithAttachmentsInSite()
        {
            // The attachment files must exist in the site's SellYourEquipment folder so that the
            // response e-mail can attach them; their contents do not matter.
            string folder = HttpContext.Current.Server.MapPath("~/Content/SellYourEquipment/");
            File.WriteAllText(Path.Combine(folder, "photo.jpg"), "jpeg");
            File.WriteAllText(Path.Combine(folder, "spec.pdf"), "pdf");
            string firstName = "Ann" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int leadID = SalesData.AddLead(firstName, "photo.jpg", "spec.pdf");
            int optyLeadID = SalesData.AddLead("Otto" + Guid.NewGuid().ToString("N").Substring(0, 8));
            string salesmanEmail = User.GetUserDetailsObject(SessionValues.LoggedInUserID).Email;
            // This drains mail from setup so that only mail from the ProcessLead calls is counted.
            TestHost.TakeMails();
            SellYourEquipment lead = new SellYourEquipment();
            SellYourEquipmentViewModel model = lead.GetSellYourEquipmentDetails(leadID);
            // Only the Cc header is checked; the BCC address is not asserted.
            model.objSellYourEquipmentMessage = new SellYourEquipmentMessage { Subject = "Your ovens", Message = "We can buy them.", CCEmail = "partner@customer.test", BCCEmail = "owner@zentevel.test" };
            model.IncludeAttachments = true;
            // A comma-separated list of the file names written above, sent because
            // IncludeAttachments is true.
            model.AllAttachments = "photo.jpg,spec.pdf";

            // "SendWithOpty" mails the letter, stores one response, sets SuccessMessage and builds
            // the opportunity iframe URL from the contact and lead IDs.
            SellYourEquipmentViewModel sent = lead.ProcessLead("SendWithOpty", model);
            SellYourEquipment optyLead = new SellYourEquipment();
            SellYourEquipmentViewModel optyModel = optyLead.GetSellYourEquipmentDetails(optyLeadID);
            optyModel.objSellYourEquipmentMessage = new SellYourEquipmentMessage { Subject = "Hello", Message = "Call me." };
            // "NoSendWithOpty" builds the iframe URL only: no success message, no stored response
            // and no mail.
            SellYourEquipmentViewModel opty = optyLead.ProcessLead("NoSendWithOpty", optyModel);
            SellYourEquipmentViewModel emptyModel = new SellYourEquipment().GetSellYourEquipmentDetails(optyLeadID);
            emptyModel.objSellYourEquipmentMessage = new SellYourEquipmentMessage { Message = string.Empty };
            // "Send" with an empty message returns ErrorMessage and sends nothing, so only one
            // mail is captured.
            SellYourEquipmentViewModel empty = new SellYourEquipment().ProcessLead("Send", emptyModel);
            SellYourEquipment list = new SellYourEquipment();
            SessionValues.LoggedInUserRole = "superadmin";
            // Both processed leads are in the status-2 list, including the one that got no e-mail.
            list.GetSellYourEquipmentList(2);
            string[] mails = TestHost.TakeMails();

            Assert.Equal("Response email sent successfully.", sent.SuccessMessage);
            Assert.Contains("ContactID=" + sent.objContact.ContactID + "&SellYourEquipmentID=" + leadID, sent.SetOptyIframe);
            string letter = sent.lstSellYourEquipmentResponse.Single().SentLetterHTML;
            Assert.Equal("We can buy them.", sent.lstSellYourEquipmentResponse.Single().ResponseText);
            Assert.Contains("Dear " + firstName + ",", letter);
            // The asking price of 2500m is printed as 2500 in the letter.
            Assert.Contains("Two gas ovens<br />Asking price: 2500", letter);
            Assert.Contains(firstName + " Buyer<br>Joe&#39;s Diner<br>1 Main St", letter);
            Assert.Contains("Rita Seller<br />Rita  Seller<br> <a href=\"mailto:" + salesmanEmail + "\"", letter);
            Assert.Single(mails);
            Assert.Contains("Cc: partner@customer.test", mails[0]);
            Assert.Contains("From: " + salesmanEmail, mails[0]);
            Assert.Contains("To: " + firstName + "@customer.test", mails[0]);
            Assert.Contains("Subject: Your ovens", mails[0]);
            Assert.Contains("name=photo.jpg", mails[0]);
            Assert.Contains("name=spec.pdf", mails[0]);
            Assert.Null(opty.SuccessMessage);
            Assert.Contains("SellYourEquipmentID=" + optyLeadID, opty.SetOptyIframe);
            Assert.Empty(opty.lstSellYourEquipmentResponse);
            Assert.Equal("Response text could not be empty.", empty.ErrorMessage);
            Assert.Contains(leadID, list.objSellYourEquipmentViewModel.lstSellYourEquipment.Select(l => l.SellYourEquipmentID));
            Assert.Contains(optyLeadID, list.objSellYourEquipmentViewModel.lstSellYourEquipment.Select(l => l.SellYourEquipmentID));
        }
    }
}
