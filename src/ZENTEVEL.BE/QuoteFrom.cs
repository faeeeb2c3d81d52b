/*
 * Pairs a quote source ID with its name.
 */
namespace ZENTEVEL.BE
{
    public class QuoteFrom
    {
        public int QuoteFromID { get; set; }
        public string Name { get; set; }
    }
}
