/*
 * Manages catalog categories and subcategories through SQL Server stored procedures run on one
 * Entity Framework context, and manages their image files under the site's Content/img folders.
 * The two public view-model fields serve as both input and output. The list and detail methods
 * read LanguageID, CategoryID or SubCategoryID from modelCategory.objCategoryBE or
 * modelSubCategory.objSubCategoryBE and write their results back into the same view model. Callers
 * must therefore fill those objects first and read the results afterwards. Every public method
 * other than the constructor catches its own exceptions, logs them through SystemMessaging, and
 * returns a fallback value or leaves the view model as it was. Uploads save the file before
 * recording its name, while image deletes change the database first and remove the file only on
 * success.
 */
using ZENTEVEL.BE;
using ZENTEVEL.BE.Models;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.Utilities;
using Microsoft.SqlServer.Server;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Web;
namespace ZENTEVEL.BLL
{
    public class CategorySubCategoryManagement
    {
        /// <summary>
        /// One context per instance, shared by every query and command below, so all calls on an
        /// instance use the same connection settings.
        /// </summary>
        ZENTEVEL.DAL.ZENTEVELEntities dbContext;
        /// <summary>
        /// Carries category inputs (IDs, language, fields to save) and receives category results;
        /// methods overwrite its members in place.
        /// </summary>
        public CategoryViewModel modelCategory;
        /// <summary>
        /// Subcategory counterpart of modelCategory, read and written the same way by the
        /// subcategory methods.
        /// </summary>
        public SubCategoryViewModel modelSubCategory;

        /// <summary>
        /// Creates the context and two empty view models, so callers must set objCategoryBE or
        /// objSubCategoryBE fields before using the methods that read them.
        /// </summary>
        public CategorySubCategoryManagement()
        {
            dbContext = new DAL.ZENTEVELEntities();
            modelCategory = new CategoryViewModel();
            modelSubCategory = new SubCategoryViewModel();
        }


        /// <summary>
        /// Loads the categories for modelCategory.objCategoryBE.LanguageID into lstCategories. On
        /// any error the old list stays and the error is only logged.
        /// </summary>
        public void GetCategoryList()
        {
            
            UtilityBLL obj = new UtilityBLL();
            try
            {
                modelCategory.lstCategories = obj.GetCategories(modelCategory.objCategoryBE.LanguageID);
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetCategoryList() method of CategorySubCategoryManagement.cs", ex);
            }
        }

        /// <summary>
        /// Uses CategoryID and LanguageID from objCategoryBE as the lookup key, then replaces
        /// objCategoryBE with the returned row.
        /// </summary>
        public void GetCategoryDetails()
        {
            
            try
            {
                // ToList runs the query. SingleOrDefault yields the default value when no row
                // matches, which discards the IDs the caller set. More than one row throws, so the
                // catch leaves the old object in place.
                modelCategory.objCategoryBE = dbContext.Database.SqlQuery<CategoryBE>
(@"GetCategoryDetailsML @CategoryID, @LanguageID",
                                new SqlParameter("@CategoryID", SqlDbType.Int) { Value = modelCategory.objCategoryBE.CategoryID },
                                  new SqlParameter("@LanguageID", SqlDbType.Int) { Value = modelCategory.objCategoryBE.LanguageID }
                                  ).ToList().SingleOrDefault();
                }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetCategoryDetails() method of CategorySubCategoryManagement.cs", ex);
            }

        }

