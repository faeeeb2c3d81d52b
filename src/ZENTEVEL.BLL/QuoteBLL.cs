using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZENTEVEL.BE;
using ZENTEVEL.DAL;
using System.Data;
using System.Data.Entity;
using Utilities;
using System.Data.SqlClient;
using System.Net;
using ZENTEVEL.Utilities;
using ZENTEVEL.BE.Models;
using ZENTEVEL.BE.ViewModel;

namespace ZENTEVEL.BLL
{
    /// <summary>
    /// Stateless static facade over the quote tables: every public member is static, and the only
    /// shared state is the per-thread context field below.
    /// </summary>
    public class QuoteBLL
    {
        /// <summary>
        /// Because the field is ThreadStatic, each thread has its own slot, so two requests on
        /// different threads do not overwrite each other's context. Every method assigns a new
        /// context here inside its own using block, so after a method returns the field holds a
        /// disposed context. A nested call must therefore run after the caller's using block has
        /// closed, as InsertUpdateQuote does with its helpers.
        /// </summary>
        [ThreadStatic]
        private static ZENTEVELEntities dbContext;

        public enum RequestAssignedBy
        {
            /// <summary>
            /// Default used when no salesman was chosen.
            /// </summary>
            None = 0,
            /// <summary>
            /// Set when a salesman ID came from a selection, as in AssignSalesmanForQuote.
            /// </summary>
            DropdownSelection = 1
        }

        /// <summary>
        /// CheckIsQuoteIDAlreadyExists
        /// </summary>
        /// <param name="QuoteID"></param>
        /// <returns></returns>
        public static int CheckIsQuoteIDAlreadyExists(string QuoteID)
        {
            // Passes straight through to the data layer. GenerateQuoteID treats any result greater
            // than zero as meaning the ID is already taken.
            return QuoteDAL.CheckIsQuoteIDAlreadyExists(QuoteID);
        }

        /// <summary>
        /// Method to get customer link.
        /// </summary>
        /// <param name="email"></param>
        /// <param name="quoteID"></param>
        /// <returns></returns>
        public static string GetCustomerQuoteLink(string email, string quoteID)
        {
            // Builds the customer lookup link by concatenation: the SiteURL setting, then the
            // first-level path segment picked from Constants.QuoteLookUpFirstLevelText by the
            // LanguageID setting, then "/", the URL-formatted email, "/" and the URL-formatted
            // quote ID. A LanguageID setting that is not a valid index into that table throws
            // here, and this method has no handler.
            return Utility.GetWebConfigVar("SiteURL") + Constants.QuoteLookUpFirstLevelText[Convert.ToInt32(Utility.GetWebConfigVar("LanguageID"))] + "/" + Utility.FormatTextForURLRewrite(email) + "/" + Utility.FormatTextForURLRewrite(quoteID);
        }

        /// <summary>
        /// Save Quote items 
        /// </summary>
        /// <param name="objQuoteBE"></param>
        /// <param name="dtItems"></param>
        public static void InsertUpdateQuote(Quote objQuoteBE, DataTable dtItems)
        {
            // Saves a quote header from a Quote entity, writes the database-assigned QuotationID
            // back onto that entity, and then records a contact source when a contact is attached.
            try
            {
                // The using block disposes the context when it ends; both procedure calls below
                // share this one context.
                using (dbContext = new ZENTEVELEntities())
                {
                    // The new or existing quotation ID comes back through this output parameter.
                    // Its value can only be read after the command has fully run.
                    SqlParameter outParam = new SqlParameter();
                    outParam.ParameterName = "@QuotationID_Return";
                    outParam.SqlDbType = System.Data.SqlDbType.Int;
                    outParam.Direction = System.Data.ParameterDirection.Output;
                    // SqlQuery is lazy, so ToList is what actually executes the procedure; without
                    // it nothing would be written and the output parameter would stay empty.
                    // Nullable text and decimal fields are sent as DBNull when null. AutoQuoteLink
                    // is sent as an empty string and FollowUpDate as its Convert.ToString text, or
                    // an empty string when it has no value.
                    dbContext.Database.SqlQuery<Quote>
                    (
                        "InsertUpdateQuote @ContactID, @InterestID, @WebsiteID, @EstimateSalePrice, @EstimateCloseDate, @CustomerComments, @CRMNotes, @CcList, @QuoteID, @QuoteFrom, @QuotationID, @IsRental, @IsLease, @IsEbayLead, @IsMachineryTrader, @CreatedBy, @UpdatedBy, @LanguageID, @CoverLetter, @SalesRepresentativeComments,  @CustomerLink, @CRMStatusID, @OpportunityFunnelStageID, @Keywords, @IsMakeOfferRequest, @MakeOfferID, @IsRequestInfo, @RequestInfoID, @AutoQuoteLink, @FollowUpDate, @QuotationID_Return OUT",
                         new SqlParameter("@ContactID", System.Data.SqlDbType.Int) { Value = objQuoteBE.ContactID },
                         new SqlParameter("@InterestID", System.Data.SqlDbType.Int) { Value = objQuoteBE.InterestID },
                         new SqlParameter("@WebsiteID", System.Data.SqlDbType.Int) { Value = objQuoteBE.WebsiteID },
                         new SqlParameter("@EstimateSalePrice", System.Data.SqlDbType.Decimal) { Value = (object)objQuoteBE.EstimateSalePrice ?? DBNull.Value },
                         new SqlParameter("@EstimateCloseDate", System.Data.SqlDbType.DateTime) { Value = objQuoteBE.EstimateCloseDate },
                         new SqlParameter("@CustomerComments", System.Data.SqlDbType.NText) { Value = (object)objQuoteBE.CustomerComments ?? DBNull.Value },
                         new SqlParameter("@CRMNotes", System.Data.SqlDbType.NText) { Value = (object)objQuoteBE.CRMNotes ?? DBNull.Value },
                         new SqlParameter("@CcList", System.Data.SqlDbType.NText) { Value = (object)objQuoteBE.CcList ?? DBNull.Value },
                         new SqlParameter("@QuoteID", System.Data.SqlDbType.VarChar, 100) { Value = objQuoteBE.QuoteID },
                         new SqlParameter("@QuoteFrom", System.Data.SqlDbType.Int) { Value = objQuoteBE.QuoteFrom },
                         new SqlParameter("@QuotationID", System.Data.SqlDbType.Int) { Value = objQuoteBE.QuotationID },
                         new SqlParameter("@IsRental", System.Data.SqlDbType.Bit) { Value = objQuoteBE.IsRental },
                         new SqlParameter("@IsLease", System.Data.SqlDbType.Bit) { Value = objQuoteBE.IsLeasing },
                         new SqlParameter("@IsEbayLead", System.Data.SqlDbType.Bit) { Value = objQuoteBE.IsEbayLead },
                         new SqlParameter("@IsMachineryTrader", System.Data.SqlDbType.Bit) { Value = objQuoteBE.IsMachineryTrader },
                         new SqlParameter("@CreatedBy", System.Data.SqlDbType.UniqueIdentifier) { Value = (object)objQuoteBE.CreatedBy ?? DBNull.Value },
                         new SqlParameter("@UpdatedBy", System.Data.SqlDbType.UniqueIdentifier) { Value = objQuoteBE.UpdatedBy },
                         new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = objQuoteBE.LanguageID },
                         new SqlParameter("@CoverLetter", System.Data.SqlDbType.NText) { Value = (object)objQuoteBE.CoverLetter ?? DBNull.Value },
                         new SqlParameter("@SalesRepresentativeComments", System.Data.SqlDbType.NText) { Value = (object)objQuoteBE.SalesRepresentativeComments ?? DBNull.Value },
                         new SqlParameter("@CustomerLink", System.Data.SqlDbType.NVarChar, 500) { Value = (object)objQuoteBE.CustomerLink ?? DBNull.Value },
                         new SqlParameter("@CRMStatusID", System.Data.SqlDbType.Int) { Value = objQuoteBE.CRMStatusID },
                         new SqlParameter("@OpportunityFunnelStageID", System.Data.SqlDbType.Int) { Value = objQuoteBE.OpportunityFunnelStageID },
                         new SqlParameter("@Keywords", System.Data.SqlDbType.NVarChar, 4000) { Value = (object)objQuoteBE.Keywords ?? DBNull.Value },
                         new SqlParameter("@IsMakeOfferRequest", System.Data.SqlDbType.Bit) { Value = objQuoteBE.IsMakeOfferRequest },
                         new SqlParameter("@MakeOfferID", System.Data.SqlDbType.Int) { Value = objQuoteBE.MakeOfferID },
                         new SqlParameter("@IsRequestInfo", System.Data.SqlDbType.Bit) { Value = objQuoteBE.IsRequestInfo },
                         new SqlParameter("@RequestInfoID", System.Data.SqlDbType.Int) { Value = objQuoteBE.RequestInfoID },
                         new SqlParameter("@AutoQuoteLink", System.Data.SqlDbType.VarChar, 2000) { Value = objQuoteBE.AutoQuoteLink ?? string.Empty },
                         new SqlParameter("@FollowUpDate", System.Data.SqlDbType.VarChar, 100) { Value = objQuoteBE.FollowUpDate.HasValue ? Convert.ToString(objQuoteBE.FollowUpDate.Value) : string.Empty },
                         outParam
                    ).ToList();
                    // Copies the procedure's output into the caller's object, so after a
                    // successful call objQuoteBE.QuotationID identifies the saved row for later
                    // item and assignment calls.
                    objQuoteBE.QuotationID = Convert.ToInt32(outParam.Value);
                   

                    // A contact source row is written only when the quote is linked to a contact,
                    // meaning ContactID is greater than zero.
                    if(objQuoteBE.ContactID > 0)
                    {
                        // Output parameter for the contact source procedure; it is again read only
                        // after ToList has run the command.
                        SqlParameter srcOutParam = new SqlParameter();
                        srcOutParam.ParameterName = "@ContactSourceID_Return";
                        srcOutParam.SqlDbType = System.Data.SqlDbType.Int;
                        srcOutParam.Direction = System.Data.ParameterDirection.Output;
                        // Runs InsertContactSourceWebRequest on the same context; ToList forces
                        // execution just as it does for the header call.
                        dbContext.Database.SqlQuery<Quote>
                        (
                            "InsertContactSourceWebRequest @ContactID, @ContactSourceID_Return OUT",
                             new SqlParameter("@ContactID", System.Data.SqlDbType.Int) { Value = objQuoteBE.ContactID },
                             srcOutParam
                        ).ToList();
                        
                        int isSaved = Convert.ToInt32(srcOutParam.Value);
                    }



                }
            }
            catch (Exception ex)
            {
                // Unlike most methods here, a failure is logged and then rethrown, so callers of
                // this overload must handle the exception themselves.
                SystemMessaging.WriteToLog("Error in InsertUpdateQuote() method of QuoteBLL.cs page. => ", ex);
                throw;
            }
        }

