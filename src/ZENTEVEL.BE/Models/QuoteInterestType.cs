/*
 * Pairs a quote interest ID and name with a count of quotes.
 */
namespace ZENTEVEL.BE.Models
{
    public class QuoteInterestType
    {
        public int InterestID { get; set; }
        public string InterestName { get; set; }
        public int QuoteCount { get; set; }
    }
}
