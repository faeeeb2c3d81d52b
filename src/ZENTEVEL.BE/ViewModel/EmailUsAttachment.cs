/*
 * Holds the file name of one email-us attachment.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class EmailUsAttachment
    {
        public string FileName { get; set; }
    }
}
