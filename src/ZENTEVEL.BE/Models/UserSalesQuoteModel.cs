/*
 * Pairs a salesman's user Guid and name with a quote count.
 */
using System;

namespace ZENTEVEL.BE.Models
{
    public class UserSalesQuoteModel
    {
        public Guid UserID { get; set; }
        public string SalesmanName { get; set; }
        public int QuoteCount { get; set; }
    }
}
