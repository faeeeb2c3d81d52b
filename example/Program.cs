/*
 * Drives the business layer in one pass. It puts a new category on a CategorySubCategoryManagement
 * model, saves it with AddUpdateCategoryDetails and prints the int that call returns, then prints
 * the categories returned for language 1 and the countries from Util.GetInstance().
 */
using System;
using ZENTEVEL.BE;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.BLL;
using ZENTEVEL.BLL.Utilities;

namespace ZENTEVEL.Example
{
    /// <summary>
    /// Uses the library as the website does: adds a category in the admin, then lists the categories and the countries.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            CategorySubCategoryManagement management = new CategorySubCategoryManagement();
            // The whole CategoryBE is replaced and CategoryID is left at 0. Name ends with the
            // time as HHmmss, so a run at 14:05:09 adds "Commercial Ovens 140509", while
            // DisplayName stays the same on each run.
            management.modelCategory.objCategoryBE = new CategoryBE
            {
                LanguageID = 1,
                Name = "Commercial Ovens " + DateTime.Now.ToString("HHmmss"),
                DisplayName = "Commercial Ovens",
                Description = "Used convection, deck and pizza ovens",
                SEOTitle = "Used Commercial Ovens",
                SEOMetaKeyWords = "ovens, convection, pizza",
                SEOMetaDescription = "Used commercial ovens for restaurants"
            };
            int categoryID = management.AddUpdateCategoryDetails();
            Console.WriteLine("Added category " + categoryID + ": " + management.modelCategory.objCategoryBE.Name);

            Console.WriteLine("Categories:");
            // Language 1 matches the LanguageID given to the new category.
            foreach (Categories category in new UtilityBLL().GetCategories(1))
            {
                Console.WriteLine("  " + category.CategoryID + " " + category.Name);
            }

            Console.WriteLine("Countries:");
            foreach (Country country in Util.GetInstance().GetCountryList())
            {
                Console.WriteLine("  " + country.CountryID + " " + country.CountryName);
            }
        }
    }
}
