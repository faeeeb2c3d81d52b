/*
 * One sent response: its text, the sent letter's HTML and the send date.
 */
using System;

namespace ZENTEVEL.BE
{
    public class SellYourEquipmentResponse
    {
        public string ResponseText { get; set; }
        public string SentLetterHTML { get; set; }
        public DateTime SentDate { get; set; }
    }
}
