/*
 * One banner on the static page with StaticPageID: its image, alt text, headline, subheadline, its
 * own URL and new-window flag, a sort order, and two buttons, each with text, a URL and a
 * new-window flag.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class StaticPageBanner
    {
        public string BannerAltText { get; set; }
        public int BannerID { get; set; }
        public bool Button1OpenInNewWindow { get; set; }
        public string Button1Text { get; set; }
        public string Button1URL { get; set; }
        public bool Button2OpenInNewWindow { get; set; }
        public string Button2Text { get; set; }
        public string Button2URL { get; set; }
        public string Headline { get; set; }
        public string Image { get; set; }
        public bool OpenInNewWindow { get; set; }
        public int SortOrder { get; set; }
        public int StaticPageID { get; set; }
        public string SubHeadline { get; set; }
        public string URL { get; set; }
    }
}
