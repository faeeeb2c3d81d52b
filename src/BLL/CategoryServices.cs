/*
 * Reads category data for one language id through stored procedures, returning lists or a single
 * category mapped onto CategoryBE or Categories. Each method follows the same pattern. It starts
 * from an empty result, runs the procedure, and logs any exception instead of throwing it. It then
 * replaces a null result with an empty one, so callers receive an empty list or object rather than
 * an error or null.
 */
using ZENTEVEL.BE;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.DAL;
using ZENTEVEL.Utilities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

namespace ZENTEVEL.BLL
{
    public class CategoryServices
    {
        /// <summary>
        /// Each CategoryServices instance creates and keeps its own entity context.
        /// </summary>
        ZENTEVELEntities dbContext;
        public CategoryServices()
        {
            dbContext = new ZENTEVELEntities();
        }

        public List<CategoryBE> GetCategoryList(int languateID)
        {
            List<CategoryBE> CategoryModelList = new List<CategoryBE>();
            try
            {
                // SqlQuery maps result columns to CategoryBE properties by name, so the
                // procedure's column names must match those properties.
                CategoryModelList = dbContext.Database.SqlQuery<CategoryBE>("GetCategoryList @LanguageID"
                        , new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languateID }
                    ).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetCategoryList() method of CategoryServices.cs", ex);
            }
            if (CategoryModelList == null)
                return new List<CategoryBE>();
            return CategoryModelList;
        }

        public List<CategoryBE> GetCategoryDetailsListWithCountML(int languateID, bool inStock = false)
        {
            List<CategoryBE> CategoryModelList = new List<CategoryBE>();
            try
            {
                // Only @LanguageID reaches the GetCategoryDetailsWithCount procedure.
                CategoryModelList = dbContext.Database.SqlQuery<CategoryBE>("GetCategoryDetailsWithCount @LanguageID"
                        , new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languateID }
                    ).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetCategoryDetailsListWithCountML() method of CategoryServices.cs", ex);
            }
            if (CategoryModelList == null)
                return new List<CategoryBE>();
            return CategoryModelList;
        }

        public CategoryBE GetCategoryDetails(int languateID, string Name)
        {
            CategoryBE CategoryModel = new CategoryBE();
            try
            {
                // @Name is declared without a size, so ADO.NET sizes it from the string passed in.
                CategoryModel = dbContext.Database.SqlQuery<CategoryBE>("GetCategoryDetails @LanguageID, @Name"
                        , new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languateID }
                        , new SqlParameter("@Name", System.Data.SqlDbType.NVarChar) { Value = Name }
                    ).FirstOrDefault();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetCategoryDetails() method of CategoryServices.cs", ex);
            }
            // A name with no matching row makes FirstOrDefault return null, which is replaced by
            // an empty CategoryBE.
            if (CategoryModel == null)
                return new CategoryBE();
            return CategoryModel;
        }

        /// <summary>
        /// Runs the same GetCategoryList procedure as GetCategoryList but maps rows onto
        /// Categories, whose properties must match that procedure's columns.
        /// </summary>
        public List<Categories> GetCategoryListHome(int languateID, int page = 1)
        {
            List<Categories> objCategoryList = new List<Categories>();
            try
            {
                objCategoryList = dbContext.Database.SqlQuery<Categories>("GetCategoryList @LanguageID"
                        , new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languateID }
                    ).ToList();

            }
            catch (Exception ex)
            {
                // This log text is the one GetCategoryList writes, so entries from both methods
                // read alike.
                SystemMessaging.WriteToLog("Error in GetCategoryList() method of CategoryServices.cs", ex);
            }
            if (objCategoryList == null)
                return new List<Categories>();
            return objCategoryList;
        }
    }
}
