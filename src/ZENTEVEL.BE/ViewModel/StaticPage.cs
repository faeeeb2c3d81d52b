/*
 * Describes one static page in one language: its name, headline, description, icon image, link
 * name and URL, SEO texts and sort order, with bool flags for enable, deleted, add-new, menu,
 * sitemap, navigation and new-window display.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class StaticPage
    {
        public string HeadLine { get; set; }
        public string IconImageName { get; set; }
        public bool IsAddNew { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsDisplayAEKNavigation { get; set; }
        public bool IsDisplayInMenu { get; set; }
        public bool IsDisplayOnSitemap { get; set; }
        public bool IsEnable { get; set; }
        public bool IsOpenInNewWindow { get; set; }
        public int LanguageID { get; set; }
        public string LinkName { get; set; }
        public string LinkURL { get; set; }
        public string Name { get; set; }
        public string PageDescription { get; set; }
        public int PageID { get; set; }
        public string SEOMetaDescription { get; set; }
        public string SEOMetaKeyWords { get; set; }
        public string SEOTitle { get; set; }
        public int SortOrder { get; set; }
    }
}
