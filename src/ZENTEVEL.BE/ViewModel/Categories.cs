/*
 * Holds only a category's ID and name, the shape Program prints from GetCategories.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class Categories
    {
        public string Name { get; set; }
        public int CategoryID { get; set; }
    }
}
