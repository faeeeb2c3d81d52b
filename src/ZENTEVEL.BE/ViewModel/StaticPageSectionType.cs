/*
 * Pairs a section type ID with its name.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class StaticPageSectionType
    {
        public int SectionTypeID { get; set; }
        public string SectionTypeName { get; set; }
    }
}
