/*
 * Carries one category in one language: its ID, sort order, names, description, image, item count
 * and SEO texts. Program leaves CategoryID at 0 and takes the saved ID from the save call's return
 * value instead.
 */
namespace ZENTEVEL.BE
{
    public class CategoryBE
    {
        public int CategoryID { get; set; }
        public int SortOrder { get; set; }
        public string Description { get; set; }
        public string DisplayName { get; set; }
        public int LanguageID { get; set; }
        public string Name { get; set; }
        public string SEOMetaDescription { get; set; }
        public string SEOMetaKeyWords { get; set; }
        public string SEOTitle { get; set; }
        public int ItemCount { get; set; }
        public string Image { get; set; }
    }
}
