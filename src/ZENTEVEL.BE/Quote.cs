/*
 * Holds one quote request: its contact, website and language, lead-source flags, CRM status and
 * funnel stage, estimates, comments, links, keywords and audit user IDs. QuoteViewModel wraps one
 * together with contact details and item lines.
 */
using System;

namespace ZENTEVEL.BE
{
    public class Quote
    {
        public string AutoQuoteLink { get; set; }
        public string CRMNotes { get; set; }
        public int CRMStatusID { get; set; }
        public string CcList { get; set; }
        public int ContactID { get; set; }
        public string CoverLetter { get; set; }
        public Guid? CreatedBy { get; set; }
        public string CustomerComments { get; set; }
        public string CustomerLink { get; set; }
        /// <summary>
        /// EstimateCloseDate is not nullable, so an unset close date holds DateTime.MinValue, while
        /// FollowUpDate can be null.
        /// </summary>
        public DateTime EstimateCloseDate { get; set; }
        public decimal? EstimateSalePrice { get; set; }
        public int InterestID { get; set; }
        public bool IsEbayLead { get; set; }
        public bool IsLeasing { get; set; }
        public bool IsMachineryTrader { get; set; }
        public bool IsMakeOfferRequest { get; set; }
        public bool IsRental { get; set; }
        public bool IsRequestInfo { get; set; }
        public string Keywords { get; set; }
        public int LanguageID { get; set; }
        public int MakeOfferID { get; set; }
        public int OpportunityFunnelStageID { get; set; }
        /// <summary>
        /// QuotationID is an int separate from the string QuoteID, and QuoteNote links to a quote
        /// by this int.
        /// </summary>
        public int QuotationID { get; set; }
        public int QuoteFrom { get; set; }
        public string QuoteID { get; set; }
        public int RequestInfoID { get; set; }
        public string SalesRepresentativeComments { get; set; }
        public Guid UpdatedBy { get; set; }
        public int WebsiteID { get; set; }
        public DateTime? FollowUpDate { get; set; }
    }
}
