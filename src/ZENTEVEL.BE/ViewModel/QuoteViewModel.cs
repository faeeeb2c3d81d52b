/*
 * Groups one Quote with its contact details and its item lines. The constructor creates all three,
 * so a new model has an empty item list rather than null.
 */
using System.Collections.Generic;

namespace ZENTEVEL.BE.ViewModel
{
    public class QuoteViewModel
    {
        public QuoteViewModel()
        {
            Quote = new ZENTEVEL.BE.Quote();
            ContactDetails = new ContactViewModel();
            QuoteItems = new List<ZENTEVEL.BE.Models.QuoteItem>();
        }

        public ContactViewModel ContactDetails { get; set; }
        public ZENTEVEL.BE.Quote Quote { get; set; }
        public List<ZENTEVEL.BE.Models.QuoteItem> QuoteItems { get; set; }
    }
}