        public int AddUpdateCategoryDetails()
        {
            int retVale = 0;
            
            try
            {
                SqlParameter paramretVale = new SqlParameter();
                paramretVale.ParameterName = "@RetVal";
                paramretVale.SqlDbType = SqlDbType.Int;
                paramretVale.Direction = ParameterDirection.Output;

              // SqlQuery is deferred, so the ToList at the end is what executes the procedure.
              // @RetVal is only filled once the result is fully read. Optional text fields that
              // are null are sent as DBNull.Value, because a null Value would leave the parameter
              // without a value.
              dbContext.Database.SqlQuery<CategoryBE>
(@"AddUpdateCategoryDetails @CategoryID, @LanguageID, @Name,  @DisplayName, @Description, @SEOTitle, @SEOMetaKeyWords, @SEOMetaDescription, @RetVal OUT",
                                new SqlParameter("@CategoryID", SqlDbType.Int) { Value = modelCategory.objCategoryBE.CategoryID },
                                  new SqlParameter("@LanguageID", SqlDbType.Int) { Value = modelCategory.objCategoryBE.LanguageID },
                                  new SqlParameter("@Name", SqlDbType.NVarChar,500) { Value = modelCategory.objCategoryBE.Name },
                                  new SqlParameter("@DisplayName", SqlDbType.NVarChar,250) { Value = (object)modelCategory.objCategoryBE.DisplayName ?? DBNull.Value },                           
                                  new SqlParameter("@Description", SqlDbType.NText) { Value = (object)modelCategory.objCategoryBE.Description ?? DBNull.Value },
                                  new SqlParameter("@SEOTitle", SqlDbType.NVarChar,255) { Value = (object)modelCategory.objCategoryBE.SEOTitle ?? DBNull.Value },
                                  new SqlParameter("@SEOMetaKeyWords", SqlDbType.NVarChar,2000) { Value = (object)modelCategory.objCategoryBE.SEOMetaKeyWords ?? DBNull.Value },
                                  new SqlParameter("@SEOMetaDescription", SqlDbType.NVarChar,4000) { Value = (object)modelCategory.objCategoryBE.SEOMetaDescription ?? DBNull.Value },
                                  paramretVale
                                  ).ToList();

                    
                    // If the procedure leaves @RetVal NULL, Value is DBNull and this cast throws,
                    // so the method returns 0.
                    retVale = (int)paramretVale.Value;


            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddUpdateCategoryDetails() method of CategorySubCategoryManagement.cs", ex);
            }
            return retVale;
        }

        /// <summary>
        /// Runs AddUpdateCategoryML with values taken from modelCategory.objCategoryBE. It has no
        /// catch, so database errors reach the caller.
        /// </summary>
        private void AddUpdateCateogryML(CategoryBE objCategoryBE)
        {
           
            dbContext.Database.SqlQuery<CategoryBE>
(@"AddUpdateCategoryML @CategoryID, @Name, @LanguageID,  @Description, @SEOTitle, @SEOMetaKeyWords, @SEOMetaDescription, @DisplayName",
                                new SqlParameter("@CategoryID", SqlDbType.Int) { Value = modelCategory.objCategoryBE.CategoryID },
                                  new SqlParameter("@Name", SqlDbType.NVarChar,500) { Value = modelCategory.objCategoryBE.Name },
                                  new SqlParameter("@LanguageID", SqlDbType.Int) { Value = modelCategory.objCategoryBE.LanguageID },
                                 
                                  new SqlParameter("@Description", SqlDbType.NText) { Value = (object)modelCategory.objCategoryBE.Description ?? DBNull.Value },
                                  new SqlParameter("@SEOTitle", SqlDbType.NVarChar,255) { Value = (object)modelCategory.objCategoryBE.SEOTitle ?? DBNull.Value },
                                  new SqlParameter("@SEOMetaKeyWords", SqlDbType.NVarChar,2000) { Value = (object)modelCategory.objCategoryBE.SEOMetaKeyWords ?? DBNull.Value },
                                  new SqlParameter("@SEOMetaDescription", SqlDbType.NVarChar,4000) { Value = (object)modelCategory.objCategoryBE.SEOMetaDescription ?? DBNull.Value },
                                    new SqlParameter("@DisplayName", SqlDbType.NVarChar,250) { Value = (object)modelCategory.objCategoryBE.DisplayName ?? DBNull.Value }).ToList();
        }

