/*
 * Places one section of a given type on a static page, with a name and a sort order.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class StaticPageSection
    {
        public int StaticPageSectionID { get; set; }
        public int StaticPageID { get; set; }
        public int SectionTypeID { get; set; }
        public string StaticPageSectionName { get; set; }
        public int SortOrder { get; set; }
    }
}
