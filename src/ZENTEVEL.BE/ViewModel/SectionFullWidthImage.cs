/*
 * Describes one full-width image section of a static page: the section's IDs, type, name and URL,
 * a headline and subheadline, and a banner with its image, alt text, headline, subheadline, URL
 * and button text.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class SectionFullWidthImage
    {
        public string BannerAltText { get; set; }
        public string BannerHeadLine { get; set; }
        public string BannerImageName { get; set; }
        public string BannerSubHeadLine { get; set; }
        public string BannerURL { get; set; }
        public string ButtonText { get; set; }
        public string HeadLine { get; set; }
        public int ID { get; set; }
        public string PageSectionURL { get; set; }
        public int SectionTypeID { get; set; }
        public int StaticPageID { get; set; }
        public int StaticPageSectionID { get; set; }
        public string StaticPageSectionName { get; set; }
        public string SubHeadLine { get; set; }
    }
}
