/*
 * Holds the status, source, view and eBay-lead settings for a list of quotes.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class QuoteListViewModel
    {
        public bool IsEbayLead { get; set; }
        public int QuoteStatusID { get; set; }
        public int View { get; set; }
        public int QuoteFrom { get; set; }
    }
}
