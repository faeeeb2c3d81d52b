/*
 * Holds one subcategory's ID, the ID of its category, and its name.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class SubCategories
    {
        public int SubCategoryID { get; set; }
        public int CategoryID { get; set; }
        public string Name { get; set; }
    }
}