        /// <summary>
        /// Returns the code the DeleteCategory procedure reports, or -1 if the call throws.
        /// </summary>
        public int DeleteCategory(int CategoryID)
        {
            int retVale = 0;
            
            try
            {
                SqlParameter paramErrorNo = new SqlParameter();
                paramErrorNo.ParameterName = "@ErrorNo";
                paramErrorNo.SqlDbType = SqlDbType.Int;
                paramErrorNo.Direction = ParameterDirection.Output;
                // The exec @ErrorNo = form stores the procedure's return status in @ErrorNo. That
                // status is the value read afterwards. ExecuteSqlCommand runs immediately, so no
                // enumeration is needed.
                dbContext.Database.ExecuteSqlCommand(@"exec @ErrorNo =  DeleteCategory @CategoryID, @ErrorNo",
                     new SqlParameter("@CategoryID", SqlDbType.Int) { Value = CategoryID }, paramErrorNo);

                retVale = Convert.ToInt32(paramErrorNo.Value);

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteCategory() method of CategorySubCategoryManagement.cs", ex);
                retVale = -1;
            }
            return retVale;
        }

        /// <summary>
        /// Saves an uploaded category image and records its name. It returns the
        /// UpdateCategoryImage result, 0 when a guard fails, and -1 if saving throws.
        /// </summary>
        public int ProcessImageUpdate(CategoryBE model, HttpPostedFileBase httpPostedFile)
        {
            int retValue = 0;
            string fileName = string.Empty;
            try
            {
                // All three guards must pass: a file was posted, the category already exists (ID >
                // 0), and the lower-cased extension is in Constants.ImageExtensions. For example,
                // "Logo.PNG" is checked as ".png".
                if (httpPostedFile != null && model.CategoryID > 0 && Constants.ImageExtensions.Contains(Path.GetExtension(httpPostedFile.FileName).ToLower()))
                {
                    // GetFileName drops any client path, and the ID prefix keeps names distinct
                    // per category. For example, ID 12 with "C:\pics\Logo.PNG" becomes
                    // "12_Logo.PNG".
                    fileName = Path.GetFileName(httpPostedFile.FileName);
                    fileName = model.CategoryID + "_" + fileName;
                    // store the file inside ~/Content/img/Category folder
                    var path = Path.Combine(HttpContext.Current.Server.MapPath("~/Content/img/Category/"), fileName);
                    // The file is written before the database update. UpdateCategoryImage logs its
                    // own errors and returns 0, so a 0 here can also mean the file was saved but
                    // not recorded.
                    httpPostedFile.SaveAs(path);
                    retValue = UpdateCategoryImage(model.CategoryID, fileName);                   

                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in ProcessImageUpdate() method of CategorySubCategoryManagement.cs", ex);
                retValue = -1;
            }
            return retValue;
        }


        public int UpdateCategoryImage(int CategoryID, string Image)
        {
             int retVale = 0;
           
            try
            {
                SqlParameter paramretVale = new SqlParameter();
                paramretVale.ParameterName = "@RetVal";
                paramretVale.SqlDbType = SqlDbType.Int;
                paramretVale.Direction = ParameterDirection.Output;

                // ToList forces the deferred query to run so that @RetVal is populated before it
                // is read.
                dbContext.Database.SqlQuery<CategoryBE>
(@"UpdateCategoryImage @CategoryID, @Image, @RetVal OUT",
                                new SqlParameter("@CategoryID", SqlDbType.NVarChar, 250) { Value = CategoryID },
                                  new SqlParameter("@Image", SqlDbType.NVarChar, 250) { Value = Image },                               
                                  paramretVale
                                  ).ToList();

                retVale = (int)paramretVale.Value;


            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in UpdateCategoryImage() method of CategorySubCategoryManagement.cs", ex);
            }
            return retVale;
        }

        /// <summary>
        /// Clears the category image in the database, then deletes the file named FileName from
        /// ~/Content/img/Category/.
        /// </summary>
        public int DeleteCategoryImage(int CategoryID, string FileName)
        {
            int retVale = 0;
            
            try
            {
                SqlParameter paramErrorNo = new SqlParameter();
                paramErrorNo.ParameterName = "@ErrorNo";
                paramErrorNo.SqlDbType = SqlDbType.Int;
                paramErrorNo.Direction = ParameterDirection.Output;
                dbContext.Database.ExecuteSqlCommand(@"exec @ErrorNo =  DeleteCategoryImage @CategoryID, @ErrorNo",
                     new SqlParameter("@CategoryID", SqlDbType.Int) { Value = CategoryID }, paramErrorNo);

                retVale = Convert.ToInt32(paramErrorNo.Value);

                // Only a 0 code removes the file; any other code leaves it on disk. If the file
                // delete throws, the result becomes -1 even though the database change has already
                // run.
                if (retVale == 0)
                {
                    string filePath = Path.Combine(HttpContext.Current.Server.MapPath("~/Content/img/Category/"), FileName);

                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }

                }

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteCategoryImage() method of CategorySubCategoryManagement.cs", ex);
                retVale = -1;
            }
            return retVale;
        }

