/*
 * Carries category and subcategory names, both lists, and a SubCategoryBE; the constructor creates
 * that SubCategoryBE, so it is set on a new instance while both lists start out null.
 */
using System.Collections.Generic;

namespace ZENTEVEL.BE.ViewModel
{
    public class SubCategoryViewModel
    {
        public SubCategoryViewModel()
        {
            objSubCategoryBE = new SubCategoryBE();
        }

        public string CategoryName { get; set; }
        public string SubCategoryName { get; set; }
        public List<Categories> lstCategories { get; set; }
        public List<SubCategories> lstSubCategories { get; set; }
        public SubCategoryBE objSubCategoryBE { get; set; }
    }
}
