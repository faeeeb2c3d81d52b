/*
 * Handles sell-equipment requests through stored procedures, run on one Entity Framework context
 * per instance. On the admin side, the list and detail loaders fill the shared
 * objSellYourEquipmentViewModel with the request, its contact as an HTML block, the user's default
 * reply messages, image and other attachments, and the letters already sent. ProcessLead renders
 * the reply template, emails it, sets status 2 and reloads those details. On the request-form
 * side, separate methods save the contact, the request and its attachments. The request insert
 * reads the contact ID that the contact save writes into contactViewModel, and the new request ID
 * comes back the same way. Most methods log exceptions and return normally;
 * UpdateEquipmentRequestStatus rethrows.
 */
using ZENTEVEL.BE;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.DAL;
using ZENTEVEL.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using Utilities;

namespace ZENTEVEL.BLL
{
    /// <summary>
    /// Each instance holds one database context and one view model. A caller that loads details and
    /// then processes a lead through the same instance works on the data the earlier call left in
    /// objSellYourEquipmentViewModel.
    /// </summary>
    public class SellYourEquipment
    {
        /// <summary>
        /// Created in the constructor and used by every stored-procedure call in the class. It is
        /// not disposed here, so its lifetime follows the instance.
        /// </summary>
        ZENTEVELEntities dbContext;
        /// <summary>
        /// Obtained through GetInstance and used here only to read the email template text in
        /// LoadEmailTemplate.
        /// </summary>
        Utility objUtil = Utility.GetInstance();
        public List<Country> _countries;
        public List<State> _states;
        /// <summary>
        /// Backing field for SellYourEquipment_BE, created lazily by its getter.
        /// </summary>
        SellYourEquipmentBE _sellYourEquipment_BE;

        #region properties

        ///Using For Upload                  
        public List<HttpPostedFileBase> attachmentUpload1 { get; set; }
        public string FilesToBeUploaded { get; set; }
        public string AttachmentToBeUploaded { get; set; }
        /// <summary>
        /// Set to 0 by the constructor. ProcessLead declares a local with the same name, so that
        /// method does not read this property.
        /// </summary>
        public int ContactID { get; set; }
        


        /// <summary>
        /// Filled by GetSellYourEquipmentList and GetSellYourEquipmentDetails and returned by the
        /// latter. ProcessLead takes a parameter with the same name, which hides this property
        /// inside that method.
        /// </summary>
        public SellYourEquipmentViewModel objSellYourEquipmentViewModel { get; set; }
        public int LanguageID { get; set; }
        public int? CountryID { get; set; }
        public int? StateID { get; set; }

        /// <summary>
        /// With ConvertEmptyStringToNull off, model binding keeps an empty posted value as an empty
        /// string instead of turning it into null.
        /// </summary>
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string State { get; set; }

        #endregion

        /// <summary>
        /// Creates a fresh context per instance, so queries and changes are not shared with other
        /// instances. contactViewModel and the view model are created up front, so later methods
        /// can assign their members directly.
        /// </summary>
        public SellYourEquipment()
        {
            this.ContactID = 0;
            this.LanguageID = 1; //Defualt Language English
            dbContext = new ZENTEVELEntities();
            contactViewModel = new ContactViewModel();
            objSellYourEquipmentViewModel = new SellYourEquipmentViewModel();
        }

        /// <summary> 
        /// To get the Sent sell your equipment list
        /// </summary> 
        public void GetSellYourEquipmentList(int Status)
        {
            // Stores the result in objSellYourEquipmentViewModel.lstSellYourEquipment instead of
            // returning it. On error the list keeps its previous value and the exception is only
            // logged.
            try
            {
                // Starts as the default Guid, and only non-superadmin users replace it with their
                // own ID. A superadmin therefore sends the default value, while every other role
                // sends its logged-in user ID.
                Guid LoggedInUserID = new Guid();
                // The role comparison lowercases the session value first, so "SuperAdmin" or
                // "SUPERADMIN" match as well.
                if (SessionValues.LoggedInUserRole.ToLower() != "superadmin")
                {
                    LoggedInUserID = SessionValues.LoggedInUserID;
                }
                // Both sorting arguments are always empty strings here, and Status is passed
                // through as the filter. ToList runs the query at once, so the list is complete
                // before the context is used again.
                objSellYourEquipmentViewModel.lstSellYourEquipment = dbContext.Database.SqlQuery<SellYourEquipmentBE>(
                    "GetSentSellYourEquipmentListNew1 @UserID, @SortBy, @SortExpression, @Status",
                    new SqlParameter("@UserID", SqlDbType.UniqueIdentifier) { Value = LoggedInUserID },
                    new SqlParameter("@SortBy", SqlDbType.VarChar, 500) { Value = "" },
                    new SqlParameter("@SortExpression", SqlDbType.VarChar, 500) { Value = "" },
                    new SqlParameter("@Status", SqlDbType.VarChar, 20) { Value = Status }).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSellYourEquipmentList() method of SellYourEquipment.cs", ex);
            }
        }

