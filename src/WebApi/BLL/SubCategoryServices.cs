/*
 * Looks up sub-categories by language and by category or sub-category name. Each lookup runs a
 * stored procedure through a context created once per service instance. On a query error the error
 * is logged, and the caller gets an empty list or an empty SubCategoryBE instead of null or an
 * exception. Callers therefore cannot tell "no match" from "failed".
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ZENTEVEL.DAL;
using ZENTEVEL.BE;
using ZENTEVEL.Utilities;
using SellYourEquipment;
using System.Data;


namespace ZENTEVEL.BLL
{
    public class SubCategoryServices
    {
        private ZENTEVELEntities dbContext;

        public SubCategoryServices()
        {
            dbContext = new ZENTEVELEntities();
        }

        #region Public Methods

        /// <summary>
        /// Returns every sub-category the procedure lists for the named category in the given
        /// language, or an empty list.
        /// </summary>
        public List<BE.ViewModel.SubCategories> CategorySubCategoryInventory(int languateID, string Name)
        {
            List<BE.ViewModel.SubCategories> objSubCategories = new List<BE.ViewModel.SubCategories>();
            
           
            
            try
            {
                objSubCategories = dbContext.Database.SqlQuery<BE.ViewModel.SubCategories>(
                            "GetSubCategoryListBasedCategoryName @LanguageID, @Name",
                            new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languateID },
                            new SqlParameter("@Name", System.Data.SqlDbType.NVarChar) { Value = Name }).ToList();           
                            
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in CategorySubCategoryInventory() method of SubCategoryServices.cs", ex);
            }


            if (objSubCategories == null)
            {
                return new List<BE.ViewModel.SubCategories>();
            }
            return objSubCategories;

        }




        public SubCategoryBE GetSubCategoryDetails(int languateID, string CategoryName, string SubCategoryName)
        {
            SubCategoryBE SubCatBE = new SubCategoryBE();
            try
            {
                // FirstOrDefault keeps only the first row when several match. When none match it
                // yields null, which the check below turns into an empty object.
                SubCatBE = dbContext.Database.SqlQuery<SubCategoryBE>(
                            "GetSubCategoryDetails @LanguageID, @CategoryName, @SubCategoryName",
                            new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languateID },
                            new SqlParameter("@CategoryName", System.Data.SqlDbType.NVarChar) { Value = CategoryName },
                            new SqlParameter("@SubCategoryName", System.Data.SqlDbType.NVarChar) { Value = SubCategoryName }).FirstOrDefault();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSubCategoryDetails() method of SubCategoryServices.cs", ex);
            }


            if (SubCatBE == null)
            {
                return new SubCategoryBE();
            }
            return SubCatBE;

        }

        public SubCategoryBE GetSubCategoryNameBasedCategoryName(int languateID, string Name)
        {
            SubCategoryBE SubCatBE = new SubCategoryBE();
            try
            {
                // Same pattern as GetSubCategoryDetails, but matched on the category name only;
                // extra rows are dropped and a missing row becomes an empty SubCategoryBE.
                SubCatBE = dbContext.Database.SqlQuery<SubCategoryBE>(
                            "GetSubCategoryNameBasedCategoryName @LanguageID, @Name",
                            new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languateID },
                            new SqlParameter("@Name", System.Data.SqlDbType.NVarChar) { Value = Name }).FirstOrDefault();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSubCategoryNameBasedCategoryName() method of SubCategoryServices.cs", ex);
            }


            if (SubCatBE == null)
            {
                return new SubCategoryBE();
            }
            return SubCatBE;

        }

        #endregion
    }
}
