/*
 * Back-office logic for incoming email requests: it lists them by language and status, reads one
 * request's details and attachments, updates status and assigned salesperson, builds the HTML
 * reply email and turns a request into a saved quote. The instance's objEmailUsDetails is shared:
 * callers seed its EmailUsID before GetEmailUsDetails and GetEmailUsAttachment. GetEmailUsDetails
 * also puts the request's comments into session, and LoadEmailTemplateEmailUs and AddQuoteDetails
 * read them from there later. Read methods log and swallow errors, leaving earlier values in
 * place. Status, salesman and quote writes log and then rethrow.
 */
using ZENTEVEL.BE;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.DAL;
using ZENTEVEL.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ZENTEVEL.BLL
{
    public class RequestForm
    {
        /// <summary>
        /// One context per instance, created in the constructor and used for every raw stored
        /// procedure call below.
        /// </summary>
        ZENTEVELEntities dbContext;
        /// <summary>
        /// Starts as an empty list, so views can enumerate it even when GetEmailUsList fails.
        /// </summary>
        public List<EmailUsBE> lstEmailUsBE { get; set; }
        /// <summary>
        /// Serves as both input and output: the caller sets EmailUsID, and GetEmailUsDetails
        /// replaces the whole object with the loaded row.
        /// </summary>
        public EmailUsDetails objEmailUsDetails { get; set; }
        Utility objUtil = Utility.GetInstance();

        public RequestForm()
        {
            dbContext = new ZENTEVELEntities();
            lstEmailUsBE = new List<EmailUsBE>();
            objEmailUsDetails = new EmailUsDetails();
        }

        public void GetEmailUsList(int LanguageID, int Status)
        {
            try
            {
                // The role check ignores case. A null role throws inside the try, which is only
                // logged, so the previous list stays.
                if (SessionValues.LoggedInUserRole.ToLower() == "superadmin")
                {
                    lstEmailUsBE = dbContext.Database.SqlQuery<EmailUsBE>("GetEmailBelvanorListForAdmin @LanguageID, @Status", new SqlParameter("@LanguageID", SqlDbType.Int) { Value = LanguageID }, new SqlParameter("@Status", SqlDbType.Int) { Value = Status }).ToList<EmailUsBE>();
                }
                else
                {
                    // Non-superadmin users also pass their logged-in user ID. Parameters bind by
                    // name, so their order in the array need not match the SQL text.
                    lstEmailUsBE = dbContext.Database.SqlQuery<EmailUsBE>("GetEmailBelvanorList @UserID, @LanguageID, @Status", new SqlParameter("@LanguageID", SqlDbType.Int) { Value = LanguageID }, new SqlParameter("@Status", SqlDbType.Int) { Value = Status }, new SqlParameter("@UserID", System.Data.SqlDbType.UniqueIdentifier) { Value = SessionValues.LoggedInUserID }).ToList<EmailUsBE>();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetEmailUsList() method of RequestForm.cs", ex);
            }
        }

        public void UpdateStatusForEmailUs(int Status, int EmailUsID)
        {
            try
            {
                // Zero or negative values skip the update silently, without an error.
                if (Status > 0 && EmailUsID > 0)
                {
                    dbContext.Database.ExecuteSqlCommand("UpdateStatusForEmailBelvanor @EmailBelvanorID, @Status", new SqlParameter("@EmailBelvanorID", System.Data.SqlDbType.Int) { Value = EmailUsID }, new SqlParameter("@Status", SqlDbType.Int) { Value = Status });
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in UpdateStatusForEmailUs() method of RequestForm.cs", ex);
                // The exception is rethrown so the caller can report that the change did not
                // happen.
                throw;
            }
        }

        public void UpdateSalesman(int EmailUsID, Guid UserID)
        {
            try
            {
                // Only the request ID is checked; UserID is sent as given.
                if (EmailUsID > 0)
                {
                    dbContext.Database.ExecuteSqlCommand("UpdateAssignToForEmailBelvanor @EmailBelvanorID, @UserID", new SqlParameter("@EmailBelvanorID", System.Data.SqlDbType.Int) { Value = EmailUsID }, new SqlParameter("@UserID", SqlDbType.UniqueIdentifier) { Value = UserID });
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in UpdateSalesman() method of RequestForm.cs", ex);
                throw;
            }
        }

        public void GetEmailUsDetails()
        {
            try
            {
                // Needs EmailUsID set beforehand; an ID of 0 leaves the object untouched.
                if (objEmailUsDetails != null && objEmailUsDetails.EmailUsID > 0)
                {
                    // An unknown ID yields a fresh EmailUsDetails instead of null, so reading
                    // properties afterwards does not fail.
                    objEmailUsDetails = dbContext.Database.SqlQuery<EmailUsDetails>("GetEmailBelvanorDetails @EmailBelvanorID", new SqlParameter("@EmailBelvanorID", System.Data.SqlDbType.Int) { Value = objEmailUsDetails.EmailUsID }).FirstOrDefault() ?? new EmailUsDetails();
                    // Kept in session for the #Comments# placeholder in the reply template and for
                    // the quote's CustomerComments.
                    SessionValues.EmailUsComments = objEmailUsDetails.EmailBelvanorComments;
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetEmailUsDetails() method of RequestForm.cs", ex);
            }
        }

        public void GetEmailUsAttachment()
        {
            try
            {
                if (objEmailUsDetails != null && objEmailUsDetails.EmailUsID > 0)
                {
                    // Reads the ID still held on objEmailUsDetails and attaches the list to that
                    // same object, so call it after GetEmailUsDetails.
                    objEmailUsDetails.objEmailUsAttachmentList = dbContext.Database.SqlQuery<EmailUsAttachment>("GetEmailBelvanorAttachmentList @EmailBelvanorID", new SqlParameter("@EmailBelvanorID", System.Data.SqlDbType.Int) { Value = objEmailUsDetails.EmailUsID }).ToList<EmailUsAttachment>();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetEmailUsDetails() method of RequestForm.cs", ex);
            }
        }

        #region Email Templates
        /// <summary>
        /// Loads email template on the basis on email id.
        /// </summary>
        /// <param name="EmailUsID">The email request id.</param>
        /// <param name="ContactID">The contact id.</param>
        /// <param name="ReplyComment">The reply text.</param>
        /// <param name="EmailAddress">Receives the sales contact's email address.</param>
        /// <returns>Text of the response email template</returns>
        public string LoadEmailTemplateEmailUs(int EmailUsID, int ContactID, string ReplyComment, ref string EmailAddress)
        {
            // Returns an empty string when EmailUsID is not positive, and "Error: Empty Template
            // file" when the template has no text.
            string emailText = (string.Empty);
            try
            {
                if (EmailUsID > 0)
                {
                    emailText = objUtil.GetEmailTemplateText("ResponseEmail.html");
                    if (emailText != string.Empty)
                    {
                        // Replace substitutes every occurrence; placeholders missing from the
                        // template are simply left out.
                        emailText = emailText.Replace("#SiteURL#", Utility.GetWebConfigVar("SiteURL"));
                        // SiteURL is joined directly to the relative logo path with no separator
                        // added.
                        emailText = emailText.Replace("#Logo#", Utility.GetWebConfigVar("SiteURL") + @"Content/img/logo.png");

                        string CustomerDetails = string.Empty;
                        // A ContactID of zero or less leaves the customer block blank.
                        if (ContactID > 0)
                        {
                            CustomerDetails = Contact.GetCustomerDetailsText(ContactID);
                        }
                        emailText = emailText.Replace("#CustomerDetails#", CustomerDetails);

                        // Encoding comes before the line-break swap so the inserted tags are not
                        // escaped. For example, "a<b" + CRLF + "c" becomes "a&lt;b<br/>c".
                        string strResponse = System.Net.WebUtility.HtmlEncode(ReplyComment).Replace("\r\n", "<br/>");
                        emailText = emailText.Replace("#ResponseText#", strResponse);
                        // Comments are encoded, but their line breaks are not converted.
                        emailText = emailText.Replace("#Comments#", System.Net.WebUtility.HtmlEncode(SessionValues.EmailUsComments));

                        // EmailAddress is filled here with the logged-in sales user's address, and
                        // the caller receives it through the ref parameter.
                        string SalesContact = User.GetSalesProfUserDetailsText(SessionValues.LoggedInUserID, ref EmailAddress);
                        emailText = emailText.Replace("#SalesContactDetails#", SalesContact);
                        emailText = emailText.Replace("#ApplicationName#", Utility.GetWebConfigVar("ApplicationName"));

                        // These two placeholders are replaced only when the session value is
                        // non-empty; otherwise the literal placeholder stays in the text.
                        if (SessionValues.FirstName__ != string.Empty) { emailText = emailText.Replace("#FirstName#", System.Net.WebUtility.HtmlEncode(SessionValues.FirstName__)); }
                        if (SessionValues.SalesPersonName__ != string.Empty) { emailText = emailText.Replace("#SalesPersonName#", System.Net.WebUtility.HtmlEncode(SessionValues.SalesPersonName__)); }
                    }
                    else
                    {
                        emailText = "Error: Empty Template file";
                    }
                }
            }
            catch (Exception ex)
            {
                // After an exception, emailText is returned with whatever replacements were
                // already made.
                SystemMessaging.WriteToLog("Error in LoadEmailTemplate() method of RequestForm.cs page. => ", ex);
            }
            return emailText;
        }
        #endregion

        /// <summary>
        /// Creates a new saved quote for the contact and returns its database ID, or 0 when no
        /// positive ID comes back.
        /// </summary>
        public int AddQuoteDetails(int ContactID, string Email, string salesmanSelected)
        {
            int QuotationID = 0;
            Quote objQuote = new Quote();
            try
            {
                // A zero ID makes the branch below generate a fresh QuoteID.
                objQuote.QuotationID = 0;
                objQuote.ContactID = ContactID;
                objQuote.InterestID = 1;
                objQuote.EstimateSalePrice = 0;
                // The expected close date is one month ahead less one day, so running on day 10
                // gives day 9 of the next month.
                objQuote.EstimateCloseDate = DateTime.Now.AddMonths(1).AddDays(-1);
                objQuote.CustomerComments = SessionValues.EmailUsComments;
                objQuote.CRMNotes = string.Empty;
                objQuote.QuoteFrom = 1;
                // If the LanguageID setting is not an integer, Convert throws; the error is logged
                // and rethrown.
                objQuote.LanguageID = Convert.ToInt32(Utility.GetWebConfigVar("LanguageID"));
                objQuote.CoverLetter = objUtil.GetEmailTemplateText("QuoteCoverLetter-en.txt");
                // No equipment rows; the same null table goes to both the insert and the salesman
                // assignment.
                DataTable dtEquipmentDetails = null;

                objQuote.SalesRepresentativeComments = string.Empty;
                string QuoteIDStr = string.Empty;
                if (objQuote.QuotationID == 0)
                {
                    objQuote.QuoteID = QuoteBLL.GenerateQuoteID();
                    QuoteIDStr = objQuote.QuoteID;
                }
                else
                {
                    objQuote.QuoteID = "0";
                }
                // The customer link is built from the email and the new QuoteID text.
                objQuote.CustomerLink = QuoteBLL.GetCustomerQuoteLink(Email, QuoteIDStr);
                objQuote.CRMStatusID = (int)CRMStatus.Saved;

                objQuote.CcList = string.Empty;
                objQuote.IsEbayLead = false;
                objQuote.IsMachineryTrader = false;

                QuoteBLL.InsertUpdateQuote(objQuote, dtEquipmentDetails);

                // objQuote.QuotationID is read after the insert; only a positive value leads to
                // salesman assignment and a nonzero return.
                if (objQuote.QuotationID > 0)
                {
                    QuotationID = objQuote.QuotationID;
                    QuoteBLL.AssignSalesmanForQuote(ContactID, QuotationID, salesmanSelected, (int)ActivityFrom.EmailBelvanor, dtEquipmentDetails);
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddQuoteDetails() method of RequestForm.cs page.", ex);
                throw;
            }
            return QuotationID;
        }

        public void UpdateIsQuotedForEmailBelvanor(int EmailUsID)
        {
            try
            {
                // Unlike the other writes, failures here are logged but not rethrown.
                if(EmailUsID > 0)
                {
                    dbContext.Database.ExecuteSqlCommand("UpdateIsQuotedForEmailBelvanor @EmailUsID", new SqlParameter("@EmailUsID", System.Data.SqlDbType.Int) { Value = EmailUsID });
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in UpdateIsQuotedForEmailBelvanor() method of RequestForm.cs", ex);
            }
        }
    }
}
