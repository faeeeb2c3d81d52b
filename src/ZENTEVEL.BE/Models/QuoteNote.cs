/*
 * A note on the quote with the given QuotationID, with its author held as a string.
 */
namespace ZENTEVEL.BE.Models
{
    public class QuoteNote
    {
        public string CreatedBy { get; set; }
        public string Notes { get; set; }
        public int QuotationID { get; set; }
    }
}