        /// <summary>
        /// To update Equipment Request Section Status
        /// </summary>        
        public void UpdateEquipmentRequestStatus(int Status, int SellYourEquipmentID, string SentLetterHTML, string ResponseText)
        {
            try
            {
                // Both values must be positive. Otherwise the method returns without touching the
                // database and without raising any error.
                if (Status > 0 && SellYourEquipmentID > 0)
                {
                    // SentLetterHTML is stored as NText and ResponseText as varchar(max) through
                    // size -1. ProcessLead passes an empty letter when no email is sent and the
                    // rendered body when one is.
                    this.dbContext.Database.ExecuteSqlCommand("UpdateStatusForSellYourEquipment @SellYourEquipmentID, @Status, @SentLetterHTML, @ResponseText",
                         new SqlParameter("@SellYourEquipmentID", SqlDbType.Int) { Value = SellYourEquipmentID },
                         new SqlParameter("@Status", SqlDbType.Int) { Value = Status },
                         new SqlParameter("@SentLetterHTML", SqlDbType.NText) { Value = SentLetterHTML },
                         new SqlParameter("@ResponseText", SqlDbType.VarChar, -1) { Value = ResponseText });
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in UpdateEquipmentRequestStatus() method of SellYourEquipment.cs", ex);
                // The exception is rethrown after logging, unlike elsewhere in the class.
                // ProcessLead's catch therefore turns a failed status update into its generic
                // error message.
                throw;
            }
        }

        /// <summary>
        /// To get the Sell Your Equipment Details
        /// </summary> 
        public SellYourEquipmentViewModel GetSellYourEquipmentDetails(int? SellYourEquipmentID)
        {
            // Fills the shared view model step by step: the request record, then the contact and
            // its HTML block, default messages, attachments split into images and others, and
            // finally the sent letters. On error, the steps already done stay, and the partly
            // filled model is still returned.
            try
            {
                // Contact serves as a loader here: its contact member receives the ID, and
                // GetContactDetails fills in the rest.
                Contact objContactBE = new Contact();

                // A null ID becomes 0. This writes into the existing objSellYourEquipmentBE, so
                // the view model must already hold one.
                objSellYourEquipmentViewModel.objSellYourEquipmentBE.SellYourEquipmentID = SellYourEquipmentID.HasValue ? SellYourEquipmentID.Value : 0;
                if (objSellYourEquipmentViewModel.objSellYourEquipmentBE.SellYourEquipmentID > 0)
                {
                    // SingleOrDefault yields null when no row comes back, and ?? replaces that
                    // with an empty record, so later reads of ContactID and SellYourEquipmentID do
                    // not hit null. More than one row throws, and the catch below logs it.
                    objSellYourEquipmentViewModel.objSellYourEquipmentBE = this.dbContext.Database.SqlQuery<SellYourEquipmentBE>(
                   "GetSellYourEquipmentDetails @SellYourEquipmentID",
                    new SqlParameter("@SellYourEquipmentID", SqlDbType.Int) { Value = objSellYourEquipmentViewModel.objSellYourEquipmentBE.SellYourEquipmentID }).ToList().SingleOrDefault() ?? new SellYourEquipmentBE();
                }
                // The contact is loaded only for a request with a positive ContactID.
                // LoadContactInfo reads objContact, so it must run after that assignment.
                if (objSellYourEquipmentViewModel.objSellYourEquipmentBE.ContactID > 0)
                {
                    objContactBE.contact.ContactID = objSellYourEquipmentViewModel.objSellYourEquipmentBE.ContactID;
                    objContactBE.GetContactDetails();
                    objSellYourEquipmentViewModel.objContact = objContactBE.contact;

                    this.LoadContactInfo();
                }
                // Default messages are loaded for the logged-in user whatever state the request is
                // in.
                this.objSellYourEquipmentViewModel.lstSellYourEquipmentMessage = LoadDefaultList();
                if (objSellYourEquipmentViewModel.objSellYourEquipmentBE.ContactID > 0)
                {
                    // Attachments are queried by request ID, but only when the request has a
                    // contact. Otherwise the attachment lists keep whatever they held before.
                    this.objSellYourEquipmentViewModel.lstSellYourEquipmentAttachement = this.dbContext.Database.SqlQuery<SellYourEquipmentAttachement>(
                                     "GetAllSellYourEquipmentAttachement @SellYourEquipmentID",
                                      new SqlParameter("@SellYourEquipmentID", SqlDbType.Int) { Value = objSellYourEquipmentViewModel.objSellYourEquipmentBE.SellYourEquipmentID }).ToList();
                    // The split tests the lowercased name with Contains, so "scan.JPG" goes to the
                    // image list and "manual.pdf" to the other list. The second filter is the
                    // exact negation of the first, so each attachment lands in exactly one of the
                    // two lists.
                    if (this.objSellYourEquipmentViewModel.lstSellYourEquipmentAttachement.Count > 0)
                    {
                        //List of Image attachments
                        this.objSellYourEquipmentViewModel.lstSellYourEquipmentImageAttachement = this.objSellYourEquipmentViewModel.lstSellYourEquipmentAttachement.Where(p =>
                                                        p.AttachmentName.ToLower().Contains(".jpg") || p.AttachmentName.ToLower().Contains(".png")
                                                        || p.AttachmentName.ToLower().Contains(".bmp") || p.AttachmentName.ToLower().Contains(".jpeg")
                                                        || p.AttachmentName.ToLower().Contains(".gif") || p.AttachmentName.ToLower().Contains(".tif")
                                                        || p.AttachmentName.ToLower().Contains(".tiff")).ToList();

                        //List of other attachments like Pdf, Doc etc
                        this.objSellYourEquipmentViewModel.lstSellYourEquipmentOtherAttachement = this.objSellYourEquipmentViewModel.lstSellYourEquipmentAttachement.Where(p =>
                                                        !p.AttachmentName.ToLower().Contains(".jpg") && !p.AttachmentName.ToLower().Contains(".png")
                                                        && !p.AttachmentName.ToLower().Contains(".bmp") && !p.AttachmentName.ToLower().Contains(".jpeg")
                                                        && !p.AttachmentName.ToLower().Contains(".gif") && !p.AttachmentName.ToLower().Contains(".tif")
                                                        && !p.AttachmentName.ToLower().Contains(".tiff")).ToList();
                    }

                }
                // Sent letters are queried on every call using the current request ID, including
                // when that ID is 0.
                this.objSellYourEquipmentViewModel.lstSellYourEquipmentResponse = this.dbContext.Database.SqlQuery<SellYourEquipmentResponse>(
                                     "GetSentLetterEntries @SellYourEquipmentID",
                                      new SqlParameter("@SellYourEquipmentID", SqlDbType.Int) { Value = objSellYourEquipmentViewModel.objSellYourEquipmentBE.SellYourEquipmentID }).ToList();

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSellYourEquipmentDetails() method of SellYourEquipment.cs", ex);
            }
            return this.objSellYourEquipmentViewModel;
        }

        /// <summary>
        /// To build the customer information of the contact
        /// </summary> 
        private void LoadContactInfo()
        {
            // Builds an HTML table-row fragment from objSellYourEquipmentViewModel.objContact and
            // stores it in CustomerInformation. Each filled field gets its own left-aligned row
            // spanning two columns, and every text value is HTML-encoded before it is appended.
            StringBuilder sbCustomerInfo = new StringBuilder();
            string customerName = string.Empty;
            string ContactUrl = string.Empty;
            string trStart = "<tr><td align=\"left\" colspan=\"2\" class=\"normal-text\">";
            string trEnd = "</td></tr>";

            try
            {
                // With no contact, the builder stays empty, and CustomerInformation becomes an
                // empty string.
                if (objSellYourEquipmentViewModel.objSellYourEquipmentBE.ContactID > 0 && objSellYourEquipmentViewModel.objContact != null)
                {
                    // The ampersand is already written as &amp; because this URL goes straight
                    // into an HTML attribute.
                    ContactUrl = "/admin/contact/edit?id=" + objSellYourEquipmentViewModel.objContact.ContactID + "&amp;from=WithinPopup";
                    if (objSellYourEquipmentViewModel.objContact.FirstName != null)
                    {
                        customerName = objSellYourEquipmentViewModel.objContact.FirstName.ToString();
                    }
                    // The two spaces are added even when a name part is missing, so a contact with
                    // only a first name keeps trailing spaces in the encoded link text.
                    customerName += "  ";
                    if (objSellYourEquipmentViewModel.objContact.LastName != null)
                    {
                        customerName += objSellYourEquipmentViewModel.objContact.LastName.ToString();
                    }
                    string strContactName = System.Net.WebUtility.HtmlEncode(customerName);
                    // The inline handler opens the link in a named popup window and returns false,
                    // so the browser does not also follow the href in the current page.
                    string strWinOpen = "\"javascript:window.open(this.href, 'mywin','location=no,resizable=1,toolbar=0,status=0,scrollbars=1,menubar=0,width=1800'); return false;\"";
                    sbCustomerInfo.Append(trStart + "<a runat='Server' href='" + ContactUrl + "' OnClick=" + strWinOpen + ">" + strContactName + "</a>" + trEnd);

                    // Company and the two address lines each get a row only when they are neither
                    // null nor empty.
                    if (objSellYourEquipmentViewModel.objContact.Company != null && objSellYourEquipmentViewModel.objContact.Company.ToString() != string.Empty)
                    {
                        sbCustomerInfo.Append(trStart + System.Net.WebUtility.HtmlEncode(objSellYourEquipmentViewModel.objContact.Company.ToString()) + trEnd);
                    }
                    if (objSellYourEquipmentViewModel.objContact.Address1 != null && objSellYourEquipmentViewModel.objContact.Address1.ToString() != string.Empty)
                    {
                        sbCustomerInfo.Append(trStart + System.Net.WebUtility.HtmlEncode(objSellYourEquipmentViewModel.objContact.Address1.ToString()) + trEnd);
                    }
                    if (objSellYourEquipmentViewModel.objContact.Address2 != null && objSellYourEquipmentViewModel.objContact.Address2.ToString() != string.Empty)
                    {
                        sbCustomerInfo.Append(trStart + System.Net.WebUtility.HtmlEncode(objSellYourEquipmentViewModel.objContact.Address2.ToString()) + trEnd);
                    }
                    // City, State and ZipCode share one row. City opens it and adds ", "; State
                    // opens it only when City is empty and adds " - "; ZipCode closes it. With
                    // City C, State S and ZipCode Z, the row reads "C, S - Z".
                    if (objSellYourEquipmentViewModel.objContact.City != null && objSellYourEquipmentViewModel.objContact.City.ToString() != string.Empty)
                    {
                        sbCustomerInfo.Append(trStart + System.Net.WebUtility.HtmlEncode(objSellYourEquipmentViewModel.objContact.City.ToString()) + ", ");
                    }
                    if (objSellYourEquipmentViewModel.objContact.State != null && objSellYourEquipmentViewModel.objContact.State.ToString() != string.Empty)
                    {
                        sbCustomerInfo.Append((string.IsNullOrEmpty(objSellYourEquipmentViewModel.objContact.City) ? trStart : string.Empty) + System.Net.WebUtility.HtmlEncode(objSellYourEquipmentViewModel.objContact.State.ToString()) + " - ");
                    }
                    if (objSellYourEquipmentViewModel.objContact.ZipCode != null && objSellYourEquipmentViewModel.objContact.ZipCode.ToString() != string.Empty)
                    {
                        sbCustomerInfo.Append(System.Net.WebUtility.HtmlEncode(objSellYourEquipmentViewModel.objContact.ZipCode.ToString()) + trEnd);
                    }
                    if (objSellYourEquipmentViewModel.objContact.Country != null && objSellYourEquipmentViewModel.objContact.Country.ToString() != string.Empty)
                    {
                        sbCustomerInfo.Append(trStart + System.Net.WebUtility.HtmlEncode(objSellYourEquipmentViewModel.objContact.Country.ToString()) + trEnd);
                    }
                    // Phone, Phone2, Email and SecEmail are only checked for null, so an empty
                    // string still produces a row, such as "Phone: " with nothing after it.
                    // Mobile, like the address fields, skips empty strings too.
                    if (objSellYourEquipmentViewModel.objContact.Phone != null)
                    {
                        sbCustomerInfo.Append(trStart + "Phone: " + System.Net.WebUtility.HtmlEncode(objSellYourEquipmentViewModel.objContact.Phone.ToString()) + trEnd);
                    }
                    if (objSellYourEquipmentViewModel.objContact.Phone2 != null)
                    {
                        sbCustomerInfo.Append(trStart + "2nd Phone: " + System.Net.WebUtility.HtmlEncode(objSellYourEquipmentViewModel.objContact.Phone2.ToString()) + trEnd);
                    }
                    if (objSellYourEquipmentViewModel.objContact.Email != null)
                    {
                        sbCustomerInfo.Append(trStart + System.Net.WebUtility.HtmlEncode(objSellYourEquipmentViewModel.objContact.Email.ToString()) + trEnd);
                    }
                    if (objSellYourEquipmentViewModel.objContact.SecEmail != null)
                    {
                        sbCustomerInfo.Append(trStart + System.Net.WebUtility.HtmlEncode(objSellYourEquipmentViewModel.objContact.SecEmail.ToString()) + trEnd);
                    }
                    if (objSellYourEquipmentViewModel.objContact.Mobile != null && objSellYourEquipmentViewModel.objContact.Mobile.ToString() != string.Empty)
                    {
                        sbCustomerInfo.Append(trStart + "Cell: " + System.Net.WebUtility.HtmlEncode(objSellYourEquipmentViewModel.objContact.Mobile.ToString()) + trEnd);
                    }

                }
                // Assigned even when no rows were built, so a value left from an earlier load is
                // replaced.
                this.objSellYourEquipmentViewModel.CustomerInformation = sbCustomerInfo.ToString();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in LoadContactInfo() method of SellYourEquipment.cs", ex);
            }
        }

        /// <summary>        
        /// To get the Sell Equipment Response message Details
        /// </summary> 
        public SellYourEquipmentMessage GetSellEquipmentResponseMessageDetails(SellYourEquipmentMessage objSellYourEquipmentMessage)
        {
            // Only SellYourEquipmentMessageID is read from the argument. If no row matches, the
            // method returns null; if the query fails, the argument itself comes back unchanged.
            try
            {
                objSellYourEquipmentMessage = this.dbContext.Database.SqlQuery<SellYourEquipmentMessage>(
                    "GetSellEquipmentResponseMessageDetails @SellYourEquipmentMessageID",
                     new SqlParameter("@SellYourEquipmentMessageID", SqlDbType.Int) { Value = objSellYourEquipmentMessage.SellYourEquipmentMessageID }).ToList().SingleOrDefault();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSellEquipmentResponseMessageDetails() method of SellYourEquipment.cs", ex);
            }
            return objSellYourEquipmentMessage;
        }


        /// <summary>
        /// To Add-Update response message
        /// </summary>        
        public void AddUpdateLeadMessage(SellYourEquipmentMessage objSellYourEquipmentMessagePopup)
        {
            try
            {
                // This output parameter receives the message ID the procedure assigns. That ID is
                // copied back onto the argument, so a caller holding a new message learns its ID.
                SqlParameter passOutParameter = new SqlParameter();
                passOutParameter.ParameterName = "@SellYourEquipmentMessageIDReturn";
                passOutParameter.SqlDbType = System.Data.SqlDbType.Int;
                passOutParameter.Direction = ParameterDirection.Output;

                // SqlQuery does not execute until it is enumerated, so ToList forces execution and
                // the output parameter has a value before it is read. Null CC and BCC values are
                // sent as DBNull; the other fields are passed as they are.
                this.dbContext.Database.SqlQuery<SellYourEquipmentMessage>(
                "AddUpdateSellYourEquipmentLeadMessage @SellYourEquipmentMessageID, @Name, @Subject, @Message,  @UserID, @CCEmail, @BCCEmail, @SellYourEquipmentMessageIDReturn OUT",
                new SqlParameter("@SellYourEquipmentMessageID", SqlDbType.Int) { Value = objSellYourEquipmentMessagePopup.SellYourEquipmentMessageID },
                new SqlParameter("@Name", SqlDbType.VarChar, 2000) { Value = objSellYourEquipmentMessagePopup.Name },
                new SqlParameter("@Subject", SqlDbType.VarChar, 2000) { Value = objSellYourEquipmentMessagePopup.Subject },
                new SqlParameter("@Message", SqlDbType.Text, -1) { Value = objSellYourEquipmentMessagePopup.Message },
                new SqlParameter("@UserID", SqlDbType.UniqueIdentifier) { Value = objSellYourEquipmentMessagePopup.UserID },
                new SqlParameter("@CCEmail", SqlDbType.VarChar, 100) { Value = (object)objSellYourEquipmentMessagePopup.CCEmail ?? DBNull.Value },
                new SqlParameter("@BCCEmail", SqlDbType.VarChar, 100) { Value = (object)objSellYourEquipmentMessagePopup.BCCEmail ?? DBNull.Value },
                passOutParameter
                ).ToList();

                // The cast needs an int. A DBNull output makes it throw, the catch logs it, and
                // the argument's ID stays as it was.
                objSellYourEquipmentMessagePopup.SellYourEquipmentMessageID = (int)passOutParameter.Value;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddUpdateLeadMessage() method of SellYourEquipment.cs", ex);
            }
        }


        /// <summary>
        /// To Load default response message
        /// </summary>        
        public List<SellYourEquipmentMessage> LoadDefaultList()
        {
            // Returns an empty list, never null, when no user ID text is available or the query
            // fails.
            List<SellYourEquipmentMessage> lstDefaultMessages = new List<SellYourEquipmentMessage>();
            string strUserId = string.Empty;
            try
            {
                // The session user ID is converted to text and sent as varchar.
                strUserId = Convert.ToString(SessionValues.LoggedInUserID);
                if (strUserId != string.Empty)
                {
                    lstDefaultMessages = this.dbContext.Database.SqlQuery<SellYourEquipmentMessage>(
                   "GetUserResponseMessageDefaultListSellYourEquipment @UserID",
                    new SqlParameter("@UserID", SqlDbType.VarChar, 100) { Value = strUserId }).ToList();
                }

                return lstDefaultMessages;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in LoadDefaultList() method of SellYourEquipment.cs", ex);
                return lstDefaultMessages;
            }
        }

        /// <summary>
        /// To Delete default response message entry
        /// </summary>        
        public void DeleteDefaultMessageEntry(int SellYourEquipmentMessageID)
        {
            try
            {
                // Failures are logged and swallowed, so a caller cannot tell whether the row was
                // removed.
                this.dbContext.Database.ExecuteSqlCommand("DeleteDefaultMessageEntry @SellYourEquipmentMessageID",
               new SqlParameter("@SellYourEquipmentMessageID", SqlDbType.Int) { Value = SellYourEquipmentMessageID });
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteDefaultMessageEntry() method of SellYourEquipment.cs", ex);
            }
        }


        #region Response button click event method



        /// <summary>
        /// To process the lead
        /// </summary>        
        public SellYourEquipmentViewModel ProcessLead(string ButtonClicked, SellYourEquipmentViewModel objSellYourEquipmentViewModel)
        {
            // Handles one response button. "NoSendWithOpty" records the reply without sending
            // email and prepares an opportunity link. Any other value sends the reply email, and
            // "SendWithOpty" also prepares the link after a successful send. Feedback goes into
            // SuccessMessage or ErrorMessage on the returned model.
            int SellYourEquipmentID = 0;
            int ContactID = 0;
            string LoggedInUserEmail = string.Empty;
            try
            {
                // The IDs come from the posted model. A missing objSellYourEquipmentBE or
                // objContact throws, and the catch reports it.
                SellYourEquipmentID = objSellYourEquipmentViewModel.objSellYourEquipmentBE.SellYourEquipmentID;
                ContactID = objSellYourEquipmentViewModel.objContact.ContactID;
                // All four checks must pass: a non-empty message, a positive request ID, a
                // non-empty contact email and a positive contact ID. If any one fails, the user
                // sees the empty-response message, even when the message itself was filled in.
                if (objSellYourEquipmentViewModel.objSellYourEquipmentMessage.Message != string.Empty && SellYourEquipmentID > 0 && objSellYourEquipmentViewModel.objContact.Email != string.Empty && ContactID > 0)
                {
                    // The opportunity page receives the description and reply text through these
                    // session keys. The link carries the contact and request IDs in its query
                    // string.
                    if (ButtonClicked == "NoSendWithOpty")
                    {
                        //For creating Opportunity from contact record.
                        HttpContext.Current.Session["sellUsEqpPageDescription"] = objSellYourEquipmentViewModel.objSellYourEquipmentBE.Description;
                        HttpContext.Current.Session["sellUsEqpPageSentReply"] = objSellYourEquipmentViewModel.objSellYourEquipmentMessage.Message;
                        
                        string linkURL = ZENTEVEL.Utilities.Utility.GetWebConfigVar("SiteURL") + "Admin/Opportunity/CreateOptyFromSell?ContactID=" + objSellYourEquipmentViewModel.objContact.ContactID + "&SellYourEquipmentID=" + SellYourEquipmentID;
                        objSellYourEquipmentViewModel.SetOptyIframe = linkURL;
                        // Status 2 is saved with an empty letter because nothing is sent. The
                        // details are then reloaded, so the returned model is this instance's view
                        // model, not the posted one.
                        UpdateEquipmentRequestStatus(2, SellYourEquipmentID, string.Empty, objSellYourEquipmentViewModel.objSellYourEquipmentMessage.Message);
                        objSellYourEquipmentViewModel = GetSellYourEquipmentDetails(SellYourEquipmentID);
                    }
                    else
                    {
                        // Must run before the recipient lists are built. Besides rendering the
                        // body, it fills LoggedInUserEmail through ref, and that value becomes the
                        // sender and, when requested, a BCC recipient.
                        string SentLetterHTML = this.LoadEmailTemplate(SellYourEquipmentID, ContactID, objSellYourEquipmentViewModel, ref LoggedInUserEmail);
                        string strCCEmailAddressList = objSellYourEquipmentViewModel.objSellYourEquipmentMessage.CCEmail ?? string.Empty;
                        string strBCCEmailAddressList = objSellYourEquipmentViewModel.objSellYourEquipmentMessage.BCCEmail ?? string.Empty;
                        // The BCC list is built by appending, comma-separated: the user's own BCC
                        // text, the configured reply list, the request-form address, then the
                        // sender's email. With user BCC A, reply list B, request-form address C,
                        // and SendSeparateEmail on with sender U, the result is "A,B,C,U". With
                        // only B configured, it is "B".
                        string strBCCEmailSite = Utility.GetWebConfigVar("SellUsYourEquipmentReplyBccList");
                        if (!string.IsNullOrEmpty(strBCCEmailSite))
                        {
                            if (strBCCEmailAddressList == string.Empty)
                            {
                                strBCCEmailAddressList = strBCCEmailSite;
                            }
                            else if (strBCCEmailAddressList != string.Empty)
                            {
                                strBCCEmailAddressList = strBCCEmailAddressList + "," + strBCCEmailSite;
                            }
                        }
                        //Adding requestformemailalert address to bccaddress list
                        if (!string.IsNullOrEmpty(Utility.GetWebConfigVar("RequestFormEmailTo")))
                        {
                            if (strBCCEmailAddressList == string.Empty)
                            {
                                strBCCEmailAddressList = Utility.GetWebConfigVar("RequestFormEmailTo");
                            }
                            else if (strBCCEmailAddressList != string.Empty)
                            {
                                strBCCEmailAddressList = strBCCEmailAddressList + "," + Utility.GetWebConfigVar("RequestFormEmailTo");
                            }
                        }

                        //Sending Separate email
                        if (objSellYourEquipmentViewModel.SendSeparateEmail && !string.IsNullOrEmpty(LoggedInUserEmail))
                        {
                            if (!string.IsNullOrEmpty(strBCCEmailAddressList))
                            {
                                strBCCEmailAddressList = strBCCEmailAddressList + "," + LoggedInUserEmail;
                            }
                            else
                            {
                                strBCCEmailAddressList = LoggedInUserEmail;
                            }
                        }
                        
                        string BuyingMessage = "RE. Your Sell Equipment Request Form";
                        // The subject actually sent is the message's trimmed Subject. A null
                        // Subject throws here and ends in the catch's generic error.
                        BuyingMessage = objSellYourEquipmentViewModel.objSellYourEquipmentMessage.Subject.Trim();
                        string[] attachementsList = null;
                        // Attachments are resolved only when IncludeAttachments is set; otherwise
                        // SendMail receives null.
                        if (objSellYourEquipmentViewModel.IncludeAttachments)
                        {
                            attachementsList = GetEquipmentAttachementList(SellYourEquipmentID, objSellYourEquipmentViewModel.AllAttachments);
                        }
                        // The status and letter are saved only when SendMail reports success, so a
                        // failed send leaves the request as it was for another attempt.
                        if (Utility.SendMail(LoggedInUserEmail, objSellYourEquipmentViewModel.objContact.Email, strCCEmailAddressList, strBCCEmailAddressList, BuyingMessage, SentLetterHTML, true, attachementsList))
                        {
                            UpdateEquipmentRequestStatus(2, SellYourEquipmentID, SentLetterHTML, objSellYourEquipmentViewModel.objSellYourEquipmentMessage.Message);
                            // Reloading replaces the posted model, so SuccessMessage is set on the
                            // fresh model afterwards to survive the reload.
                            objSellYourEquipmentViewModel = GetSellYourEquipmentDetails(SellYourEquipmentID);
                            objSellYourEquipmentViewModel.SuccessMessage = "Response email sent successfully.";
                            if (ButtonClicked == "SendWithOpty")
                            {
                                //For creating Opportunity from contact record.
                                HttpContext.Current.Session["sellUsEqpPageDescription"] = objSellYourEquipmentViewModel.objSellYourEquipmentBE.Description;
                                HttpContext.Current.Session["sellUsEqpPageSentReply"] = objSellYourEquipmentViewModel.objSellYourEquipmentMessage.Message;
                                
                                string linkURL = ZENTEVEL.Utilities.Utility.GetWebConfigVar("SiteURL") + "Admin/Opportunity/CreateOptyFromSell?ContactID=" + objSellYourEquipmentViewModel.objContact.ContactID + "&SellYourEquipmentID=" + SellYourEquipmentID;
                                objSellYourEquipmentViewModel.SetOptyIframe = linkURL;
                            }
                        }
                        else
                        {
                            objSellYourEquipmentViewModel.ErrorMessage = "Mail not send,please enter valid email id.";
                        }
                    }
                }
                else
                {
                    objSellYourEquipmentViewModel.ErrorMessage = "Response text could not be empty.";
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in ProcessLead() method of SellYourEquipment.cs page. => ", ex);
                // Any exception ends here with this message, including one rethrown by
                // UpdateEquipmentRequestStatus after the email has already gone out.
                objSellYourEquipmentViewModel.ErrorMessage = "Response could not be processed, please try again.";
            }

            return objSellYourEquipmentViewModel;
        }
        /// <summary>
        /// To GetEquipmentAttachementList
        /// </summary>        
        private string[] GetEquipmentAttachementList(int SellYourEquipmentID, string AllAttachments)
        {
            // AllAttachments is a comma-separated list of names. Path.GetFileName strips any
            // directory part, so each file is looked up only in the folder set by
            // SellYourEquipmentUpload. The result keeps one slot per list item: for "a.pdf,,b.jpg"
            // with both files present, it holds the full path of a.pdf, null, then the full path
            // of b.jpg. Names whose files don't exist also stay null. A null AllAttachments throws
            // in Split, and the one-element array holding null is returned.
            string[] attachementsList = new string[1];
            try
            {
                string[] lstAttachements = AllAttachments.Split(',');
                if (lstAttachements.Length > 0)
                {
                    attachementsList = new string[lstAttachements.Length];
                    for (int i = 0; i <= lstAttachements.Length - 1; i++)
                    {
                        if (lstAttachements[i] != string.Empty)
                        {
                            string filename = Path.Combine(HttpContext.Current.Server.MapPath(Utility.GetWebConfigVar("SellYourEquipmentUpload")), Path.GetFileName(lstAttachements[i]));
                            if (File.Exists(filename))
                            {
                                attachementsList[i] = filename;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetEquipmentAttachementList() method of SellYourEquipment.cs page. => ", ex);
            }
            return attachementsList;
        }
        /// <summary>        
        /// To load email template
        /// </summary> 
        public string LoadEmailTemplate(int SellYourEquipmentID, int ContactID, SellYourEquipmentViewModel objSellYourEquipmentViewModel, ref string LoggedInUserEmail)
        {
            // Returns an empty string when SellYourEquipmentID is not positive, or when an
            // exception occurs before the template is read.
            string msgBody = string.Empty;
            try
            {
                if (SellYourEquipmentID > 0)
                {
                    // Each placeholder is replaced by plain, case-sensitive string replacement at
                    // every occurrence. A placeholder with no matching branch below, such as
                    // #CustomerDetails# when ContactID is 0, stays in the text.
                    msgBody = this.objUtil.GetEmailTemplateText("ResponseRequestHavingAttachments.html");
                    if (msgBody != string.Empty)
                    {
                        msgBody = msgBody.Replace("#SiteURL#", Utility.GetWebConfigVar("SiteURL"));
                        // These two tokens have no closing "#" and are replaced exactly as
                        // written.
                        msgBody = msgBody.Replace("#ApplicationName", "Logo");
                        msgBody = msgBody.Replace("#Logo", Utility.GetWebConfigVar("SiteURL") + "/Content/img/logo-zentevel.png");

                        if (ContactID > 0)
                        {
                            string CustomerDetails = Contact.GetCustomerDetailsText(ContactID);
                            msgBody = msgBody.Replace("#CustomerDetails#", CustomerDetails);
                        }

                        // Line breaks become <br/> so the text keeps its layout in the HTML email:
                        // "Hi\r\nThanks" becomes "Hi<br/>Thanks".
                        string strResponseText = objSellYourEquipmentViewModel.objSellYourEquipmentMessage.Message.Replace("\r\n", "<br/>");
                        msgBody = msgBody.Replace("#ResponseText#", strResponseText);
                        if ((objSellYourEquipmentViewModel.objSellYourEquipmentBE) != null)
                        {
                            msgBody = msgBody.Replace("#Description#", objSellYourEquipmentViewModel.objSellYourEquipmentBE.Description);
                            double AskingPrice = 0.00;
                            AskingPrice = Convert.ToDouble(objSellYourEquipmentViewModel.objSellYourEquipmentBE.AskingPrice);
                            msgBody = msgBody.Replace("#AskingPrice#", AskingPrice.ToString());

                            User objUser = new User();
                            // This call fills LoggedInUserEmail through ref. The lines below then
                            // read the user's first and last name from
                            // objUser.UpdateUserDetails.objUserDetails.
                            string LoginUserSignature = objUser.GetSalesProfUserDetailsSignature(SessionValues.LoggedInUserID, ref LoggedInUserEmail);
                            msgBody = msgBody.Replace("#SalesContactDetails#", LoginUserSignature);

                            // #FirstName# is replaced only when the contact has a first name;
                            // otherwise the token stays in the text.
                            if (!string.IsNullOrEmpty(objSellYourEquipmentViewModel.objContact.FirstName))
                            {
                                msgBody = msgBody.Replace("#FirstName#", objSellYourEquipmentViewModel.objContact.FirstName);
                            }

                            if (objUser.UpdateUserDetails.objUserDetails.FirstName + " " + objUser.UpdateUserDetails.objUserDetails.LastName != string.Empty)
                            {
                                msgBody = msgBody.Replace("#SalesPersonName#", objUser.UpdateUserDetails.objUserDetails.FirstName + " " + objUser.UpdateUserDetails.objUserDetails.LastName);
                            }
                        }
                    }
                    else
                    {
                        // ProcessLead sends this text as the email body.
                        msgBody = "Error: Empty Template file";
                    }
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in LoadEmailTemplate() method of SellUsYourEquipment.cs page. => ", ex);
            }

            return msgBody;

        }



        #endregion


        ////Using For Registration Process Start

        /// <summary>
        /// Using For Registration Process Start.
        /// </summary>
        public ContactViewModel contactViewModel { get; set; }

        /// <summary>
        /// To AddSellYourEquipmentAttachment
        /// </summary>
        public void AddSellYourEquipmentAttachment(int SellYourEquipmentID, string FileName)
        {
            // The same value is stored as both FileName and AttachmentName. FirstOrDefault forces
            // the procedure to run, and errors are logged, not rethrown.
            SqlParameter passOutParameter = new SqlParameter();
            try
            {
                passOutParameter.ParameterName = "ID_Return";
                passOutParameter.SqlDbType = System.Data.SqlDbType.Int;
                passOutParameter.Direction = ParameterDirection.Output;
                this.dbContext.Database.SqlQuery<ContactViewModel>("AddSellYourEquipmentAttachment @SellYourEquipmentID,@FileName, @AttachmentName, @ID_Return OUT",
                            new SqlParameter("@SellYourEquipmentID", SqlDbType.Int) { Value = SellYourEquipmentID },
                            new SqlParameter("@FileName", SqlDbType.NVarChar, 200) { Value = FileName },
                            new SqlParameter("@AttachmentName", SqlDbType.NVarChar, 200) { Value = FileName },
                            passOutParameter).FirstOrDefault();
                SellYourEquipmentID = Convert.ToInt32(passOutParameter.Value);
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddSellYourEquipmentAttachment() method of SellYourEquipment.cs page", ex);
            }
        }

        /// <summary>
        /// To AddSellYourEquipmentDetails
        /// </summary>
        public void AddSellYourEquipmentDetails(SellYourEquipment model)
        {
            // Reads the contact ID, comments and asking price from model.contactViewModel, so
            // ContactID must already be set, as AddUpdateContact leaves it. The new request ID
            // comes back in model.contactViewModel.SellYourEquipmentID.
            SqlParameter passOutParameter = new SqlParameter();
            try
            {
                passOutParameter.ParameterName = "ID_Return";
                passOutParameter.SqlDbType = System.Data.SqlDbType.Int;
                passOutParameter.Direction = ParameterDirection.Output;
                // WebSiteID is fixed at 1. SellTimeFrame is read through the lazy
                // SellYourEquipment_BE getter, so the record itself is never null, though its
                // value may still be sent as DBNull.
                this.dbContext.Database.SqlQuery<SellYourEquipment>("AddSellYourEquipment @ContactID,@Description,@AskingPrice,@WebSiteID,@SellTimeFrame, @LanguageID,@ID_Return OUT",
                           new SqlParameter("@ContactID", SqlDbType.Int) { Value = model.contactViewModel.ContactID },
                           new SqlParameter("@Description", SqlDbType.NVarChar, 200) { Value = (object)model.contactViewModel.Comments ?? DBNull.Value },
                           new SqlParameter("@AskingPrice", SqlDbType.Decimal) { Value = model.contactViewModel.AskingPrice },
                           new SqlParameter("@WebSiteID", SqlDbType.Int) { Value = 1 },
                           new SqlParameter("@SellTimeFrame", SqlDbType.NVarChar, 200) { Value = (object)model.SellYourEquipment_BE.SellTimeFrame ?? DBNull.Value },
                           new SqlParameter("@LanguageID", SqlDbType.Int) { Value = model.LanguageID },
                           passOutParameter).FirstOrDefault();
                model.contactViewModel.SellYourEquipmentID = Convert.ToInt32(passOutParameter.Value);
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddSellYourEquipmentDetails() method of SellYourEquipment.cs page", ex);
            }

        }

        //Using For Sell Process

        /// <summary>
        /// Using For Sell Process
        /// </summary>
        public IEnumerable<SelectListItem> ddSellTimeFrame
        {
            get
            {
                // A new list is built on every read. Value and Text hold the same text, so the
                // stored SellTimeFrame is the label the user picked.
                return new List<SelectListItem>
                { 
                    new SelectListItem { 
                        Value = "Immediately",                          
                        Text = "Immediately" }, 
                     new SelectListItem { 
                        Value = "15-30 Days",                          
                        Text = "15-30 Days" }, 
                    new SelectListItem { 
                        Value = "30-60 Days",                          
                        Text = "30-60 Days" }, 
                    new SelectListItem { 
                        Value = "60-90 Days",                          
                        Text = "60-90 Days" }, 
                    new SelectListItem { 
                        Value = "90+ Days",                          
                        Text = "90+ Days" }

                };
            }
        }

        public SellYourEquipmentBE SellYourEquipment_BE
        {
            get
            {
                // Creates an empty record on the first read, and again after null has been
                // assigned, so the getter never returns null.
                if (_sellYourEquipment_BE == null)
                    _sellYourEquipment_BE = new SellYourEquipmentBE();
                return _sellYourEquipment_BE;
            }
            set { _sellYourEquipment_BE = value; }
        }

        /// <summary>
        /// To AddUpdateContact
        /// </summary>
        public void AddUpdateContact(SellYourEquipment model)
        {
            try
            {
                // One procedure both inserts and updates. The view model's ContactID is sent as it
                // is, and the procedure returns the resulting contact ID and an error number.
                // Optional fields map null to DBNull; the other fields, such as FirstName, Email,
                // Phone and CreatedFrom, are passed unchanged.
                SqlParameter passOutParameter = new SqlParameter();
                passOutParameter.ParameterName = "ContactID_Return";
                passOutParameter.SqlDbType = System.Data.SqlDbType.Int;
                passOutParameter.Direction = ParameterDirection.Output;

                SqlParameter passOutParameter1 = new SqlParameter();
                passOutParameter1.ParameterName = "ErrorNo";
                passOutParameter1.SqlDbType = System.Data.SqlDbType.Int;
                passOutParameter1.Direction = ParameterDirection.Output;
                // ToList forces the procedure to run, so both output parameters are set before
                // they are read.
                this.dbContext.Database.SqlQuery<ContactViewModel>(
                 "InsertUpdateContactNew @ContactID,  @AccountID,  @WebsiteURL, @FirstName,@LastName, @Title, @Salutation, @Address1, @Address2, @City,@State, @ZipCode, @CountryID, @Email, @SecEmail, @Phone,@Phone2, @Fax, @Mobile, @IsActive, @CreatedBy, @UpdatedBy,@CreatedFrom, @LastChangedSource, @ProjectLocation, @ContactID_Return OUT,  @ErrorNo OUT ",

                new SqlParameter("@ContactID", SqlDbType.Int) { Value = model.contactViewModel.ContactID },
                new SqlParameter("@AccountID", SqlDbType.Int) { Value = model.contactViewModel.AccountID },
                new SqlParameter("@WebsiteURL", SqlDbType.NVarChar, 510) { Value = (object)model.contactViewModel.WebsiteURL ?? DBNull.Value },
                new SqlParameter("@FirstName", SqlDbType.VarChar, 200) { Value = model.contactViewModel.FirstName },
                new SqlParameter("@LastName", SqlDbType.VarChar, 250) { Value = model.contactViewModel.LastName },
                new SqlParameter("@Title", SqlDbType.VarChar, 250) { Value = (object)model.contactViewModel.Title ?? DBNull.Value },
                new SqlParameter("@Salutation", SqlDbType.NVarChar, 50) { Value = (object)model.contactViewModel.Salutation ?? DBNull.Value },
                new SqlParameter("@Address1", SqlDbType.VarChar, 1000) { Value = model.contactViewModel.Address1 },
                new SqlParameter("@Address2", SqlDbType.VarChar, 1000) { Value = (object)model.contactViewModel.Address2 ?? DBNull.Value },
                new SqlParameter("@City", SqlDbType.VarChar, 250) { Value = model.contactViewModel.City },
                new SqlParameter("@State", SqlDbType.NVarChar, 100) { Value = model.contactViewModel.State },
                new SqlParameter("@ZipCode", SqlDbType.VarChar, 50) { Value = model.contactViewModel.ZipCode },
                new SqlParameter("@CountryID", SqlDbType.Int) { Value = model.contactViewModel.CountryID },
                 new SqlParameter("@Email", SqlDbType.VarChar, 250) { Value = model.contactViewModel.Email },
                new SqlParameter("@SecEmail", SqlDbType.VarChar, 250) { Value = (object)model.contactViewModel.SecEmail ?? DBNull.Value },
                new SqlParameter("@Phone", SqlDbType.VarChar, 100) { Value = model.contactViewModel.Phone },
                new SqlParameter("@Phone2", SqlDbType.VarChar, 100) { Value = (object)model.contactViewModel.Phone2 ?? DBNull.Value },
                new SqlParameter("@Fax", SqlDbType.VarChar, 100) { Value = (object)model.contactViewModel.Fax ?? DBNull.Value },
                new SqlParameter("@Mobile", SqlDbType.VarChar, 100) { Value = (object)model.contactViewModel.Mobile ?? DBNull.Value },
                new SqlParameter("@IsActive", SqlDbType.Int) { Value = Convert.ToInt32(model.contactViewModel.IsActive) },
                new SqlParameter("@CreatedBy", SqlDbType.UniqueIdentifier) { Value = model.contactViewModel.CreatedBy },
                new SqlParameter("@UpdatedBy", SqlDbType.UniqueIdentifier) { Value = model.contactViewModel.UpdatedBy },
                new SqlParameter("@CreatedFrom", SqlDbType.VarChar, 50) { Value = model.contactViewModel.CreatedFrom },
                new SqlParameter("@LastChangedSource", SqlDbType.VarChar, 50) { Value = model.contactViewModel.LastChangedSource },
                new SqlParameter("@ProjectLocation", SqlDbType.VarChar, 50) { Value = (object)model.contactViewModel.ProjectLocation ?? DBNull.Value },
                passOutParameter,
                passOutParameter1
                ).ToList();

                // The returned ID overwrites ContactID as well as ContactID_Return, so later steps
                // such as AddSellYourEquipmentDetails use the stored contact. If a cast fails on a
                // DBNull output, the catch logs it, and only the assignments made before that cast
                // remain.
                model.contactViewModel.ErrorNo = (int)passOutParameter1.Value;
                model.contactViewModel.ContactID_Return = (int)passOutParameter.Value;
                model.contactViewModel.ContactID = (int)passOutParameter.Value;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddUpdateContact() method of Contact.cs", ex);
            }
        }


        //Using For Registration Process End

        /// <summary>
        /// To AddUpdateContactFromRequestFormV2
        /// </summary>
        public void AddUpdateContactFromRequestFormV2(SellYourEquipment objContactsBE)
        {
            try
            {
                #region Set Contact detail       

                // Fills in missing IDs before saving. An account ID of 0 is resolved from the
                // company name through Account.GetAccountID, and a contact ID of 0 is looked up by
                // name and company. AddUpdateContact then saves the contact.
                string ContactAction = Constants.CRMContactActionText[0] as string;
                Account account = new Account();
                AccountBE accountBE = new AccountBE();
                accountBE.Name = objContactsBE.contactViewModel.Company;

                accountBE.WebSiteURL = string.Empty;
                accountBE.CreatedBy = objContactsBE.contactViewModel.CreatedBy;
                accountBE.UpdatedBy = objContactsBE.contactViewModel.UpdatedBy;
                accountBE.CreatedFrom = objContactsBE.contactViewModel.CreatedFrom;
                accountBE.LastChangedSource = objContactsBE.contactViewModel.LastChangedSource;

                if ((objContactsBE.contactViewModel.AccountID == 0) && (accountBE.Name == ""))
                {
                    // The account ID is read from accountBE after GetAccountID, so that call must
                    // leave it there. An AccountID that is already non-zero skips the account
                    // lookup entirely.
                    account.GetAccountID(accountBE);
                    objContactsBE.contactViewModel.AccountID = accountBE.AccountID;
                }
                else if (objContactsBE.contactViewModel.AccountID == 0)
                {
                    account.GetAccountID(accountBE);
                    objContactsBE.contactViewModel.AccountID = accountBE.AccountID;
                }

                if (objContactsBE.contactViewModel.ContactID == 0)
                {
                    // GetContactID stores what it finds on this instance's contactViewModel, not
                    // on the argument's. That is why the next check reads this.contactViewModel
                    // and copies the ID across.
                    GetContactID(ref objContactsBE);

                }

                // When the argument is this same instance, the two view models are one object. A
                // match switches the action text to the second entry of CRMContactActionText, and
                // AddUpdateContact then sends the found ID instead of 0.
                if (contactViewModel.ContactID > 0)
                {
                    objContactsBE.contactViewModel.ContactID = this.contactViewModel.ContactID;
                    ContactAction = Constants.CRMContactActionText[1] as string;
                }

                this.AddUpdateContact(objContactsBE);

                #endregion
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddUpdateContactFromRequestFormV2() method of Contact.cs page.", ex);
            }
        }

        /// <summary>
        /// To GetContactID
        /// </summary>
        public void GetContactID(ref SellYourEquipment model)
        {
            try
            {
                // Matches on first name, last name and company, and uses only the first row. With
                // no match, contactViewModel.ContactID keeps its previous value, and the model
                // passed by ref is never reassigned.
                Contact objContact = dbContext.Database.SqlQuery<Contact>("GetCurrentContactDetailsByNameAndCompany @FirstName,@LastName, @Company",
                                   new SqlParameter("@FirstName", SqlDbType.NVarChar, 200) { Value = model.contactViewModel.FirstName },
                                   new SqlParameter("@LastName", SqlDbType.NVarChar, 200) { Value = model.contactViewModel.LastName },
                                   new SqlParameter("@Company", SqlDbType.NVarChar, 200) { Value = model.contactViewModel.Company }).FirstOrDefault();

                if (objContact != null)
                {
                    this.contactViewModel.ContactID = objContact.contact.ContactID;
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetContactID() method of Contact.cs page.", ex);
            }
        }

        /// <summary>
        /// DropDownList Classes
        /// </summary>
        public class SelectListItem
        {
            /// <summary>
            /// ddSellTimeFrame gives Value and Text the same text for every item.
            /// </summary>
            public string Value { get; set; }
            public string Text { get; set; }
        }
    }
}