        /// <summary>
        /// Sends every CategoryID/SortOrder pair in one table-valued parameter. It returns true
        /// once the command completes and false on any error.
        /// </summary>
        public bool UpdateCategoryOrder(List<CategoryBE> orderedCategories)
        {
            bool isSucess = false;
           
            try
            {
                SqlParameter paramCategoryList = new SqlParameter();

                //UDT param for add to DB
                paramCategoryList.ParameterName = "OrderedCategoeryList"; //param name declared in storedprocedure
                paramCategoryList.SqlDbType = SqlDbType.Structured;
                paramCategoryList.TypeName = "OrderedCategoeryList"; // custom type declared in DB
                // Column order and types must match the OrderedCategoeryList table type, because
                // SetInt32 writes by ordinal: 0 for CategoryID and 1 for SortOrder.
                SqlMetaData[] catParams = new SqlMetaData[] //properties of custom type
                {
                        new SqlMetaData("CategoryID", SqlDbType.Int),
                        new SqlMetaData("SortOrder", SqlDbType.Int),
                };

                // The Select is lazy, so the records are built as SqlClient streams the parameter.
                // A null list throws here. An empty sequence is rejected by SqlClient, so both
                // cases return false.
                paramCategoryList.Value = orderedCategories.Select(cat =>
                {
                    SqlDataRecord data = new SqlDataRecord(catParams);
                    data.SetInt32(0, cat.CategoryID);
                    data.SetInt32(1, cat.SortOrder);
                    return data;
                });

                // ExecuteSqlCommand runs at once, so reaching the next line means the procedure
                // completed without error.
                dbContext.Database.ExecuteSqlCommand(@"UpdateCategorySortOrder @OrderedCategoeryList", paramCategoryList);
                isSucess = true;

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in UpdateCategoryOrder() method of CategorySubCategoryManagement.cs", ex);

            }
            return isSucess;
        }
        /// <summary>
        /// Same table-valued update as UpdateCategoryOrder, but for SubCategoryID/SortOrder pairs
        /// and the OrderedSubCategoeryList type.
        /// </summary>
        public bool UpdateSubCategoryOrder(List<SubCategoryBE> orderedSubCategories)
        {
            bool isSucess = false;

            try
            {
                SqlParameter paramSubCategoryList = new SqlParameter();

                //UDT param for add to DB
                paramSubCategoryList.ParameterName = "OrderedSubCategoeryList"; //param name declared in storedprocedure
                paramSubCategoryList.SqlDbType = SqlDbType.Structured;
                paramSubCategoryList.TypeName = "OrderedSubCategoeryList"; // custom type declared in DB
                SqlMetaData[] subCatParams = new SqlMetaData[] //properties of custom type
                {
                        new SqlMetaData("SubCategoryID", SqlDbType.Int),
                        new SqlMetaData("SortOrder", SqlDbType.Int),
                };

                // Lazy projection, as above: a null or empty list ends in the catch and returns
                // false.
                paramSubCategoryList.Value = orderedSubCategories.Select(subCat =>
                {
                    SqlDataRecord data = new SqlDataRecord(subCatParams);
                    data.SetInt32(0, subCat.SubCategoryID);
                    data.SetInt32(1, subCat.SortOrder);
                    return data;
                });

                dbContext.Database.ExecuteSqlCommand(@"UpdateSubCategorySortOrder @OrderedSubCategoeryList", paramSubCategoryList);
                isSucess = true;

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in UpdateSubCategoryOrder() method of CategorySubCategoryManagement.cs", ex);

            }
            return isSucess;
        }

