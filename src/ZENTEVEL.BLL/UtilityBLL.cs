/*
 * Loads reference and catalog lists for the site by running stored procedures through one Entity
 * Framework context created with each instance. Three methods store their rows in public fields
 * instead of returning them, so a caller must call the loader before reading the matching field,
 * which stays null until then. Those three let database errors propagate. Every other method
 * catches any exception, logs it and returns an empty list, so an empty result can mean either no
 * rows or a failure. Language and category arguments are passed as typed Int parameters and are
 * never concatenated into the SQL text.
 */
using ZENTEVEL.BE;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.DAL;
using ZENTEVEL.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.SqlClient;

namespace ZENTEVEL.BLL
{
    public class UtilityBLL
    {
        /// <summary>
        /// Shared by every query of this instance; it is created once in the constructor and reused
        /// for the object's lifetime.
        /// </summary>
        ZENTEVELEntities dbContext;
        
        /// <summary>
        /// Filled only by GetCountries, and null until that call succeeds.
        /// </summary>
        public List<Country> _countries;
        /// <summary>
        /// Filled only by GetListOfSalesPersonForRequestForm, and null before then.
        /// </summary>
        public List<UserBE> _users;
        /// <summary>
        /// Filled only by GetStateListByCountryID; each call replaces the previous country's
        /// states.
        /// </summary>
        public List<State> _states;
        
        public UtilityBLL()
        {
            dbContext = new ZENTEVELEntities();
        }

        public void GetCountries()
        {
            // There is no try/catch here, so a failing procedure throws to the caller. _countries
            // keeps its previous value because the assignment happens only after ToList completes.
            _countries = dbContext.Database.SqlQuery<Country>("GetCountryList").ToList();
        }
        public void GetListOfSalesPersonForRequestForm()
        {
            _users = dbContext.Database.SqlQuery<UserBE>("GetListOfSalesPersonForRequestForm").ToList();
        }
        public void GetStateListByCountryID(int CountryID)
        {
            // The name in the SQL text binds to the SqlParameter, so CountryID reaches the
            // procedure as a typed Int; for example, 5 is sent as @CountryID = 5.
            _states = dbContext.Database.SqlQuery<State>("GetStateListByCountryID @CountryID", new SqlParameter("@CountryID", System.Data.SqlDbType.Int) { Value = CountryID }).ToList();
        }

        public List<Categories> GetCategories(int LanguageID)
        {
            try
            {
                // ToList runs inside the try so the query executes here. That lets the catch see
                // errors that a lazily enumerated result would otherwise raise later, in the
                // caller.
                return dbContext.Database.SqlQuery<Categories>("GetCategoryListML @LanguageID", new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = LanguageID }).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetCategories() method of UtilityBLL.cs", ex);
                return new List<Categories>();
            }
        }

        public List<SubCategories> GetSubCategoriesByCategoryID(int LanguageID, int CategoryID)
        {
            try
            {
                // The order in the command text, @CategoryID then @LanguageID, is what maps to the
                // procedure's positional parameters. The C# argument order, with LanguageID first,
                // does not matter.
                return dbContext.Database.SqlQuery<SubCategories>("GetSubCategoryMLListByCategoryID @CategoryID, @LanguageID",
                new SqlParameter("@CategoryID", System.Data.SqlDbType.Int) { Value = CategoryID },
                new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = LanguageID }).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSubCategoriesByCategoryID() method of UtilityBLL.cs", ex);
                return new List<SubCategories>();
            }
        }

        public List<SubCategoryBE> GetSubCategoriesByCategoryIdForLeftMenu(int LanguageID, int CategoryID, bool inStock = false)
        {
            try
            {
                return dbContext.Database.SqlQuery<SubCategoryBE>("GetSubCategoriesByCategoryIDForLeftMenu @CategoryID, @LanguageID, @InStock", new SqlParameter("@CategoryID", System.Data.SqlDbType.Int) { Value = CategoryID }, new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = LanguageID }, new SqlParameter("@InStock", System.Data.SqlDbType.Bit) { Value = inStock }).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSubCategoriesByCategoryID() method of UtilityBLL.cs", ex);
                return new List<SubCategoryBE>();
            }
        }

        public List<SubCategoryViewModel> GetSubcategoryList(int languageID)
        {
            try
            {
                return dbContext.Database.SqlQuery<SubCategoryViewModel>("GetSubcategoryList @LanguageID", new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languageID }).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSubcategoryList() method of UtilityBLL.cs", ex);
                return new List<SubCategoryViewModel>();
            }
        }
        /// <summary>
        /// This follows the same pattern as the lists above: on any exception the caller receives
        /// an empty list, not null.
        /// </summary>
        public List<ItemDetails> GetProductList(int languageID)
        {
            try
            {
                return dbContext.Database.SqlQuery<ItemDetails>("GetProductList @LanguageID", new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languageID }).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetProductList() method of UtilityBLL.cs", ex);
                return new List<ItemDetails>();
            }
        }
        public List<ItemDetails> GenerateSiteMapImages(int languageID)
        {
            try
            {
                return dbContext.Database.SqlQuery<ItemDetails>("GenerateSiteMapImages @LanguageID", new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languageID }).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GenerateSiteMapImages() method of UtilityBLL.cs", ex);
                return new List<ItemDetails>();
            }
        }
        public List<ItemDetails> GetCatgroySubcategoryProductList(int LanguageID)
        {
            try
            {
                return dbContext.Database.SqlQuery<ItemDetails>("GetCatgroySubcategoryProductList @LanguageID", new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = LanguageID }).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetCategories() method of UtilityBLL.cs", ex);
                return new List<ItemDetails>();
            }
        }

        public List<SubCategoryViewModel> GetCatgroyAndRelatedSubcategoryList(int LanguageID)
        {
            try
            {
                return dbContext.Database.SqlQuery<SubCategoryViewModel>("GetCatgroyAndRelatedSubcategoryList @LanguageID", new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = LanguageID }).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetCategories() method of UtilityBLL.cs", ex);
                return new List<SubCategoryViewModel>();
            }
        }
        public List<ItemDetails> GenerateSiteMapImageTags(int LanguageID)
        {
            try
            {
                return dbContext.Database.SqlQuery<ItemDetails>("GenerateSiteMapImageTags @LanguageID", new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = LanguageID }).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetCategories() method of UtilityBLL.cs", ex);
                return  new List<ItemDetails>();
            }
        }

    }
}
