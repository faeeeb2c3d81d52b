/*
 * Carries one subcategory in one language under the parent CategoryID. Besides the CategoryBE-like
 * names, description, sort order, image and SEO texts, it holds a logo, an IsLogoUpdate flag and
 * three sort field strings.
 */
namespace ZENTEVEL.BE
{
    public class SubCategoryBE
    {
        public bool IsLogoUpdate { get; set; }
        public int SortOrder { get; set; }
        public int SubCategoryID { get; set; }
        public int CategoryID { get; set; }
        public string Description { get; set; }
        public string DisplayName { get; set; }
        public int LanguageID { get; set; }
        public string Name { get; set; }
        public string SEOMetaDescription { get; set; }
        public string SEOMetaKeyWords { get; set; }
        public string SEOTitle { get; set; }
        public string SortField1 { get; set; }
        public string SortField2 { get; set; }
        public string SortField3 { get; set; }
        public string Image { get; set; }
        public string Logo { get; set; }
    }
}