        /// <summary>
        /// Fills modelSubCategory.lstCategories for its LanguageID, then loads the subcategories
        /// for its CategoryID. If the category load throws, the subcategory load is skipped.
        /// </summary>
        public void GetCategoryListSubCategoryList()
        {
           
            UtilityBLL obj = new UtilityBLL();
            try
            {
                modelSubCategory.lstCategories = obj.GetCategories(modelSubCategory.objSubCategoryBE.LanguageID);
              GetSubCategoryListByCategoryID();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetCategoryListForSubCategory() method of CategorySubCategoryManagement.cs", ex);
            }
        }


         /// <summary>
         /// Reads LanguageID and CategoryID from objSubCategoryBE and stores the matching
         /// subcategories in lstSubCategories. On error the previous list stays.
         /// </summary>
         public void GetSubCategoryListByCategoryID()
        {
            UtilityBLL obj = new UtilityBLL();
            try
            {                       
                modelSubCategory.lstSubCategories = obj.GetSubCategoriesByCategoryID(modelSubCategory.objSubCategoryBE.LanguageID, modelSubCategory.objSubCategoryBE.CategoryID);
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSubCategoryListByCategoryID() method of CategorySubCategoryManagement.cs", ex);
            }
        }



        public string DeleteSubCategoryFilter(int filterID)
        {
            string result = string.Empty;

           
            try
            {
                // An output string parameter needs an explicit Size. Without it, SqlClient cannot
                // size the returned value, and 500 is the most it will hold.
                SqlParameter paramMessage = new SqlParameter();
                paramMessage.ParameterName = "@Message";
                paramMessage.SqlDbType = SqlDbType.VarChar;
                paramMessage.Size = 500;
                paramMessage.Direction = ParameterDirection.Output;
                dbContext.Database.ExecuteSqlCommand(@"exec DeleteSubCategoryFilter @FilterID, @Message OUT",
                     new SqlParameter("@FilterID", SqlDbType.Int) { Value = filterID }, paramMessage);

                result = Convert.ToString(paramMessage.Value);

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteSubCategoryFilter() method of CategorySubCategoryManagement.cs", ex);
            }
            return result;

        }


        /// <summary>
        /// Looks up the subcategory by objSubCategoryBE's LanguageID and SubCategoryID and replaces
        /// objSubCategoryBE with the row found. No row leaves the default value, and several rows
        /// throw and keep the old object.
        /// </summary>
        public void GetSubCategoryDetails()
        {
           
            try
            {
                modelSubCategory.objSubCategoryBE = dbContext.Database.SqlQuery<SubCategoryBE>
(@"GetSubCategoryDetailsBySubCategoryIDML @LanguageID, @SubCategoryID",
                                new SqlParameter("@LanguageID", SqlDbType.Int) { Value = modelSubCategory.objSubCategoryBE.LanguageID },
                                  new SqlParameter("@SubCategoryID", SqlDbType.Int) { Value = modelSubCategory.objSubCategoryBE.SubCategoryID }
                                  ).ToList().SingleOrDefault();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSubCategoryDetails() method of CategorySubCategoryManagement.cs", ex);
            }

        }
        public int AddUpdateFilters(int languageID, List<SubcategoryFilter> filters)
        {
            int retVale = 0;

            try
            {
                SqlParameter paramretVale = new SqlParameter();
                paramretVale.ParameterName = "@RetVal";
                paramretVale.SqlDbType = SqlDbType.Int;
                paramretVale.Direction = ParameterDirection.Output;

                // DataTable columns are matched to the table type by position, so the column order
                // ToDataTable produces must match dbo.Filter.
                DataTable tvp = filters.ToDataTable<SubcategoryFilter>();

                SqlParameter filterList = new SqlParameter("@Filters", SqlDbType.Structured);
                filterList.Value = tvp;
                filterList.TypeName = "dbo.Filter";


                dbContext.Database.ExecuteSqlCommand(@"EXEC UpdateSubCategoryFilters @Filters, @RetVal OUT",
                                  filterList,
                                  paramretVale
                                  );


                // Read after ExecuteSqlCommand, which has already run the procedure, so the output
                // value is available. A NULL value makes the cast throw, and the method returns 0.
                retVale = (int)paramretVale.Value;


               
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddUpdateFilters() method of CategorySubCategoryManagement.cs", ex);
            }
            return retVale;
        }

