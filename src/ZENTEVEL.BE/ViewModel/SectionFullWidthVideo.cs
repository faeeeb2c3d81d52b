/*
 * Describes one full-width video section of a static page: the section's IDs, type, name and URL,
 * its headline and subheadline, and the video URL.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class SectionFullWidthVideo
    {
        public string HeadLine { get; set; }
        public int ID { get; set; }
        public string PageSectionURL { get; set; }
        public int SectionTypeID { get; set; }
        public int StaticPageID { get; set; }
        public int StaticPageSectionID { get; set; }
        public string StaticPageSectionName { get; set; }
        public string SubHeadLine { get; set; }
        public string VideoURL { get; set; }
    }
}
