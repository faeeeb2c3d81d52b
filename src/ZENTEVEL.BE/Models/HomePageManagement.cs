/*
 * Describes one home page image entry: the image's IDs, name, alt text, heading, subheading and
 * description, its sort order and enable value, and three buttons, each with text, a target URL
 * and a new-window flag.
 */
namespace ZENTEVEL.BE.Models
{
    public class HomePageManagement
    {
        public string Button1NavigateUrl { get; set; }
        public bool Button1OpenInNewWindow { get; set; }
        public string Button1Text { get; set; }
        public string Button2NavigateUrl { get; set; }
        public bool Button2OpenInNewWindow { get; set; }
        public string Button2Text { get; set; }
        public string Button3NavigateUrl { get; set; }
        public bool Button3OpenInNewWindow { get; set; }
        public string Button3Text { get; set; }
        public string Description { get; set; }
        public int HomePageImageID { get; set; }
        public string ImageAlt { get; set; }
        public string ImageHeading { get; set; }
        public int ImageID { get; set; }
        public string ImageName { get; set; }
        public string ImageSubHeading { get; set; }
        /// <summary>
        /// IsEnable is an int here, unlike the bool IsEnable of VideoLibrary and StaticPage, so
        /// code must test it as a number.
        /// </summary>
        public int IsEnable { get; set; }
        public int SortOrder { get; set; }
    }
}