        public int AddUpdateSubCategoryDetails()
        {
            int retVale = 0;
            
            try
            {
                SqlParameter paramretVale = new SqlParameter();
                paramretVale.ParameterName = "@RetVal";
                paramretVale.SqlDbType = SqlDbType.Int;
                paramretVale.Direction = ParameterDirection.Output;


                SqlParameter paramSubCategoryIDOUT = new SqlParameter();
                paramSubCategoryIDOUT.ParameterName = "@SubCategoryIDOUT";
                paramSubCategoryIDOUT.SqlDbType = SqlDbType.Int;
                paramSubCategoryIDOUT.Direction = ParameterDirection.Output;

                // ToList executes the deferred query, and only after that are @RetVal and
                // @SubCategoryIDOUT filled in.
                dbContext.Database.SqlQuery<CategoryBE>(@"UpdateSubCategoryML @SubCategoryID, @CategoryID, @LanguageID, @Name,  @DisplayName, @Description, @SEOTitle, @SEOMetaKeyWords, @SEOMetaDescription,  @SortField1, @SortField2, @SortField3, @RetVal OUT, @SubCategoryIDOUT OUT",
                                  new SqlParameter("@SubCategoryID", SqlDbType.Int) { Value = modelSubCategory.objSubCategoryBE.SubCategoryID },
                                  new SqlParameter("@CategoryID", SqlDbType.Int) { Value = modelSubCategory.objSubCategoryBE.CategoryID },
                                  new SqlParameter("@LanguageID", SqlDbType.Int) { Value = modelSubCategory.objSubCategoryBE.LanguageID },
                                  new SqlParameter("@Name", SqlDbType.NVarChar, 500) { Value = modelSubCategory.objSubCategoryBE.Name },
                                  new SqlParameter("@DisplayName", SqlDbType.NVarChar, 250) { Value = (object)modelSubCategory.objSubCategoryBE.DisplayName ?? DBNull.Value },
                                  new SqlParameter("@Description", SqlDbType.NText) { Value = (object)modelSubCategory.objSubCategoryBE.Description ?? DBNull.Value },
                                  new SqlParameter("@SEOTitle", SqlDbType.NVarChar, 255) { Value = (object)modelSubCategory.objSubCategoryBE.SEOTitle ?? DBNull.Value },
                                  new SqlParameter("@SEOMetaKeyWords", SqlDbType.NVarChar, 2000) { Value = (object)modelSubCategory.objSubCategoryBE.SEOMetaKeyWords ?? DBNull.Value },
                                  new SqlParameter("@SEOMetaDescription", SqlDbType.NVarChar, 4000) { Value = (object)modelSubCategory.objSubCategoryBE.SEOMetaDescription ?? DBNull.Value },
                                  new SqlParameter("@SortField1", SqlDbType.VarChar, 250) { Value = (object)modelSubCategory.objSubCategoryBE.SortField1 ?? DBNull.Value },
                                  new SqlParameter("@SortField2", SqlDbType.VarChar, 250) { Value = (object)modelSubCategory.objSubCategoryBE.SortField2 ?? DBNull.Value },
                                  new SqlParameter("@SortField3", SqlDbType.VarChar, 250) { Value = (object)modelSubCategory.objSubCategoryBE.SortField3 ?? DBNull.Value },
                                  paramretVale, paramSubCategoryIDOUT
                                  ).ToList();

                retVale = (int)paramretVale.Value;
                // A non-positive @RetVal leaves the ID untouched. An existing ID above 0 is kept
                // as it is. For example, a new subcategory with ID 0 takes @SubCategoryIDOUT, such
                // as 57, while ID 12 stays 12.
                if (retVale > 0)
                {
                    // retVale is already set at this point, so if @SubCategoryIDOUT is NULL the
                    // cast throws after the assignment. The method then returns the positive code
                    // even though the ID was not updated.
                    modelSubCategory.objSubCategoryBE.SubCategoryID = modelSubCategory.objSubCategoryBE.SubCategoryID > 0 ?
                        modelSubCategory.objSubCategoryBE.SubCategoryID : (int)paramSubCategoryIDOUT.Value;
                }

              
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddUpdateCategoryDetails() method of CategorySubCategoryManagement.cs", ex);
            }
            return retVale;
        }

