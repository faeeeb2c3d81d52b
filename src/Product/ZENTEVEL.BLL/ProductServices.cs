/*
 * Product listing, details, specifications, images, bullet points, related products and search
 * results are read by running stored procedures through one Entity Framework context and mapping
 * each result set onto view-model types. Every public method follows the same path: it builds
 * typed SqlParameters, runs the procedure with Database.SqlQuery, materialises the rows at once,
 * and catches any exception. After an exception it logs through SystemMessaging and returns the
 * default value it created at the start. Callers therefore see failures as empty or blank results,
 * not as exceptions.
 */
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.DAL;
using ZENTEVEL.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENTEVEL.BLL
{
    public class ProductServices
    {
        /// <summary>
        /// The context is created once per ProductServices instance and shared by every method on
        /// it, so all queries from one instance use the same connection settings.
        /// </summary>
        ZENTEVELEntities dbContext;
        public ProductServices()
        {
            dbContext = new ZENTEVELEntities();
        }

        /// <summary>
        /// Returns the ItemDetails rows for one subcategory in one language, optionally limited by
        /// the inStock flag and the numeric filter code.
        /// </summary>
        public List<ItemDetails> GetProductListing(int languateID, int SubCategoryID, bool inStock = false, int filter = 0)
        {
            List<ItemDetails> lstItems = new List<ItemDetails>();
            try
            {

                // The procedure receives its arguments by position, so the order of the @names in
                // the command text decides which procedure parameter gets each value. ToList runs
                // the query here, so database errors are raised inside the try block.
                lstItems = dbContext.Database.SqlQuery<ItemDetails>("[dbo].GetProductListing @LanguageID, @SubCategoryID, " +
                                                                "@InStock, @Filter"
                                                                       , new System.Data.SqlClient.SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languateID }
                                                                       , new System.Data.SqlClient.SqlParameter("@SubCategoryID", System.Data.SqlDbType.NVarChar, 500) { Value = SubCategoryID }
                                                                       , new System.Data.SqlClient.SqlParameter("@InStock", System.Data.SqlDbType.Bit) { Value = inStock }
                                                                       , new System.Data.SqlClient.SqlParameter("@Filter", System.Data.SqlDbType.Int) { Value = filter }
                                                                       ).ToList();


            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetProductListing() method of ProductServices.cs", ex);
               
            }
            // If the query throws, lstItems is still the empty list created before the try, so the
            // caller gets an empty list rather than an exception.
            return lstItems != null ? lstItems : new List<ItemDetails>();

        }

        /// <summary>
        /// Returns the first row of product information for one object, or a new blank ItemDetails
        /// when there is no row or the query fails. The caller cannot tell those two cases apart.
        /// </summary>
        public ItemDetails GetProductDetails(int languateID, int CategoryID, int SubCategoryID, string APMObjectID)
        {
            ItemDetails objDetails = new ItemDetails();
            try
            {

                // SubCategoryID comes before CategoryID in the command text, unlike in the method
                // signature. Because the procedure takes its arguments by position, reordering
                // either list would change which value each procedure parameter receives.
                objDetails = dbContext.Database.SqlQuery<ItemDetails>("GetProductInformation @LanguageID, " +
                                                                "@SubCategoryID , " +
                                                                    "@CategoryID , " +
                                                                "@APMObjectID "
                                                                       , new System.Data.SqlClient.SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languateID }
                                                                       , new System.Data.SqlClient.SqlParameter("@SubCategoryID", System.Data.SqlDbType.Int) { Value = SubCategoryID }
                                                                       , new System.Data.SqlClient.SqlParameter("@CategoryID", System.Data.SqlDbType.Int) { Value = CategoryID }
                                                                       , new System.Data.SqlClient.SqlParameter("@APMObjectID", System.Data.SqlDbType.NVarChar, 100) { Value = APMObjectID }
                                                                       ).FirstOrDefault();


            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetProductDetails() method of ProductServices.cs", ex);
                
            }
            // FirstOrDefault yields null when the procedure returns no rows, and that null is
            // replaced with an empty object here.
            return objDetails != null ? objDetails : new ItemDetails();


        }

        /// <summary>
        /// The specification list is carried on a temporary ItemDetails, and only its
        /// lstSpecifications property is returned.
        /// </summary>
        public List<Specification> LoadSpecificationByCategory(int CategoryID, string APMObjectID)
        {
            ItemDetails objDetails = new ItemDetails();
            try
            {
                // When CategoryID is zero or negative the database is not queried. The method then
                // returns whatever lstSpecifications holds on a freshly constructed ItemDetails,
                // and that value is not set here.
                if (CategoryID > 0)
                {
                    objDetails.lstSpecifications = dbContext.Database.SqlQuery<Specification>("GetCategoryItemSpecificationListAssigned @CategoryID, " +
                                                                                          "@APMOBJECTID"
                                                                               , new System.Data.SqlClient.SqlParameter("@CategoryID", System.Data.SqlDbType.Int) { Value = CategoryID }
                                                                               , new System.Data.SqlClient.SqlParameter("@APMOBJECTID", System.Data.SqlDbType.NVarChar, 100) { Value = APMObjectID }
                                                                               ).ToList();
                }
            }

            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in LoadSpecificationByCategory() method of ProductManagement.cs", ex);
            }
            // On an exception the property is likewise left as the new ItemDetails set it, so
            // callers should be ready for that value as well as a filled list.
            return objDetails.lstSpecifications;
        }

        /// <summary>
        /// Images are looked up by the object ID alone, and no category takes part in the query.
        /// </summary>
        public List<ObjectImage> LoadImagesByCategory(string APMObjectID)
        {
            ItemDetails objDetails = new ItemDetails();
            try
            {
                // The stored procedure's columns are mapped by name onto ObjectImage properties.
                objDetails.lstObjectImages = dbContext.Database.SqlQuery<ObjectImage>("GetProductImages  @APMOBJECTID"
                                                                       , new System.Data.SqlClient.SqlParameter("@APMOBJECTID", System.Data.SqlDbType.NVarChar, 100) { Value = APMObjectID }
                                                                       ).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in LoadImagesByCategory() method of ProductServices.cs", ex);

                
            }
            // On failure this returns the lstObjectImages value left by the ItemDetails
            // constructor, not a list built in this method.
            return objDetails.lstObjectImages;
        }

        /// <summary>
        /// Loads the bullet-point rows for one object ID through a temporary ItemDetails, in the
        /// same way as the image loader.
        /// </summary>
        public List<BulletPoint> LoadBulletPoint(string APMObjectID)
        {
            ItemDetails objDetails = new ItemDetails();
            try
            {

                objDetails.lstBulletPoint = dbContext.Database.SqlQuery<BulletPoint>("GetBulletPoints  @APMOBJECTID"
                                                                       , new System.Data.SqlClient.SqlParameter("@APMOBJECTID", System.Data.SqlDbType.NVarChar, 100) { Value = APMObjectID }
                                                                       ).ToList();


            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in LoadBulletPoint() method of ProductManagement.cs", ex);


            }
            // After an exception the returned value is whatever the new ItemDetails left in
            // lstBulletPoint.
            return objDetails.lstBulletPoint;
        }

        /// <summary>
        /// Related products come back as ObjectImage rows, so only the columns that match
        /// ObjectImage properties are kept.
        /// </summary>
        public List<ObjectImage> GetRelatedProducts(int languateID, int CategoryID, int SubCategoryID, string APMObjectID)
        {

            List<ObjectImage> lstItems = new List<ObjectImage>();
            try
            {

                // The arguments are passed by position in the order language, category,
                // subcategory, object ID, which must match the procedure's declared parameter
                // order.
                lstItems = dbContext.Database.SqlQuery<ObjectImage>("GetRelatedProducts @LanguageID, " +
                                                                "@CategoryID," +
                                                                "@SubCategoryID," +
                                                                "@APMOBJECTID "
                                                                       , new System.Data.SqlClient.SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languateID }
                                                                       , new System.Data.SqlClient.SqlParameter("@CategoryID", System.Data.SqlDbType.Int) { Value = CategoryID }
                                                                       , new System.Data.SqlClient.SqlParameter("@SubCategoryID", System.Data.SqlDbType.Int) { Value = SubCategoryID }
                                                                       , new System.Data.SqlClient.SqlParameter("@APMOBJECTID", System.Data.SqlDbType.NVarChar, 100) { Value = APMObjectID }
                                                                       ).ToList();


            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetRelatedProducts() method of ProductServices.cs", ex);
                
            }
            // An exception leaves the initial empty list in place, so the result is empty rather
            // than missing.
            return lstItems != null ? lstItems : new List<ObjectImage>();


        }
        
        /// <summary>
        /// Runs a free-text search. The text goes to the database as an NVarChar(500) parameter and
        /// is not inserted into the SQL string.
        /// </summary>
        public List<ItemDetails> GetSearchResult(string SearchText)
        {
            List<ItemDetails> lstItems = new List<ItemDetails>();
            try
            {

                lstItems = dbContext.Database.SqlQuery<ItemDetails>("GetSearchResult @SearchText"
                                                                       , new System.Data.SqlClient.SqlParameter("@SearchText", System.Data.SqlDbType.NVarChar,500) { Value = SearchText }
                                                                       ).ToList();


            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSearchResult() method of ProductServices.cs", ex);

            }
            // As with the other list methods, any failure is logged and an empty list is returned.
            return lstItems != null ? lstItems : new List<ItemDetails>();
        }
    }
}
