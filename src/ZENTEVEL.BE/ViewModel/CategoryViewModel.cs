/*
 * Pairs a category list with one CategoryBE, which the constructor creates, while lstCategories
 * starts null.
 */
using System.Collections.Generic;

namespace ZENTEVEL.BE.ViewModel
{
    public class CategoryViewModel
    {
        public CategoryViewModel()
        {
            objCategoryBE = new CategoryBE();
        }

        public List<Categories> lstCategories { get; set; }
        public CategoryBE objCategoryBE { get; set; }
    }
}