        private void AddUpdateSubcateogryML(SubCategoryBE objSubCategoryBE)
        {
        }

        public int DeleteSubCategory(int SubCategoryID)
        {
            int retVale = 0;
            
            try
            {
                SqlParameter paramErrorNo = new SqlParameter();
                paramErrorNo.ParameterName = "@ErrorNo";
                paramErrorNo.SqlDbType = SqlDbType.Int;
                paramErrorNo.Direction = ParameterDirection.Output;
                dbContext.Database.ExecuteSqlCommand(@"exec @ErrorNo =  DeleteSubCategory @SubCategoryID, @ErrorNo",
                     new SqlParameter("@SubCategoryID", SqlDbType.Int) { Value = SubCategoryID }, paramErrorNo);

                retVale = Convert.ToInt32(paramErrorNo.Value);

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteSubCategory() method of CategorySubCategoryManagement.cs", ex);
                retVale = -1;
            }
            return retVale;
        }

        /// <summary>
        /// Returns the sort-field rows for the subcategory. On error it returns an empty list
        /// rather than null.
        /// </summary>
        public List<SortFieldNames> GetSortFieldsBySubCategoryID(int SubCategoryID)
        {
            List<SortFieldNames> lstSortFields = new List<SortFieldNames>();
            
            try
            {
               
                lstSortFields = dbContext.Database.SqlQuery<SortFieldNames>
(@"GetSortFieldsBySubCategoryID @SubCategoryID",
                                new SqlParameter("@SubCategoryID", SqlDbType.Int) { Value = SubCategoryID }                                 
                                  ).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSortFieldsBySubCategoryID() method of CategorySubCategoryManagement.cs", ex);
            }
            return lstSortFields;
        }

        /// <summary>
        /// Subcategory version of the image upload. It applies the same guards, uses the ID prefix
        /// naming and the 0/-1 results, saves into ~/Content/img/SubCategory/, and passes
        /// model.IsLogoUpdate on to the database update.
        /// </summary>
        public int ProcessImageUpdate(SubCategoryBE model, HttpPostedFileBase httpPostedFile)
        {
            int retValue = 0;
            string fileName = string.Empty;
            try
            {
                if (httpPostedFile != null && model.SubCategoryID > 0 && Constants.ImageExtensions.Contains(Path.GetExtension(httpPostedFile.FileName).ToLower()))
                {
                    fileName = Path.GetFileName(httpPostedFile.FileName);
                    fileName = model.SubCategoryID + "_" + fileName;
                    // store the file inside ~/Content/img/SubCategory folder
                    var path = Path.Combine(HttpContext.Current.Server.MapPath("~/Content/img/SubCategory/"), fileName);
                    httpPostedFile.SaveAs(path);
                    retValue = UpdateSubCategoryImage(model.SubCategoryID, fileName, model.IsLogoUpdate);

                }
            }
            catch (Exception ex)
            {
                // The method name comes from the current stack frame and the file name from
                // _logFileName, instead of fixed log text.
                SystemMessaging.WriteToLog("Error in " + new StackFrame().GetMethod().Name + " method of " + _logFileName, ex);
                retValue = -1;
            }
            return retValue;
        }


