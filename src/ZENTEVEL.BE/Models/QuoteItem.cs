/*
 * One line of a quote: a string item ID, description, note and decimal quoted price.
 */
namespace ZENTEVEL.BE.Models
{
    public class QuoteItem
    {
        public string ItemDesc { get; set; }
        public string ItemID { get; set; }
        public string ItemNote { get; set; }
        public decimal QuotePrice { get; set; }
    }
}
