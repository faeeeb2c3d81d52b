/*
 * Describes one text-and-image section of a static page. It holds the section's IDs, type, name
 * and URL, a headline, subheadline and description, and an image with alt text. It also holds two
 * buttons, each with text, a URL and a new-window flag, and an int DisplayButtonsUnder setting.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class SectionTextImageLeft
    {
        public bool Button1OpenInNewWindow { get; set; }
        public string Button1Text { get; set; }
        public string Button1URL { get; set; }
        public bool Button2OpenInNewWindow { get; set; }
        public string Button2Text { get; set; }
        public string Button2URL { get; set; }
        public string Description { get; set; }
        public int DisplayButtonsUnder { get; set; }
        public string HeadLine { get; set; }
        public int ID { get; set; }
        public string Image { get; set; }
        public string ImageAltText { get; set; }
        public string PageSectionURL { get; set; }
        public int SectionTypeID { get; set; }
        public int StaticPageID { get; set; }
        public int StaticPageSectionID { get; set; }
        public string StaticPageSectionName { get; set; }
        public string SubHeadLine { get; set; }
    }
}