        /// <summary>
        /// Method to save dealer details with quote.
        /// </summary>
        /// <param name="dealerId"></param>
        /// <param name="quoteId"></param>
        /// <returns></returns>
        public static int SaveDealerInformation(int dealerId, string quoteId)
        {
            // Starts at 0, so a failed call reports 0 rows affected.
            int isSaved = 0;
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // ExecuteSqlCommand returns the row count reported by the procedure. That
                    // count is passed back unchanged as the result, and any exception is logged
                    // and turned into the initial 0.
                    isSaved = dbContext.Database.ExecuteSqlCommand("SaveDealerInformation @DealerId, @QuoteId",
                         new SqlParameter("@DealerId", System.Data.SqlDbType.Int) { Value = dealerId },
                         new SqlParameter("@QuoteId", System.Data.SqlDbType.VarChar, 200) { Value = quoteId }
                    );
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in SaveDealerInformation() method of QuoteBLL.cs page. => ", ex);
            }
            return isSaved;
        }

        /// <summary>
        /// Reassigns a quotation to the salesman chosen in a selection. contactID, ReasonID and
        /// objDTItems take no part in the work below.
        /// </summary>
        public static void AssignSalesmanForQuote(int contactID, int QuotationID, string selectedSalesmanID, int ReasonID, DataTable objDTItems)
        {
            try
            {
                // The assignment source stays None unless a salesman ID was actually supplied.
                int RequestAssignedByID = (int)RequestAssignedBy.None;
                // Only a non-empty ID triggers a reassignment. A null ID also passes this test,
                // and then new Guid throws ArgumentNullException, which is logged and rethrown.
                if (selectedSalesmanID != string.Empty)
                {
                    RequestAssignedByID = (int)RequestAssignedBy.DropdownSelection;
                    // The ID string must parse as a GUID, or a FormatException is logged and
                    // rethrown. The reason value passed to the procedure is the fixed number 2.
                    ReassignWebsiteRequest(QuotationID, new Guid(selectedSalesmanID), 2, RequestAssignedByID);
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AssignSalesmanForQuote() method of QuoteBLL.aspx page.", ex);
                throw;
            }
        }

        /// <summary>
        /// Method to get salesman details.
        /// </summary>
        public static Salesman GetSalesManDetails(string quoteId)
        {
            // A blank Salesman is returned when the data-layer call throws; whatever the data
            // layer itself returns, including null, is passed through.
            Salesman objSalesman = new Salesman();
            try
            {
                // The lookup is keyed by the quote's public quote ID string, not by the numeric
                // QuotationID.
                objSalesman = QuoteDAL.GetSalesman(quoteId);
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSalesManDetails() method of QuoteBLL.cs file.", ex);
            }
            return objSalesman;
        }

        /// <summary>
        /// Method to get contact details of a quote.
        /// </summary>
        /// <param name="quoteId"></param>
        /// <returns></returns>
        public static ZENTEVEL.BE.Models.Contact GetContactDetails(string quoteId)
        {
            // A blank Contact is the fallback when the data-layer lookup throws.
            ZENTEVEL.BE.Models.Contact objContact = new ZENTEVEL.BE.Models.Contact();
            try
            {
                objContact = QuoteDAL.GetContactDetails(quoteId);
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetContactDetails() method of QuoteBLL.cs file.", ex);
            }
            return objContact;
        }

        /// <summary>
        /// Method to reassign a quote to a user.
        /// </summary>
        /// <param name="quoteId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static bool ReassignQuote(string quoteId, Guid userId)
        {
            // The result is false only when the data-layer call throws. Any completed call reports
            // true, whether or not it changed a row.
            bool IsAssigned = false;
            try
            {
                IsAssigned = true;
                QuoteDAL.ReassignQuote(quoteId, userId);
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in ReassignQuote() method of QuoteBLL.aspx page.", ex); ;
                IsAssigned = false;
            }
            return IsAssigned;
        }

        /// <summary>
        /// Method to get salesman list.
        /// </summary>
        /// <returns></returns>
        public static List<Salesman> GetSalesmanList()
        {
            // Falls back to an empty list when the data layer throws, so callers can bind to the
            // result without a null check.
            List<Salesman> salesmanList = new List<Salesman>();
            try
            {
                salesmanList = QuoteDAL.GetSalesman();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSalesman() method of QuoteBLL.cs file.", ex);
            }
            return salesmanList;
        }

        /// <summary>
        /// Method to get quote sources.
        /// </summary>
        /// <returns></returns>
        public static List<QuoteFrom> GetQuoteFrom()
        {
            // Same pattern as the salesman list: returns an empty list when the data layer fails.
            List<QuoteFrom> quoteFromList = new List<QuoteFrom>();
            try
            {
                quoteFromList = QuoteDAL.GetQuoteFrom();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetQuoteFrom() method of QuoteBLL.cs file.", ex);
            }
            return quoteFromList;
        }

        /// <summary>
        /// Reassignes a website request to the selected user (salesman).
        /// </summary>
        /// <param name="QuotationID"></param>
        /// <param name="UserID"></param>
        /// <param name="ReasonID"></param>
        /// <param name="requestAssignedBy"></param>
        public static void ReassignWebsiteRequest(int QuotationID, Guid UserID, int ReasonID, int requestAssignedBy)
        {
            // Runs the ReassignWebsiteRequest procedure with the user, quotation, reason and
            // assignment-source values. ToList forces execution because SqlQuery is deferred.
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    dbContext.Database.SqlQuery<Quote>
                    (
                        "ReassignWebsiteRequest @UserID, @QuotationID, @ReasonID, @RequestAssignedBy",
                         new SqlParameter("@UserID", System.Data.SqlDbType.UniqueIdentifier) { Value = UserID },
                         new SqlParameter("@QuotationID", System.Data.SqlDbType.Int) { Value = QuotationID },
                          new SqlParameter("@ReasonID", System.Data.SqlDbType.Int) { Value = ReasonID },                      
                         new SqlParameter("@RequestAssignedBy", System.Data.SqlDbType.Int) { Value = requestAssignedBy }
                    ).ToList();
                }
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so AssignSalesmanForQuote's own handler sees the same
                // exception and rethrows it again.
                SystemMessaging.WriteToLog("Error in ReassignWebsiteRequest() method of QuoteBLL.cs page. => ", ex);
                throw;
            }
        }

        /// <summary>
        /// GetCRMStatusList
        /// </summary>
        /// <returns></returns>
        public static List<CRMStatusBE> GetCRMStatusList()
        {
            // Pre-built empty list; it is still returned if the procedure call throws.
            List<CRMStatusBE> objCRMStatus = new List<CRMStatusBE>();

            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // The procedure takes no parameters. ToList runs it while the context is still
                    // open, because enumerating after the using block would fail on a disposed
                    // context.
                    objCRMStatus = dbContext.Database.SqlQuery<CRMStatusBE>("GetCRMStatusList").ToList();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetCRMStatusList() method of QuoteService.cs", ex);
            }
            // Guarantees a non-null list. The same null-to-empty check closes every list method in
            // this class.
            return objCRMStatus == null ? new List<CRMStatusBE>() : objCRMStatus;
        }

        /// <summary>
        /// GetOpportunityFunnelStageList
        /// </summary>
        /// <returns></returns>
        public static List<OpportunityFunnelStageBE> GetOpportunityFunnelStageList()
        {
            // Empty list returned on failure, as with the other lookup lists.
            List<OpportunityFunnelStageBE> objFunnelStages = new List<OpportunityFunnelStageBE>();

            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // Reads every funnel stage through the GetFunnelStage procedure and
                    // materialises them inside the using block.
                    objFunnelStages = dbContext.Database.SqlQuery<OpportunityFunnelStageBE>("GetFunnelStage").ToList();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetOpportunityFunnelStageList() method of QuoteService.cs", ex);
            }
            return objFunnelStages == null ? new List<OpportunityFunnelStageBE>() : objFunnelStages;
        }

        /// <summary>
        /// GetInterestTypeList
        /// </summary>
        /// <returns></returns>
        public static List<QuoteInterestType> GetInterestTypeList()
        {
            // Empty list returned on failure.
            List<QuoteInterestType> interestTypes = new List<QuoteInterestType>();

            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // Parameterless procedure mapped onto QuoteInterestType rows.
                    interestTypes = dbContext.Database.SqlQuery<QuoteInterestType>("GetInterestTypeList").ToList();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetInterestTypeList() method of QuoteService.cs", ex);
            }
            return interestTypes == null ? new List<QuoteInterestType>() : interestTypes;
        }

        /// <summary>
        /// GetQuotationDetails
        /// </summary>
        /// <param name="QuotationID"></param>
        /// <returns></returns>
        public static Quote GetQuotationDetails(int QuotationID, int LanguageID)
        {
            // The blank Quote is what callers get only when an exception occurs.
            Quote objQuote = new Quote();
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // FirstOrDefault replaces the pre-built object. When the procedure returns no
                    // row the result becomes null, so callers must handle both null and a blank
                    // Quote.
                    objQuote = dbContext.Database.SqlQuery<Quote>
                                ("GetQuotationDetails @QuotationID, @LanguageID",
                                new SqlParameter("@QuotationID", System.Data.SqlDbType.Int) { Value = QuotationID },
                                new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = LanguageID })
                                .FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetQuotationDetails() method of QuoteService.cs", ex);
            }
            // Null when no row matched, a blank Quote on error, otherwise the first row for that
            // QuotationID and language.
            return objQuote;
        }

        /// <summary>
        /// Loads the contact through the Contact helper by setting the ID on its contact model and
        /// calling GetContactDetails. The result is never null: a non-positive ID, or a load that
        /// leaves contact null, yields a new empty ContactViewModel.
        /// </summary>
        public static ContactViewModel GetCotactDetails(int contactID)
        {
            ContactViewModel cotactDetails = null;
            Contact contactObj = new Contact();
            // Zero and negative IDs skip the load entirely.
            if (contactID > 0)
            {
                contactObj.contact.ContactID = contactID;
                contactObj.GetContactDetails();
                cotactDetails = contactObj.contact;
            }
            // Falls back to an empty view model, so callers such as SendQuoteEmailtoCustomer can
            // read properties without a null check.
            return cotactDetails == null ? new ContactViewModel() : cotactDetails;
        }

        /// <summary>
        /// SaveQuote
        /// </summary>
        /// <param name="quoteDetails"></param>
        /// <returns></returns>
        public static bool SaveQuote(QuoteViewModel quoteDetails)
        {
            #region Set Quote Default Values          

            // Fills in server-side defaults on the view model before saving. The caller's object
            // is changed in place, so these values remain visible after the call.
            bool isSaved = false;
            // The website, creator and updater values always come from configuration and session,
            // overwriting anything the caller set.
            quoteDetails.Quote.WebsiteID = Utility.GetWebsiteID();
            quoteDetails.Quote.CreatedBy = SessionValues.LoggedInUserID;
            quoteDetails.Quote.UpdatedBy = SessionValues.LoggedInUserID;
            // A QuoteFrom of 0 is treated as unset and becomes 1; any other value is kept. For
            // example, 3 stays 3 and 0 becomes 1.
            quoteDetails.Quote.QuoteFrom = quoteDetails.Quote.QuoteFrom != 0 ? quoteDetails.Quote.QuoteFrom : 1;
            // The language always comes from the default-language utility, and the same value is
            // passed to InsertUpdateQuote below.
            quoteDetails.Quote.LanguageID = Utility.DefaultLanguateID();
            // An existing quotation (QuotationID > 0) is sent with the quote ID "0". A new one
            // gets a freshly generated ID, which is unique at the time it is checked.
            quoteDetails.Quote.QuoteID = (quoteDetails.Quote.QuotationID > 0) ? "0" : GenerateQuoteID();
            // The link is built from whichever QuoteID was just set, so for an update it is built
            // from "0". It needs ContactDetails to be non-null, and GetCustomerQuoteLink can
            // throw, with no handler here.
            quoteDetails.Quote.CustomerLink = GetCustomerQuoteLink(quoteDetails.ContactDetails.Email, quoteDetails.Quote.QuoteID);

            #endregion

            //SaveQuote
            isSaved = InsertUpdateQuote(quoteDetails, Utility.DefaultLanguateID());

            // True only when InsertUpdateQuote reports both a saved header and a non-zero
            // QuotationID.
            return isSaved;
        }

        /// <summary>
        /// Insert Update Requote
        /// </summary>
        /// <param name="quoteDetails"></param>
        /// <returns></returns>
        public static bool InsertUpdateQuote(QuoteViewModel quoteDetails, int languageID)
        {
            // Rows affected by the header procedure; the final true or false depends only on this
            // count.
            int isSaved = 0;
            int newQuotationID = 0;
            // InputOutput parameter that starts at 0. The procedure writes the real QuotationID
            // into it, and 0 left behind is treated as failure below.
            SqlParameter outParam = new SqlParameter();
            outParam.ParameterName = "QuotationID_Return";
            outParam.SqlDbType = System.Data.SqlDbType.Int;
            outParam.Value = newQuotationID;
            outParam.Direction = System.Data.ParameterDirection.InputOutput;
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // ExecuteSqlCommand runs immediately, so no ToList is needed. Unlike the Quote
                    // overload, a null EstimateSalePrice is sent as 0 rather than DBNull, and the
                    // language comes from the argument rather than the quote.
                    isSaved = dbContext.Database.ExecuteSqlCommand("InsertUpdateQuote @ContactID, @InterestID, @WebsiteID, @EstimateSalePrice, @EstimateCloseDate, @CustomerComments, @CRMNotes, @CcList, @QuoteID, @QuoteFrom, @QuotationID, @IsRental, @IsLease, @IsEbayLead, @IsMachineryTrader, @CreatedBy, @UpdatedBy, @LanguageID, @CoverLetter, @SalesRepresentativeComments, @CustomerLink, @CRMStatusID, @OpportunityFunnelStageID, @Keywords, @IsMakeOfferRequest, @MakeOfferID, @IsRequestInfo, @RequestInfoID, @AutoQuoteLink, @FollowUpDate, @QuotationID_Return OUT",
                         new SqlParameter("@ContactID", System.Data.SqlDbType.Int) { Value = quoteDetails.Quote.ContactID },
                         new SqlParameter("@InterestID", System.Data.SqlDbType.Int) { Value = quoteDetails.Quote.InterestID },
                         new SqlParameter("@WebsiteID", System.Data.SqlDbType.Int) { Value = quoteDetails.Quote.WebsiteID },
                         new SqlParameter("@EstimateSalePrice", System.Data.SqlDbType.Decimal) { Value = quoteDetails.Quote.EstimateSalePrice.HasValue ? quoteDetails.Quote.EstimateSalePrice.Value : 0 },
                         new SqlParameter("@EstimateCloseDate", System.Data.SqlDbType.DateTime) { Value = quoteDetails.Quote.EstimateCloseDate },
                         new SqlParameter("@CustomerComments", System.Data.SqlDbType.NText) { Value = (object)quoteDetails.Quote.CustomerComments ?? DBNull.Value },
                         new SqlParameter("@CRMNotes", System.Data.SqlDbType.NText) { Value = (object)quoteDetails.Quote.CRMNotes ?? DBNull.Value },
                         new SqlParameter("@CcList", System.Data.SqlDbType.NText) { Value = (object)quoteDetails.Quote.CcList ?? DBNull.Value },
                         new SqlParameter("@QuoteID", System.Data.SqlDbType.VarChar, 100) { Value = quoteDetails.Quote.QuoteID },
                         new SqlParameter("@QuoteFrom", System.Data.SqlDbType.Int) { Value = quoteDetails.Quote.QuoteFrom },
                         new SqlParameter("@QuotationID", System.Data.SqlDbType.Int) { Value = quoteDetails.Quote.QuotationID },
                         new SqlParameter("@IsRental", System.Data.SqlDbType.Bit) { Value = quoteDetails.Quote.IsRental },
                         new SqlParameter("@IsLease", System.Data.SqlDbType.Bit) { Value = quoteDetails.Quote.IsLeasing },
                         new SqlParameter("@IsEbayLead", System.Data.SqlDbType.Bit) { Value = quoteDetails.Quote.IsEbayLead },
                         new SqlParameter("@IsMachineryTrader", System.Data.SqlDbType.Bit) { Value = quoteDetails.Quote.IsMachineryTrader },
                         new SqlParameter("@CreatedBy", System.Data.SqlDbType.UniqueIdentifier) { Value = (object)quoteDetails.Quote.CreatedBy ?? DBNull.Value },
                         new SqlParameter("@UpdatedBy", System.Data.SqlDbType.UniqueIdentifier) { Value = quoteDetails.Quote.UpdatedBy },
                         new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languageID },
                         new SqlParameter("@CoverLetter", System.Data.SqlDbType.NText) { Value = (object)quoteDetails.Quote.CoverLetter ?? DBNull.Value },
                         new SqlParameter("@SalesRepresentativeComments", System.Data.SqlDbType.NText) { Value = (object)quoteDetails.Quote.SalesRepresentativeComments ?? DBNull.Value },
                         new SqlParameter("@CustomerLink", System.Data.SqlDbType.NVarChar, 500) { Value = (object)quoteDetails.Quote.CustomerLink ?? DBNull.Value },
                         new SqlParameter("@CRMStatusID", System.Data.SqlDbType.Int) { Value = quoteDetails.Quote.CRMStatusID },
                         new SqlParameter("@OpportunityFunnelStageID", System.Data.SqlDbType.Int) { Value = quoteDetails.Quote.OpportunityFunnelStageID },
                         new SqlParameter("@Keywords", System.Data.SqlDbType.NVarChar, 4000) { Value = (object)quoteDetails.Quote.Keywords ?? DBNull.Value },
                         new SqlParameter("@IsMakeOfferRequest", System.Data.SqlDbType.Bit) { Value = quoteDetails.Quote.IsMakeOfferRequest },
                         new SqlParameter("@MakeOfferID", System.Data.SqlDbType.Int) { Value = quoteDetails.Quote.MakeOfferID },
                         new SqlParameter("@IsRequestInfo", System.Data.SqlDbType.Bit) { Value = quoteDetails.Quote.IsRequestInfo },
                         new SqlParameter("@RequestInfoID", System.Data.SqlDbType.Int) { Value = quoteDetails.Quote.RequestInfoID },
                         new SqlParameter("@AutoQuoteLink", System.Data.SqlDbType.VarChar, 2000) { Value = quoteDetails.Quote.AutoQuoteLink ?? string.Empty },
                        new SqlParameter("@FollowUpDate", System.Data.SqlDbType.VarChar, 100) { Value = quoteDetails.Quote.FollowUpDate.HasValue ? Convert.ToString(quoteDetails.Quote.FollowUpDate.Value) : string.Empty },
                         outParam);

                    // Copies the output into the view model so that the item and estimate steps
                    // below, and the caller, work with the saved ID.
                    quoteDetails.Quote.QuotationID = (outParam != null) ? Convert.ToInt32(outParam.Value) : 0;
                }

                // Stops early with false when no ID came back, so no contact source or items are
                // written for a header that was not saved.
                if(quoteDetails.Quote.QuotationID == 0)
                {
                    return false;
                }

                int parentQuotationID = 0;
                // Runs after the header's using block has closed, because the helper reassigns the
                // shared context field. A linked contact (ContactID > 0) gets a contact source
                // row.
                if(quoteDetails.Quote.ContactID > 0 )
                {
                    InsertContactSourceWebRequest(quoteDetails);
                }
                

                if (quoteDetails.Quote.QuotationID > 0)
                {
                    // Replaces the whole item set. InsertQuoteItems deletes all existing items
                    // first, so passing null or an empty list leaves the quotation with no items.
                    InsertQuoteItems(quoteDetails.QuoteItems, languageID, (quoteDetails.Quote.QuotationID));

                    if (quoteDetails.QuoteItems != null && quoteDetails.QuoteItems.Count > 0)
                    {
                        foreach (QuoteItem quoteItem in quoteDetails.QuoteItems)
                        {
                            if (parentQuotationID > 0)  //If letter requote
                            {
                                AddCatSubcatFromQuote(quoteDetails.ContactDetails.ContactID, quoteItem.ItemID);
                            }
                        }
                    }

                    //Update the est sales amount for the quote with the total quote item value
                    if (quoteDetails.Quote.EstimateSalePrice == null)
                    {
                        // Runs only when the user left the estimate empty. The procedure
                        // recomputes it from the saved items, so it must come after
                        // InsertQuoteItems; a price the user entered is left alone.
                        UpdateEstSalesForQuote(quoteDetails.Quote.QuotationID);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors in any step are logged but not rethrown. Items or the estimate can
                // therefore be partly saved while the method still returns true, because the
                // result depends only on the header row count.
                SystemMessaging.WriteToLog("Error in InsertUpdateQuote() method of QuoteServices.cs", ex);
            }
            // Any positive row count from the header procedure counts as saved; 0 and negative
            // counts do not.
            if (isSaved > 0)
            { return true; }
            else
            { return false; }

        }

        /// <summary>
        /// InsertQuoteItems
        /// </summary>
        /// <param name="QuoteItems"></param>
        /// <param name="languageID"></param>
        /// <param name="QuotationID"></param>
        public static void InsertQuoteItems(List<QuoteItem> QuoteItems,
                                            int languageID, int QuotationID)
        {
            //Delete old records if any
            DeleteAllItemsOfQuotation(QuotationID);

            // Reached only after DeleteAllItemsOfQuotation has cleared the quotation, so the items
            // inserted below form the complete new set.
            if (QuoteItems != null && QuoteItems.Count > 0)
            {
                if (QuoteItems != null && QuoteItems.Count > 0)
                {
                    foreach (QuoteItem item in QuoteItems)
                    {
                        // One procedure call, with its own context, per item, in list order. The
                        // item's own ItemDesc is passed as the description, and a failure on one
                        // item is logged inside InsertQuoteItem without stopping the rest.
                        InsertQuoteItem(item, QuotationID, languageID, item.ItemDesc);
                    }
                }
            }
        }

        /// <summary>
        /// DeleteQuote
        /// </summary>
        /// <param name="quotationID"></param>
        /// <returns></returns>
        public static bool DeleteQuote(int quotationID)
        {
            // Row count from the delete procedure; it stays 0 when the call throws.
            int isDeleted = 0;
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // Deletion is carried out by the DeleteQuote procedure, keyed by the numeric
                    // QuotationID.
                    isDeleted = dbContext.Database.ExecuteSqlCommand("DeleteQuote @QuotationID",
                         new SqlParameter("@QuotationID", System.Data.SqlDbType.Int) { Value = quotationID }
                    );
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteQuote() method of QuoteBLL.cs", ex);
            }
            // True when at least one row was reported affected; a missing quotation or a failure
            // gives false.
            if (isDeleted > 0)
            { return true; }
            else
            { return false; }
        }

        /// <summary>
        /// QuoteStatusUpdateOnNoQuote
        /// </summary>
        /// <param name="quotationID"></param>
        /// <returns></returns>
        public static bool UpdateQuoteStatusOnNoQuote(int quotationID)
        {
            // Holds the affected-row count of the status update.
            int isDeleted = 0;
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // The procedure updates the status for the given quotation; only its row count
                    // is used here.
                    isDeleted = dbContext.Database.ExecuteSqlCommand("UpdateQuoteStatusOnNoQuote @QuotationID",
                         new SqlParameter("@QuotationID", System.Data.SqlDbType.Int) { Value = quotationID }
                    );
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in UpdateQuoteStatusOnNoQuote() method of QuoteBLL.cs", ex);
            }
            // Same rule as DeleteQuote: a positive count means success.
            if (isDeleted > 0)
            { return true; }
            else
            { return false; }
        }

        /// <summary>
        /// Method to generate quote ID.
        /// </summary>
        /// <returns></returns>
        public static string GenerateQuoteID()
        {
            // "0" is what callers receive if ID generation throws. SaveQuote would then save with
            // QuoteID "0".
            string returnText = "0";
            try
            {
                bool isIDExists = true;
                int randomID = 0;
                // Retries until a candidate is not found in the database, so the loop ends only on
                // the first unused ID or on an exception.
                while (isIDExists)
                {
                    // The random value from the utility must convert to Int32; a value that does
                    // not fit throws, and the exception is logged and ends the loop.
                    randomID = Convert.ToInt32(Utility.GenerateRandomID());
                    var quoteID = new StringBuilder();
                    // Each candidate is the SiteInitial setting followed by the random number. For
                    // a prefix "AB" and a random value 4821, the candidate is "AB4821".
                    quoteID.Append(Utility.GetWebConfigVar("SiteInitial"));
                    quoteID.Append(randomID);
                    int exists = QuoteDAL.CheckIsQuoteIDAlreadyExists(quoteID.ToString());
                    // A positive count means the ID is taken, so the loop draws a new random
                    // number.
                    if (exists > 0)
                    {
                        isIDExists = true;
                    }
                    else
                    {
                        // Free ID found; it is stored for return and the loop exits. Another
                        // writer could still claim the same ID between this check and the insert.
                        returnText = quoteID.ToString();
                        isIDExists = false;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GenerateQuoteID() method of QuoteService.cs page. => ", ex);
            }
            return returnText;
        }

        /// <summary>
        /// InsertContactSourceWebRequest
        /// </summary>
        /// <param name="quoteDetails"></param>
        /// <returns></returns>
        private static int InsertContactSourceWebRequest(QuoteViewModel quoteDetails)
        {
            // Rows affected by the contact source insert, returned to InsertUpdateQuote, which
            // does not use it.
            int isSaved = 0;
            int newContactSourceID = 0;
            try
            {

                using (dbContext = new ZENTEVELEntities())
                {
                    // InputOutput parameter seeded with 0 that receives the new contact source ID.
                    // The method reports only the row count, not this ID.
                    SqlParameter outParam = new SqlParameter();
                    outParam.ParameterName = "ContactSourceID_Return";
                    outParam.SqlDbType = System.Data.SqlDbType.Int;
                    outParam.Value = newContactSourceID;
                    outParam.Direction = System.Data.ParameterDirection.InputOutput;

                    // Runs immediately through ExecuteSqlCommand with the quote's ContactID, in
                    // its own context opened after the caller's context was disposed.
                    isSaved = dbContext.Database.ExecuteSqlCommand("InsertContactSourceWebRequest @ContactID, @ContactSourceID_Return OUT",
                         new SqlParameter("@ContactID", System.Data.SqlDbType.Int) { Value = quoteDetails.Quote.ContactID },
                         outParam
                         );
                }

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in InsertContactSourceWebRequest() method of StaticPageService.cs", ex);
            }
            // 0 when the procedure failed or reported no rows.
            return isSaved;

        }

        /// <summary>
        /// UpdateEstSalesForQuote
        /// </summary>
        /// <param name="QuotationID"></param>
        /// <returns></returns>
        public static int UpdateEstSalesForQuote(int QuotationID)
        {
            // Row count of the estimate update, or 0 after a logged failure.
            int isSaved = 0;

            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // Recalculation is left to the UpdateEstSalesForQuote procedure; this method
                    // only supplies the QuotationID.
                    isSaved = dbContext.Database.ExecuteSqlCommand("UpdateEstSalesForQuote @QuotationID",
                         new SqlParameter("@QuotationID", System.Data.SqlDbType.Int) { Value = QuotationID }
                    );
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in UpdateEstSalesForQuote() method of QuoteService.cs page. => ", ex);
            }
            return isSaved;
        }

        /// <summary>
        /// AddCatSubcatFromQuote
        /// </summary>
        /// <param name="contactID"></param>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public static int AddCatSubcatFromQuote(int contactID, string itemID)
        {
            // Row count from the category procedure, or 0 when the call fails.
            int isSaved = 0;
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // itemID is a string but is bound as an Int parameter, so it is converted when
                    // the command runs. A non-numeric ID fails at that point, is logged, and the
                    // method returns 0.
                    isSaved = dbContext.Database.ExecuteSqlCommand("AddCatSubcatFromQuote @ContactID, @APMOBJECTID",
                         new SqlParameter("@ContactID", System.Data.SqlDbType.Int) { Value = contactID },
                         new SqlParameter("@APMOBJECTID", System.Data.SqlDbType.Int) { Value = itemID }
                    );
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddCatSubcatFromQuote() method of QuoteService.cs page. => ", ex);
            }
            return isSaved;
        }
        #region :: Quote items ::

        /// <summary>
        /// InsertQuoteItem
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static int InsertQuoteItem(QuoteItem item, int QuotationID, int languageID, string ItemDesc)
        {
            // Initialised to 0 and returned as the method result.
            int returnID = 0;

            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    int newQuoteItemID = 0;
                    // InputOutput parameter seeded with 0 that the procedure fills with the new
                    // quote item ID.
                    SqlParameter outParam = new SqlParameter();
                    outParam.ParameterName = "QuoteItemID_Return";
                    outParam.SqlDbType = System.Data.SqlDbType.Int;
                    outParam.Value = newQuoteItemID;
                    outParam.Direction = System.Data.ParameterDirection.InputOutput;

                    // Inserts one item row for the given quotation and language. A null
                    // description or note is sent as DBNull, and ItemID is limited to 50
                    // characters by the parameter size.
                    dbContext.Database.ExecuteSqlCommand("InsertQuoteItem @QuotationID, @ItemID, @QuotePrice, @LanguageID, @ItemDesc, @ItemNote, @QuoteItemID_Return OUT",
                         new SqlParameter("@QuotationID", System.Data.SqlDbType.Int) { Value = QuotationID },
                         new SqlParameter("@ItemID", System.Data.SqlDbType.NVarChar, 50) { Value = item.ItemID },
                         new SqlParameter("@QuotePrice", System.Data.SqlDbType.Decimal) { Value = item.QuotePrice },
                         new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languageID },
                         new SqlParameter("@ItemDesc", System.Data.SqlDbType.NText) { Value = (object)item.ItemDesc ?? DBNull.Value },
                         new SqlParameter("@ItemNote", System.Data.SqlDbType.NText) { Value = (object)item.ItemNote ?? DBNull.Value },
                         outParam

                    );
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in InsertQuoteItem() method of QuoteService.cs page. => ", ex);
            }
            return returnID;
        }

        /// <summary>
        /// GetQuoteItems
        /// </summary>
        /// <param name="QuotationID"></param>
        /// <returns></returns>
        public static List<QuoteItem> GetQuoteItems(int QuotationID)
        {
            // Empty list returned if the query throws.
            List<QuoteItem> objQuoteItems = new List<QuoteItem>();
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // Materialised inside the using block, since the context is disposed right
                    // after.
                    objQuoteItems = dbContext.Database.SqlQuery<QuoteItem>
                                ("GetQuoteItems @QuotationID",
                                new SqlParameter("@QuotationID", System.Data.SqlDbType.Int) { Value = QuotationID })
                                .ToList();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetQuoteItems() method of QuoteService.cs", ex);
            }
            // Never null for callers.
            return objQuoteItems == null ? new List<QuoteItem>() : objQuoteItems;
        }

        /// <summary>
        /// Method to delete Quote Items
        /// </summary>
        /// <returns></returns>
        public static int DeleteAllItemsOfQuotation(int QuotationID)
        {
            // Row count of deleted items. A quotation with no items gives 0, which is not treated
            // as an error anywhere in this class.
            int isSaved = 0;
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // Removes every item of the quotation; InsertQuoteItems relies on this to
                    // replace rather than add to the item set.
                    isSaved = dbContext.Database.ExecuteSqlCommand("DeleteAllItemsOfQuotation @QuotationID",
                         new SqlParameter("@QuotationID", System.Data.SqlDbType.Int) { Value = QuotationID }
                    );
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteAllItemsOfQuotation() method of QuoteService.cs", ex);
            }
            return isSaved;
        }
        #endregion :: Quote items ::

        /// <summary>
        /// Add all the items selected in the Item List page to the session var
        /// </summary>
        public static bool AddSelectedItems(string APMObjectIDs, ref string itemsNotAvailable, ref string itemsAlreadyExists)
        {
            // Adds each requested ID that the stock query recognises to the admin quote held in
            // the session. It reports, through the two ref strings, the IDs not found and those
            // already in the basket, each as comma-separated text. It returns true if at least one
            // item was added.
            bool isItemAdded = false;
            StringBuilder ItemsIDNotAvailable = new StringBuilder();
            // Built comma-separated, with no leading comma: the first ID is appended alone and
            // later ones with a "," before them.
            StringBuilder ParsedItemIDsOfAlreadyAdded = new StringBuilder();  // ITEMID ITEMIDs that are already added to quote
            try
            {
                string[] arrItemList;
                // Turns the raw input into a quoted list for the procedure and also returns the
                // split IDs. For example, " A1, B2" gives "'A1','B2'" and the array {"A1"," B2"},
                // which is trimmed when compared.
                string parsedItemIDs = GetItemIDsPassToStoreProcedure(APMObjectIDs, out arrItemList);  //Get parse item IDs

                //Get Items available for quote
                List<QuoteItem> items = GetStockItemDetailsForQuotations(parsedItemIDs);

                // When the stock query returns nothing, every requested ID is reported as not
                // available in the else branch.
                if (items != null && items.Count > 0)
                {
                    bool isItemIDAvailableForQuote = false;
                    // Each requested ID is checked against every returned item in turn; the
                    // comparison trims both sides and is case-sensitive.
                    for (int i = 0; i < arrItemList.Count(); i++)
                    {
                        isItemIDAvailableForQuote = false;
                        foreach (QuoteItem item in items)
                        {

                            if (arrItemList[i].ToString().Trim() == item.ItemID.ToString().Trim())
                            {
                                // A match marks the ID as known, even when it is already in the
                                // basket, so it is not reported as missing.
                                isItemIDAvailableForQuote = true;
                                if (!(SessionValues.IsItemExistsInAdminQuote(item.ItemID)))
                                {
                                    // The session basket is keyed by ItemID. The break stops
                                    // scanning for this requested ID once it has been added.
                                    SessionValues.AddItemToAdminQuote(item.ItemID, item);
                                    isItemAdded = true;
                                    break;
                                }
                                else
                                {
                                    // Only reached when the item is already in the basket. Because
                                    // there is no break on this path, a duplicate item row in the
                                    // query result would append the same ID more than once.
                                    ParsedItemIDsOfAlreadyAdded.Append(
                                        ParsedItemIDsOfAlreadyAdded.Length == 0 ? item.ItemID : "," + item.ItemID);

                                }
                            }
                        }
                        if (!isItemIDAvailableForQuote)
                        {
                            // The requested ID matched no returned item, so it goes into the
                            // not-available list, for example "C3" or ",C3".
                            ItemsIDNotAvailable.Append(ItemsIDNotAvailable.Length == 0 ? arrItemList[i].Trim() : "," + arrItemList[i].Trim());
                        }
                    }
                }
                else
                {
                    // Strips the quotes from the parsed list, so "'A1','B2'" becomes "A1,B2" with
                    // no spaces. That is slightly different from the trimmed per-ID format used
                    // above.
                    ItemsIDNotAvailable.Append(parsedItemIDs.Replace("'", "").ToString().Trim());
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddSelectedItems() method of QuoteBLL.cs page.", ex);
            }
            // The ref outputs are always assigned, even after an exception, so callers get
            // whatever was collected up to the failure.
            itemsAlreadyExists = ParsedItemIDsOfAlreadyAdded.ToString();
            itemsNotAvailable = ItemsIDNotAvailable.ToString();
            return isItemAdded;
        }

        /// <summary>
        /// Add all the items selected in the Item List page to the session var
        /// </summary>
        public static bool AddSelectedItemsToWebCat(string APMObjectIDs, ref string itemsNotAvailable, ref string itemsAlreadyExists)
        {
            // Same flow as AddSelectedItems, but the session basket checked and filled is the web
            // catalogue quote instead of the admin quote.
            bool isItemAdded = false;
            StringBuilder ItemsIDNotAvailable = new StringBuilder();
            StringBuilder ParsedItemIDsOfAlreadyAdded = new StringBuilder();  // ITEMID ITEMIDs that are already added to quote
            try
            {
                string[] arrItemList;
                // Same parsing step: a quoted list for the procedure and the split array for the
                // comparisons.
                string parsedItemIDs = GetItemIDsPassToStoreProcedure(APMObjectIDs, out arrItemList);  //Get parse item IDs

                //Get Items available for quote
                List<QuoteItem> items = GetStockItemDetailsForQuotations(parsedItemIDs);

                // No stock rows means every requested ID is reported as not available.
                if (items != null && items.Count > 0)
                {
                    bool isItemIDAvailableForQuote = false;
                    for (int i = 0; i < arrItemList.Count(); i++)
                    {
                        isItemIDAvailableForQuote = false;
                        foreach (QuoteItem item in items)
                        {

                            // Trimmed, case-sensitive match between the requested ID and a
                            // returned item.
                            if (arrItemList[i].ToString().Trim() == item.ItemID.ToString().Trim())
                            {
                                isItemIDAvailableForQuote = true;
                                if (!(SessionValues.IsItemExistsInWebCatQuote(item.ItemID)))
                                {
                                    // Added to the web catalogue basket under its ItemID; the
                                    // break moves on to the next requested ID.
                                    SessionValues.AddItemToWebCatQuote(item.ItemID, item);
                                    isItemAdded = true;
                                    break;
                                }
                                else
                                {
                                    // Already in the web catalogue basket, so it is reported as
                                    // already added, with a comma between entries.
                                    ParsedItemIDsOfAlreadyAdded.Append(
                                        ParsedItemIDsOfAlreadyAdded.Length == 0 ? item.ItemID : "," + item.ItemID);

                                }
                            }
                        }
                        if (!isItemIDAvailableForQuote)
                        {
                            // Appended only when no returned item matched this requested ID.
                            ItemsIDNotAvailable.Append(ItemsIDNotAvailable.Length == 0 ? arrItemList[i].Trim() : "," + arrItemList[i].Trim());
                        }
                    }
                }
                else
                {
                    // Quotes are removed from the whole parsed list to form the not-available
                    // text.
                    ItemsIDNotAvailable.Append(parsedItemIDs.Replace("'", "").ToString().Trim());
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddSelectedItems() method of QuoteBLL.cs page.", ex);
            }
            // Both ref outputs are written before returning, whatever path was taken.
            itemsAlreadyExists = ParsedItemIDsOfAlreadyAdded.ToString();
            itemsNotAvailable = ItemsIDNotAvailable.ToString();
            return isItemAdded;
        }

        /// <summary>
        /// GetItemIDsPassToStoreProcedure
        /// </summary>
        /// <param name="APMObjectIDs"></param>
        /// <param name="arrItemList"></param>
        /// <returns></returns>
        private static string GetItemIDsPassToStoreProcedure(string APMObjectIDs, out string[] arrItemList)
        {
            // Builds a SQL-literal style list: each ID is trimmed, any single quote inside it is
            // doubled, and it is wrapped in quotes, with commas between entries. For example,
            // "A1,O'B" becomes "'A1','O''B'".
            string parsedItemIDs = string.Empty;
            // Only non-empty input is trimmed. Empty input splits into one empty entry, so the
            // result is "''".
            string tempAPMObjectID = !string.IsNullOrEmpty(APMObjectIDs) ? APMObjectIDs.Trim() : APMObjectIDs;
            arrItemList = tempAPMObjectID.Split(',');
            // Split always returns at least one element, so this check always holds.
            if (arrItemList.Count() > 0)
            {
                for (int i = 0; i < arrItemList.Count(); i++)
                {
                    // A comma follows every entry except the last: the test i + 1 == Count picks
                    // out the final element.
                    parsedItemIDs = parsedItemIDs + "'" + arrItemList[i].ToString().Trim().Replace("'", "''") + (i + 1 == arrItemList.Count() ? "'" : "',");
                }
            }
            return parsedItemIDs;
        }

        /// <summary>
        /// GetStockItemDetailsForQuotations
        /// </summary>
        /// <param name="APMObjectIDs"></param>
        /// <returns></returns>
        public static List<QuoteItem> GetStockItemDetailsForQuotations(string APMObjectIDs)
        {
            // Empty list returned if the procedure call fails.
            List<QuoteItem> objQuoteItems = new List<QuoteItem>();
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // The whole quoted ID list is passed as one VarChar(2000) value, so longer
                    // lists are cut off at 2000 characters by the parameter size.
                    objQuoteItems = dbContext.Database.SqlQuery<QuoteItem>
                                ("GetStockItemDetailsForQuotations @ObjectID",
                                new SqlParameter("@ObjectID", System.Data.SqlDbType.VarChar, 2000) { Value = APMObjectIDs })
                                .ToList();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetStockItemDetailsForQuotations() method of QuoteService.cs", ex);
            }
            return objQuoteItems == null ? new List<QuoteItem>() : objQuoteItems;
        }
        /// <summary>
        /// GetNoteList
        /// </summary>
        /// <param name="quotationID"></param>
        /// <returns></returns>
        public static List<QuoteNote> GetNoteList(int quotationID)
        {
            // Returned empty when the query fails.
            List<QuoteNote> NoteList = new List<QuoteNote>();
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // Loads the notes for one quotation through the GetNoteList procedure.
                    NoteList = dbContext.Database.SqlQuery<QuoteNote>
                                ("GetNoteList @QuotationID",
                                new SqlParameter("@QuotationID", System.Data.SqlDbType.Int) { Value = quotationID })
                                .ToList();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetNoteListForQuote() method of QuoteService.cs", ex);
            }
            return NoteList == null ? new List<QuoteNote>() : NoteList;
        }

        /// <summary>
        /// AddQuotationNote
        /// </summary>
        /// <returns></returns>
        public static bool AddQuotationNote(QuoteNote quoteNote)
        {
            // A note attached to a non-positive QuotationID is rejected without touching the
            // database.
            if (quoteNote != null && quoteNote.QuotationID <= 0)
            {
                return false;
            }
            int isSaved = 0;

            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // The note text is sent as NVarChar(max), since size -1 means max. CreatedBy
                    // must be a GUID string: a null or malformed value throws here, is logged, and
                    // gives false.
                    isSaved = dbContext.Database.ExecuteSqlCommand("AddQuotationNote @QuotationID, @note, @UserID",
                         new SqlParameter("@QuotationID", System.Data.SqlDbType.Int) { Value = quoteNote.QuotationID },
                         new SqlParameter("@note", System.Data.SqlDbType.NVarChar, -1) { Value = quoteNote.Notes },
                         new SqlParameter("@UserID", System.Data.SqlDbType.UniqueIdentifier) { Value = new Guid(quoteNote.CreatedBy) }
                    );
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddQuotationNote() method of QuoteBLL.cs", ex);
            }
            // True only if the procedure reported at least one affected row.
            if (isSaved > 0)
            { return true; }
            else
            { return false; }
        }

        /// <summary>
        /// GetQuotationsListForContact
        /// </summary>
        /// <param name="LanguageID"></param>
        /// <param name="ContactID"></param>
        /// <returns></returns>
        public static List<Quote> GetQuotationsListForContact(int LanguageID, int ContactID)
        {
            // Empty list returned on failure.
            List<Quote> quotes = new List<Quote>();
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // Every quotation for the contact in the given language, materialised before
                    // the context closes.
                    quotes = dbContext.Database.SqlQuery<Quote>("GetQuotationsListForContact @LanguageID, @ContactID",
                        new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = LanguageID },
                        new SqlParameter("@ContactID", System.Data.SqlDbType.Int) { Value = ContactID }).ToList();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetQuotationsListForContact() method of QuoteBLL.cs", ex);
            }
            return quotes == null ? new List<Quote>() : quotes;
        }

        /// <summary>
        /// GetProcessedQuotationsList
        /// </summary>
        /// <param name="LanguageID"></param>
        /// <param name="UserID"></param>
        /// <param name="SearchText"></param>
        /// <param name="Date"></param>
        /// <param name="sortExpression"></param>
        /// <param name="sortDirection"></param>
        /// <param name="View"></param>
        /// <param name="IsEBAYLead"></param>
        /// <param name="interestID"></param>
        /// <param name="crmStatus"></param>
        /// <param name="pageIndex"></param>
        /// <param name="quoteFrom"></param>
        /// <returns></returns>
        public static List<Quote> GetProcessedQuotationsList(int LanguageID, Guid UserID, string SearchText, string Date, string sortExpression, string sortDirection, int View, bool IsEBAYLead, int interestID, int crmStatus, int pageIndex, int quoteFrom, int? SpecialistsID, bool isPizzaQuote)
        {
            // Empty list returned on failure.
            List<Quote> quotes = new List<Quote>();
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // Sends the filter, sort and paging arguments straight to the procedure, in
                    // the order its parameter list expects. The search, date and sort texts are
                    // bound as parameters rather than joined into the command string.
                    quotes = dbContext.Database.SqlQuery<Quote>("GetProcessedQuotationsList @LanguageID, @UserID, @SearchText,@Date,@sortExpression, @newSortOrder, @View, @IsEBAYLead, @InterestID, @crmStatus, @PageIndex, @QuoteFrom, @SpecialistsID, @IsPizzaQuote",
                        new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = LanguageID },
                        new SqlParameter("@UserID", System.Data.SqlDbType.UniqueIdentifier) { Value = UserID },
                        new SqlParameter("@SearchText", System.Data.SqlDbType.NVarChar, 1000) { Value = SearchText },
                        new SqlParameter("@Date", System.Data.SqlDbType.NVarChar, 1000) { Value = Date },
                        new SqlParameter("@sortExpression", System.Data.SqlDbType.NVarChar, 1000) { Value = sortExpression },
                        new SqlParameter("@newSortOrder", System.Data.SqlDbType.NVarChar, 30) { Value = sortDirection },
                        new SqlParameter("@View", System.Data.SqlDbType.Int) { Value = View },
                        new SqlParameter("@IsEBAYLead", System.Data.SqlDbType.Bit) { Value = IsEBAYLead},
                        new SqlParameter("@InterestID", System.Data.SqlDbType.Int) { Value = interestID},
                        new SqlParameter("@crmStatus", System.Data.SqlDbType.Int) { Value = crmStatus},
                        new SqlParameter("@PageIndex", System.Data.SqlDbType.Int) { Value = pageIndex },
                        new SqlParameter("@QuoteFrom", System.Data.SqlDbType.Int) { Value = quoteFrom },
                        new SqlParameter("@SpecialistsID", System.Data.SqlDbType.Int) { Value = (object)SpecialistsID ?? DBNull.Value }
                        ,
                        new SqlParameter("@IsPizzaQuote", System.Data.SqlDbType.Int) { Value = isPizzaQuote }).ToList();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetProcessedQuotationsList() method of QuoteBLL.cs", ex);
            }
            return quotes == null ? new List<Quote>() : quotes;
        }

        /// <summary>
        /// Get Quotations List
        /// </summary>
        /// <returns></returns>
        public static List<Quote> GetQuotationsListForView(Guid userID, int languageID, int status, int view, bool isEBAYLead, int quoteFrom, int specialistsID)
        {
            // Empty list returned on failure.
            List<Quote> quotes = new List<Quote>();
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // Builds the deferred query; nothing runs until ToList below.
                    var result = dbContext.Database.SqlQuery<Quote>("GetQuotationsListForView @UserID,@LanguageID, @Status, @View, @IsEBAYLead, @QuoteFrom,@SpecialistsID",
                        new SqlParameter("@UserID", System.Data.SqlDbType.UniqueIdentifier) { Value = userID },
                        new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languageID },
                            new SqlParameter("@Status", System.Data.SqlDbType.Int) { Value = status },
                            new SqlParameter("@View", System.Data.SqlDbType.Int) { Value = view },
                            new SqlParameter("@IsEBAYLead", System.Data.SqlDbType.Bit) { Value = isEBAYLead },
                        new SqlParameter("@QuoteFrom", System.Data.SqlDbType.Int) { Value = quoteFrom },
                        new SqlParameter("@SpecialistsID", System.Data.SqlDbType.Int) { Value = specialistsID });

                    // Executes the query while the context is still open, which the using block
                    // requires.
                    quotes = result.ToList();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetQuotationsListForAdminForView() method of QuoteBLL.cs", ex);
            }
            return quotes == null ? new List<Quote>() : quotes;
        }


        /// <summary>
        /// Get Quotations List for admin for 
        /// </summary>
        /// <returns></returns>
        public static List<Quote> GetQuotationsListForAdminForView(int LanguageID, int Status, int View, bool IsEBAYLead, int QuoteFrom)
        {
            // Empty list returned on failure.
            List<Quote> quotes = new List<Quote>();
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // Same filters as GetQuotationsListForView, but without a user or specialist
                    // argument.
                    quotes = dbContext.Database.SqlQuery<Quote>("GetQuotationsListForAdminForView @LanguageID, @Status, @View, @IsEBAYLead, @QuoteFrom",
                        new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = LanguageID },
                        new SqlParameter("@Status", System.Data.SqlDbType.Int) { Value = Status },
                        new SqlParameter("@View", System.Data.SqlDbType.Int) { Value = View },
                        new SqlParameter("@IsEBAYLead", System.Data.SqlDbType.Bit) { Value = IsEBAYLead },
                        new SqlParameter("@QuoteFrom", System.Data.SqlDbType.Int) { Value = QuoteFrom }).ToList();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetQuotationsListForAdminForView() method of QuoteBLL.cs", ex);
            }
            return quotes == null ? new List<Quote>() : quotes;
        }

        /// <summary>
        /// Get pizza quotations list
        /// </summary>
        /// <param name="LanguageID"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public static List<Quote> GetPizzaQuotationsList(int LanguageID, QuoteListViewModel model)
        {
            // Empty list returned on failure.
            List<Quote> quotes = new List<Quote>();
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // The status, view, lead-source flag and source values come from the list view
                    // model rather than from separate arguments.
                    quotes = dbContext.Database.SqlQuery<Quote>("GetPizzaQuotationsList @LanguageID, @Status, @View, @IsEBAYLead, @QuoteFrom",
                        new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = LanguageID },
                        new SqlParameter("@Status", System.Data.SqlDbType.Int) { Value = model.QuoteStatusID },
                        new SqlParameter("@View", System.Data.SqlDbType.Int) { Value = model.View },
                        new SqlParameter("@IsEBAYLead", System.Data.SqlDbType.Bit) { Value = model.IsEbayLead },
                        new SqlParameter("@QuoteFrom", System.Data.SqlDbType.Int) { Value = model.QuoteFrom }).ToList();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetQuotationsListForAdminForView() method of QuoteBLL.cs", ex);
            }
            return quotes == null ? new List<Quote>() : quotes;
        }

        /// <summary>
        /// UpdateQuoteStatusOnSend
        /// </summary>
        /// <param name="QuotationID"></param>
        /// <returns></returns>
        public static int UpdateQuoteStatusOnSend(int QuotationID)
        {
            // Row count from the status update, or 0 after a logged failure.
            int isSaved = 0;

            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // Marks the quotation through the UpdateQuoteStatusOnSend procedure; any
                    // status change is carried out there.
                    isSaved = dbContext.Database.ExecuteSqlCommand("UpdateQuoteStatusOnSend @QuotationID",
                         new SqlParameter("@QuotationID", System.Data.SqlDbType.Int) { Value = QuotationID }
                    );
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in UpdateQuoteStatusOnSend() method of QuoteService.cs page. => ", ex);
            }
            return isSaved;
        }

        /// <summary>
        /// SendQuoteEmailtoCustomer
        /// </summary>
        /// <param name="QuotationID"></param>
        /// <param name="ContactID"></param>
        /// <param name="LanguageID"></param>
        /// <param name="QuoteID"></param>
        /// <param name="EmailCcList"></param>
        /// <returns></returns>
        public static bool SendQuoteEmailtoCustomer(int QuotationID, int ContactID, int LanguageID, string QuoteID, string EmailCcList)
        {
            // Stays false unless SendMail returns without throwing.
            bool isSent = false;
            // Rendered before the try block, but GetSendQuoteEmailHTML catches its own errors, so
            // this call returns text or an empty string rather than throwing.
            string EmailText = GetSendQuoteEmailHTML(QuotationID, ContactID, LanguageID, true);
            string sendTo = string.Empty;
            // The configured MailFrom address is the default sender; a logged-in user's email
            // replaces it below.
            string sendFrom = Utility.GetWebConfigVar("MailFrom");
            string subject = "Your Quote Request " + QuoteID + " From ZENTEVEL Food Equipment Group.";
            string mailCC = string.Empty;

            try
            {
                // An empty body, for example when QuotationID is not positive, means no mail is
                // sent.
                if (EmailText != string.Empty)
                {
                    //get contact details
                    ContactViewModel cntObj = QuoteBLL.GetCotactDetails(ContactID);
                    if (cntObj != null)
                    {
                        // GetCotactDetails never returns null, so the recipient is the contact's
                        // email, or whatever an empty view model holds.
                        sendTo = cntObj.Email;
                    }

                    if (SessionValues.LoggedInUserID.ToString() != string.Empty)
                    {
                        // The session user's email becomes the sender only when it is not null.
                        if (SessionValues.UserEmail != null)
                            sendFrom = SessionValues.UserEmail;
                    }
                    if (sendTo != string.Empty)
                    {
                        // The email goes to the contact, with the caller's CC list and the
                        // EmailBcc1 setting as BCC. The last argument marks the body as HTML.
                        Utility.SendMail(sendFrom, sendTo, EmailCcList, Utility.GetWebConfigVar("EmailBcc1"), subject, EmailText, true);
                        isSent = true;
                    }
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in SendQuoteEmailtoCustomer() method of QuoteBLL.cs page. => ", ex);
            }
            return isSent;
        }

        /// <summary>
        /// GetSendQuoteEmailHTML
        /// </summary>
        /// <param name="QuotationID"></param>
        /// <param name="ContactID"></param>
        /// <param name="LanguageID"></param>
        /// <param name="SendingEmail"></param>
        /// <returns></returns>
        public static string GetSendQuoteEmailHTML(int QuotationID, int ContactID, int LanguageID, bool SendingEmail)
        {
            // Empty until a template is loaded; still empty if QuotationID is not positive.
            string EmailText = string.Empty;
            string EmailSubject = string.Empty;
            string EmailCcList = string.Empty;
            try
            {
                if (QuotationID > 0)
                {
                    Utility utility = new Utility();

                    // Loads the SendQuote.html template, then replaces the placeholder tokens in
                    // it step by step.
                    EmailText = utility.GetEmailTemplateText("SendQuote.html");

                    if (EmailText != string.Empty)
                    {
                        string ContactName = string.Empty;
                        string ContactEmail = string.Empty;
                        string SalesmanImg = string.Empty;
                        string SalesmanName = string.Empty;

                        // Contact and salesman data are looked up only for a positive ContactID;
                        // otherwise those tokens are replaced with empty strings.
                        if (ContactID > 0)
                        {
                            ContactViewModel cntDetails = QuoteBLL.GetCotactDetails(ContactID);
                            SalesManDetailsForContact objSalesmn = QuoteBLL.GetSalesManDetailsForContact(ContactID);
                            if (cntDetails != null && cntDetails.ContactID > 0)
                            {
                                // The contact name is HTML-encoded because it goes into the HTML
                                // body. The email is kept raw, since it is only used to build the
                                // lookup link.
                                ContactName = WebUtility.HtmlEncode(cntDetails.FirstName + " " + cntDetails.LastName);
                                ContactEmail = cntDetails.Email;
                            }
                            if (objSalesmn != null)
                            {
                                SalesmanImg = objSalesmn.Image;
                                SalesmanName = objSalesmn.SalesmanName;
                            }
                        }

                        // Replaces the tokens exactly as spelled here. The salesman image path
                        // goes through GetUserProfileImage, with an empty string when that returns
                        // null.
                        EmailText = EmailText.Replace("#ContactName#", ContactName)
                                             .Replace("#SalesmanImage", Utility.GetUserProfileImage(SalesmanImg)??"")
                                            .Replace("#SalesmanName", SalesmanName);

                        // The quote link and the sales contact block are filled in only for a
                        // positive language.
                        if (LanguageID > 0)
                        {
                            string QuoteLink = string.Empty;
                            Quote quote = QuoteBLL.GetQuotationDetails(QuotationID, LanguageID);
                            if (quote != null)
                            {
                                string customerLink = string.Empty;

                                // Quotes whose QuoteFrom is 1 and that already have an
                                // AutoQuoteLink use that stored link; all others get a link built
                                // from the contact email and quote ID.
                                if (quote.QuoteFrom == 1 && !string.IsNullOrEmpty(quote.AutoQuoteLink))
                                {
                                    customerLink = quote.AutoQuoteLink;
                                }
                                else
                                {
                                    customerLink = GetCustomerQuoteLink(ContactEmail, quote.QuoteID);
                                }

                                // The link is wrapped in a bold anchor that opens in a new window
                                // and replaces #QuoteLookUpLink#.
                                QuoteLink = QuoteLink + "<a target='_blank' href='" + customerLink + "'><b>View Your Quote Now</b></a>";
                                EmailText = EmailText.Replace("#QuoteLookUpLink#", QuoteLink);
                                if (quote.CreatedBy != null)
                                {
                                    // The sales contact block comes from the quote's creator. If
                                    // CreatedBy is null, the #SalesContactDetails# token is left
                                    // in the text.
                                    if (!string.IsNullOrEmpty(quote.CreatedBy.ToString()))
                                    {
                                        ZENTEVEL.BE.ViewModel.GetUserDetails userDetails = User.GetUserDetailsObject(quote.CreatedBy.Value);
                                        string SalesDetails = string.Empty;

                                        // Builds the block line by line: name, then the title if
                                        // present, a mailto link, then the phone if present,
                                        // joined with <br>.
                                        SalesDetails = SalesDetails + userDetails.FirstName + "  " + userDetails.LastName;

                                        if (!string.IsNullOrEmpty(userDetails.Title))
                                        {
                                            SalesDetails = SalesDetails + "<br>" + userDetails.Title;
                                        }
                                        SalesDetails = SalesDetails + "<br> <a href=\"mailto:" + userDetails.Email + "\" >" + userDetails.Email + "</a>";
                                        if (!string.IsNullOrEmpty(userDetails.Phone))
                                        {
                                            SalesDetails = SalesDetails + "<br>Phone: " + userDetails.Phone;
                                        }

                                        EmailText = EmailText.Replace("#SalesContactDetails#", SalesDetails);
                                    }
                                }
                            }
                        }


                        // The logo URL is SiteURL followed by the CompanyLogoImage setting, and it
                        // is filled in whenever the template was not empty.
                        EmailText = EmailText.Replace("#SiteImageURL#", Utility.GetWebConfigVar("SiteURL") + Utility.GetWebConfigVar("CompanyLogoImage"));
                    }
                    else
                    {
                        // An empty template yields this fixed message as the body.
                        EmailText = "Error: Empty Template file";
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and whatever text had been built so far is returned.
                SystemMessaging.WriteToLog("Error in GetSendQuoteEmailHTML() method of QuoteBLL.cs page. => ", ex);
            }
            return EmailText;
        }

        /// <summary>
        /// GetSalesManDetailsForContact
        /// </summary>
        /// <param name="contactID"></param>
        /// <returns></returns>
        public static SalesManDetailsForContact GetSalesManDetailsForContact(int contactID)
        {
            // The result is never null: no row, or an error, gives a blank object.
            SalesManDetailsForContact objSalesman = new SalesManDetailsForContact();
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // FirstOrDefault takes the first row the procedure returns for the contact.
                    objSalesman = dbContext.Database.SqlQuery<SalesManDetailsForContact>
                                ("GetSalesManDetailsForContact @ContactID",
                                new SqlParameter("@ContactID", System.Data.SqlDbType.Int) { Value = contactID })
                                .FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetInterestStageCountsForSalesman() method of QuoteService.cs", ex);
            }
            // A null from FirstOrDefault becomes a new blank object.
            return objSalesman == null ? new SalesManDetailsForContact() : objSalesman;
        }

        /// <summary>
        /// GetInterestStageCountsForSalesman
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public static List<QuoteInterestType> GetInterestStageCountsForSalesman(Guid userID,bool isFromPizzaMaster=false)
        {
            // Empty list returned on failure.
            List<QuoteInterestType> Interests = new List<QuoteInterestType>();
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // The bit flag defaults to false when callers omit it.
                    Interests = dbContext.Database.SqlQuery<QuoteInterestType>
                                ("GetInterestStageCountsForSalesman @SalesmanUserID, @IsFromPizzaMaster",
                                new SqlParameter("@SalesmanUserID", System.Data.SqlDbType.UniqueIdentifier) { Value = userID },
                                new SqlParameter("@IsFromPizzaMaster", System.Data.SqlDbType.Bit) { Value = isFromPizzaMaster })
                                .ToList();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetInterestStageCountsForSalesman() method of QuoteService.cs", ex);
            }
            return Interests == null ? new List<QuoteInterestType>() : Interests;
        }

        /// <summary>
        /// get user salesman quotes status
        /// </summary>
        /// <returns></returns>
        public static List<UserSalesQuoteModel> GetSalesUsersAssignments(bool isPizzaQuote=false)
        {
            // Empty list returned on failure.
            List<UserSalesQuoteModel> salesAssignments = new List<UserSalesQuoteModel>();
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // Calls GetUsers_SalesQuotes with the bit flag, which defaults to false.
                    salesAssignments = dbContext.Database.SqlQuery<UserSalesQuoteModel>
                                ("GetUsers_SalesQuotes @IsPizzaQuote",
                                new SqlParameter("@IsPizzaQuote", System.Data.SqlDbType.Bit) { Value = isPizzaQuote }).
                                ToList();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSalesUsersAssignments() method of QuoteService.cs", ex);
            }
            return salesAssignments == null ? new List<UserSalesQuoteModel>() : salesAssignments;
        }

        /// <summary>
        /// Build the customer details text used in the no quote email
        /// </summary>
        /// <param name="contactDetails">Contact Details</param>
        /// <returns></returns>
        public static string GetCustomerDetailsText(ContactViewModel contactDetails)
        {
            // Builds an HTML block of the contact's details, encoding every field. Null input
            // gives an empty string.
            string strContactDetailsText = string.Empty;
            if (contactDetails != null)
            {
                string customerFullName = string.Empty;
                // The name is built from whichever parts exist. With only a last name, the result
                // starts with a space.
                if (!string.IsNullOrEmpty(contactDetails.FirstName))
                {
                    customerFullName = WebUtility.HtmlEncode(contactDetails.FirstName);
                }

                if (!string.IsNullOrEmpty(contactDetails.LastName))
                {
                    customerFullName = customerFullName + " " + WebUtility.HtmlEncode(contactDetails.LastName);
                }

                strContactDetailsText = customerFullName;

                if (!string.IsNullOrEmpty(contactDetails.Company))
                {
                    strContactDetailsText = strContactDetailsText + "<br>" + WebUtility.HtmlEncode(contactDetails.Company);
                }
                if (!string.IsNullOrEmpty(contactDetails.Address1))
                {
                    strContactDetailsText = strContactDetailsText + "<br>" + WebUtility.HtmlEncode(contactDetails.Address1);
                }
                // City, state and zip share one line. For city C, state S and zip Z the line reads
                // "<br>C, S - Z".
                if (!string.IsNullOrEmpty(contactDetails.City))
                {
                    strContactDetailsText = strContactDetailsText + "<br>" + WebUtility.HtmlEncode(contactDetails.City) + ", ";
                }
                // The state is appended with no line break, so when the city is missing it lands
                // on the same line as the address or company.
                if (!string.IsNullOrEmpty(contactDetails.State))
                {
                    strContactDetailsText = strContactDetailsText + WebUtility.HtmlEncode(contactDetails.State) + " - ";
                }
                if (!string.IsNullOrEmpty(contactDetails.ZipCode))
                {
                    strContactDetailsText = strContactDetailsText + WebUtility.HtmlEncode(contactDetails.ZipCode);
                }
                if (!string.IsNullOrEmpty(contactDetails.Country))
                {
                    strContactDetailsText = strContactDetailsText + "<br>" + WebUtility.HtmlEncode(contactDetails.Country);
                }
                // Phone and email each get their own line when present; empty fields add nothing.
                if (!string.IsNullOrEmpty(contactDetails.Phone))
                {
                    strContactDetailsText = strContactDetailsText + "<br>Phone: " + WebUtility.HtmlEncode(contactDetails.Phone);
                }
                if (!string.IsNullOrEmpty(contactDetails.Email))
                {
                    strContactDetailsText = strContactDetailsText + "<br>" + WebUtility.HtmlEncode(contactDetails.Email);
                }
            }
            return strContactDetailsText;
        }



        /// <summary>
        /// Method to get no quote email text.
        /// </summary>
        /// <param name="quoteDetails"></param>
        /// <param name="responseText"></param>
        /// <param name="salesProfesionalEmail"></param>
        /// <returns></returns>
        public static string GetNoQuoteEmailText(QuoteViewModel quoteDetails, string responseText, ref string salesProfesionalEmail)
        {
            // An empty or null template skips every replacement and is returned as-is.
            string emailText = Utility.GetInstance().GetEmailTemplateText("NoQuoteLetter.html");
            if (!string.IsNullOrEmpty(emailText))
            {
                emailText = emailText.Replace("#SiteURL#", Utility.GetWebConfigVar("SiteURL"));
                // The customer block is filled only when contact details exist; otherwise the
                // #CustomerDetails# token remains.
                if (quoteDetails.ContactDetails != null)
                {
                    string contactDetailsText = GetCustomerDetailsText(quoteDetails.ContactDetails);
                    emailText = emailText.Replace("#CustomerDetails#", contactDetailsText);
                }
                //Method to handle new paragraph.
                string reponse = responseText;
                // Windows line breaks in the typed response become <br/> tags. The response is not
                // HTML-encoded, and a null response throws here with no handler.
                string strResponse = reponse.Replace("\r\n", "<br/>");

                emailText = emailText.Replace("#ResponseText#", strResponse);
                // The customer's own comments are HTML-encoded before being inserted.
                emailText = emailText.Replace("#CustomerComments#", WebUtility.HtmlEncode(quoteDetails.Quote.CustomerComments));

                // Fills the sales professional block from the logged-in user; the same call writes
                // that user's email into the ref argument.
                string salesProfCntDetails = User.GetSalesProfUserDetailsText(SessionValues.LoggedInUserID, ref salesProfesionalEmail);
                emailText = emailText.Replace("#SalesContactDetails#", salesProfCntDetails);

                // The #FirstName# token is replaced only when a first name exists, so otherwise it
                // stays in the text.
                if (quoteDetails.ContactDetails != null && !string.IsNullOrEmpty(quoteDetails.ContactDetails.FirstName))
                {
                    emailText = emailText.Replace("#FirstName#", WebUtility.HtmlEncode(quoteDetails.ContactDetails.FirstName));
                }
                // The sales person token is replaced only when the session holds a non-empty name.
                if (!string.IsNullOrEmpty(SessionValues.SalesPersonName__))
                {
                    emailText = emailText.Replace("#SalesPersonName#", SessionValues.SalesPersonName__);
                }
            }
            return emailText;
        }

        /// <summary>
        /// GetQuotationDetails For Customer
        /// </summary>
        /// <param name="QuoteID"></param>
        /// <returns></returns>
        public static Quote GetQuotationDetailsBasedOnQuoteID(string QuoteID, int LanguageID)
        {
            // Blank Quote returned on error; FirstOrDefault can replace it with null when no row
            // matches.
            Quote objQuote = new Quote();
            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // Looks the quotation up by its public quote ID string rather than by the
                    // numeric key, in the given language.
                    objQuote = dbContext.Database.SqlQuery<Quote>
                                ("GetQuotationDetailsByQuoteID @QuoteID, @LanguageID",
                                new SqlParameter("@QuoteID", System.Data.SqlDbType.NVarChar, 100) { Value = QuoteID },
                                new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = LanguageID })
                                .FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetQuotationDetails() method of QuoteService.cs", ex);
            }
            return objQuote;
        }

        /// <summary>
        /// Adds one product to the website quote basket in the session, using the default language
        /// and the given category and subcategory.
        /// </summary>
        public static bool AddSelectedWebsiteItems(string APMObjectIDs, int SubCategoryIDs, int CategoryIDs, ref string itemsNotAvailable, ref string itemsAlreadyExists)
        {
            bool isItemAdded = false;
            StringBuilder ItemsIDAlreadyAdded = new StringBuilder();
            try
            {
                ProductServices service = new ProductServices();
                // Looks up the product through ProductServices; a null result means the item is
                // not available.
                ItemDetails itemDetils = service.GetProductDetails(Utility.DefaultLanguateID(), SubCategoryIDs, CategoryIDs, APMObjectIDs);
                if (itemDetils != null)
                {
                    // The basket is keyed by APMOBJECTID, so an item already present is not added
                    // again.
                    if (!(SessionValues.IsItemExistsInWebsiteQuote(itemDetils.APMOBJECTID)))
                    {
                        SessionValues.AddItemToWebsiteQuote(itemDetils.APMOBJECTID, itemDetils);
                        isItemAdded = true;
                    }
                    else
                    {
                        isItemAdded = false;
                        // The raw input string is reported back unchanged as already present.
                        itemsAlreadyExists = APMObjectIDs;
                    }
                }
                else
                {
                    // The ref outputs are set only on these two paths; on success both keep their
                    // incoming values.
                    itemsNotAvailable = APMObjectIDs;
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddSelectedItems() method of QuoteBLL.cs page.", ex);
            }
            // True only when a new item was added to the basket.
            return isItemAdded;
        }

        /// <summary>
        /// UpdateQuoteLookUpFlag
        /// </summary>
        /// <param name="QuotationID"></param>
        /// <returns></returns>
        public static int UpdateQuoteLookUpFlag(int QuotationID)
        {
            // Row count from the flag update, or 0 after a logged failure.
            int isSaved = 0;

            try
            {
                using (dbContext = new ZENTEVELEntities())
                {
                    // Sets the lookup flag for the quotation through the UpdateQuoteLookUpFlag
                    // procedure; only the row count comes back.
                    isSaved = dbContext.Database.ExecuteSqlCommand("UpdateQuoteLookUpFlag @QuotationID",
                         new SqlParameter("@QuotationID", System.Data.SqlDbType.Int) { Value = QuotationID }
                    );
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in UpdateQuoteLookUpFlag() method of QuoteService.cs page. => ", ex);
            }
            return isSaved;
        }

        /// <summary>
        /// Method to get Contact Information.
        /// </summary>
        /// <param name="contactID"></param>
        /// <returns></returns>
        public static ZENTEVEL.BE.Models.Contact GetContactInformation(int contactID)
        {
            // Blank Contact returned when the data-layer lookup throws.
            ZENTEVEL.BE.Models.Contact objContact = new ZENTEVEL.BE.Models.Contact();
            try
            {
                // Keyed by the numeric contact ID, unlike GetContactDetails, which takes a quote
                // ID.
                objContact = QuoteDAL.GetContactInformation(contactID);
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetContactInformation() method of QuoteBLL.cs file.", ex);
            }
            return objContact;
        }

    }
}