        public int UpdateSubCategoryImage(int SubCategoryID, string Image, bool isLogoUpdate = false)
        {
            int retVale = 0;
           
            try
            {
                SqlParameter paramretVale = new SqlParameter();
                paramretVale.ParameterName = "@RetVal";
                paramretVale.SqlDbType = SqlDbType.Int;
                paramretVale.Direction = ParameterDirection.Output;

                // ToList runs the procedure so that @RetVal can be read afterwards.
                dbContext.Database.SqlQuery<SubCategoryBE>
(@"UpdateSubCategoryImage @SubCategoryID, @Image,@IsLogoUpdate, @RetVal OUT",
                                new SqlParameter("@SubCategoryID", SqlDbType.NVarChar, 250) { Value = SubCategoryID },
                                  new SqlParameter("@Image", SqlDbType.NVarChar, 250) { Value = Image },
                                  new SqlParameter("@IsLogoUpdate", SqlDbType.Bit, 250) { Value = isLogoUpdate },
                                  paramretVale
                                  ).ToList();

                retVale = (int)paramretVale.Value;


            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in UpdateSubCategoryImage() method of CategorySubCategoryManagement.cs", ex);
            }
            return retVale;
        }

        /// <summary>
        /// Clears the subcategory image, or the logo when isLogoUpdate is set, in the database,
        /// then deletes the file from ~/Content/img/SubCategory/.
        /// </summary>
        public int DeleteSubCategoryImage(int SubCategoryID, string FileName, bool isLogoUpdate)
        {
            int retVale = 0;
            
            try
            {
                SqlParameter paramErrorNo = new SqlParameter();
                paramErrorNo.ParameterName = "@ErrorNo";
                paramErrorNo.SqlDbType = SqlDbType.Int;
                paramErrorNo.Direction = ParameterDirection.Output;

                // Here the procedure runs through SqlQuery, so @ErrorNo is read as an OUT
                // parameter after ToList rather than as a return status.
                dbContext.Database.SqlQuery<SubCategoryBE>
(@"DeleteSubCategoryImage @SubCategoryID, @IsLogoUpdate, @ErrorNo OUT", new SqlParameter("@SubCategoryID", SqlDbType.Int) { Value = SubCategoryID },
                                    new SqlParameter("@IsLogoUpdate", SqlDbType.Int) { Value = isLogoUpdate }, paramErrorNo).ToList();

                retVale = Convert.ToInt32(paramErrorNo.Value);

                // The file is removed only on code 0. A file-system error after the database
                // change still makes the method return -1.
                if (retVale == 0)
                {
                    string filePath = Path.Combine(HttpContext.Current.Server.MapPath("~/Content/img/SubCategory/"), FileName);

                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }

                }

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteSubCategoryImage() method of CategorySubCategoryManagement.cs", ex);
                retVale = -1;
            }
            return retVale;
        }

        /// <summary>
        /// Returns the filters defined for the subcategory, or an empty list if the query throws.
        /// </summary>
        public List<SubcategoryFilter> GetSubCategoryFilters(int subcategoryID)
        {
            try
            {
                return dbContext.Database.SqlQuery<SubcategoryFilter>
(@"GetSubCategoryFilters @SubCategoryID",
                                new SqlParameter("@SubCategoryID", SqlDbType.Int) { Value = subcategoryID }
                                  ).ToList();


         
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetCategories() method of UtilityBLL.cs", ex);
                return new List<SubcategoryFilter>();
            }
        }

        /// <summary>
        /// Used only by the log text in the subcategory ProcessImageUpdate.
        /// </summary>
        private static string _logFileName = "CategorySubCategoryManagement.cs";
    }
}
