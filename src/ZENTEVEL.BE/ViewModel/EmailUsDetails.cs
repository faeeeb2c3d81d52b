/*
 * Holds comments and an attachment list for the email-us entry with EmailUsID, and the list starts
 * null.
 */
using System.Collections.Generic;

namespace ZENTEVEL.BE.ViewModel
{
    public class EmailUsDetails
    {
        public string EmailBelvanorComments { get; set; }
        public int EmailUsID { get; set; }
        public List<EmailUsAttachment> objEmailUsAttachmentList { get; set; }
    }
}
