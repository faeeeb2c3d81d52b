/*
 * Names one filter and ties it to a subcategory ID.
 */
namespace ZENTEVEL.BE.Models
{
    public class SubcategoryFilter
    {
        public int FilterID { get; set; }
        public int SubCategoryID { get; set; }
        public string Name { get; set; }
    }
}
