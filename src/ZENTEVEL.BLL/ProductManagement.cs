/*
 * Backs the item editing screens with stored procedure calls through one Entity Framework context:
 * loading an item with its lookup lists, saving it, and managing its bullet points, internal
 * comments, specification values, images, attachments and sort orders. Most methods take their
 * input from the shared objItemDetails view model and write results back into it, so a caller
 * fills that object (or its nested bullet or comment object) before calling and reads it
 * afterwards. GetItemDetails drives the load path, calling the specification, image and attachment
 * loaders and SetDefaultsForNullable. Nearly every method catches exceptions, logs them through
 * SystemMessaging and returns a default instead of rethrowing.
 */
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.DAL;
using ZENTEVEL.Utilities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace ZENTEVEL.BLL
{
    /// <summary>
    /// Holds one database context and one view model per instance, so an instance serves one item
    /// workflow and its methods share state through objItemDetails.
    /// </summary>
    public class ProductManagement
    {
        /// <summary>
        /// Created in the constructor and used by every database call here, so all queries from one
        /// instance run through the same context.
        /// </summary>
        ZENTEVELEntities dbContext;
        /// <summary>
        /// Shared input and output of most methods; GetItemDetails may replace it with a new
        /// instance, so callers should read it again after that call rather than keep an earlier
        /// reference.
        /// </summary>
        public ItemDetails objItemDetails;
        /// <summary>
        /// Starts with an empty ItemDetails whose ItemID is the type's default, so GetItemDetails
        /// on a fresh instance takes the new-item path unless the caller sets ItemID first.
        /// </summary>
        public ProductManagement()
        {
            dbContext = new ZENTEVELEntities();
            objItemDetails = new ItemDetails();
        }


        // Method to set ALL dependant objects while Modal Initialization.
        public void GetItemDetails()
        {
            // Local helper that supplies the category and subcategory lists; its language and
            // category settings are copied in below before it loads.
            CategorySubCategoryManagement objCategorySubCategoryManagement = new CategorySubCategoryManagement();
            // Local helper whose country and state lists are copied into the view model at the
            // end.
            UtilityBLL objUltilityBLL = new UtilityBLL();
            try
            {
                // The chained assignment gives the category helper and the view model the same
                // LanguageID read from configuration, so both lookups use one language.
                objCategorySubCategoryManagement.modelSubCategory.objSubCategoryBE.LanguageID = objItemDetails.LanguageID = Convert.ToInt32(Utility.GetWebConfigVar("LanguageID"));
                // A default for new items; on the existing-item path the whole view model is
                // replaced just below, so the date then comes from the stored row.
                objItemDetails.PurchaseDate = DateTime.Now;

                // Only a positive ItemID loads a stored item; zero or a negative value leaves the
                // new-item defaults and skips specifications, images and attachments.
                if (objItemDetails.ItemID > 0)
                {
                    // The parameter values are read from the current view model before the query
                    // runs, then the first returned row replaces objItemDetails, or a new empty
                    // ItemDetails if the procedure returns no rows.
                    objItemDetails = dbContext.Database.SqlQuery<ItemDetails>("[dbo].GetItemDetails @ItemID, @LanguageID",
                            new SqlParameter("@ItemID", System.Data.SqlDbType.Int) { Value = objItemDetails.ItemID },
                            new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = objItemDetails.LanguageID }).ToList().FirstOrDefault() ?? new ItemDetails();

                    // Set category to get Load Specification.
                    objCategorySubCategoryManagement.modelSubCategory.objSubCategoryBE.CategoryID = Convert.ToInt32(objItemDetails.CategoryID != null ? objItemDetails.CategoryID : 0);

                    // Runs after the replacement above so it uses the loaded CategoryID and
                    // APMOBJECTID; it fills lstSpecifications on the view model.
                    LoadSpecificationByCategory();
                    // Attaches dropdown option lists to the loaded specifications.
                    GetSpecificationsOptions();
                    // Images and attachments are keyed by the string APMOBJECTID, not by the
                    // numeric ItemID.
                    objItemDetails.lstObjectImages = GetItemImages(objItemDetails.APMOBJECTID);
                    objItemDetails.lstItemAttachment = GetItemAttachment(objItemDetails.APMOBJECTID);
                }

                // Applied on both paths so dropdowns and numeric fields bind to zero rather than
                // null.
                SetDefaultsForNullable();
                // Loads the category and subcategory lists using the LanguageID and CategoryID set
                // on the helper earlier.
                objCategorySubCategoryManagement.GetCategoryListSubCategoryList();
                objItemDetails.lstCategories = objCategorySubCategoryManagement.modelSubCategory.lstCategories;
                objItemDetails.lstSubCategories = objCategorySubCategoryManagement.modelSubCategory.lstSubCategories;

                // get Counntry, State list.
                objUltilityBLL.GetCountries();
                // Neither this call nor the next catches its own exceptions, so a failure here is
                // caught by the handler below and the remaining lists stay unset.
                objItemDetails.lstObjectStatus = GetObjectStatus();
                objItemDetails.lstAPMOBJECTTYPE = GetApmObjectType();
                // Loads states for the item's country; a null CountryID is sent as 0.
                objUltilityBLL.GetStateListByCountryID(Convert.ToInt32(objItemDetails.CountryID != null ? objItemDetails.CountryID : 0));
                objItemDetails._countries = objUltilityBLL._countries;
                objItemDetails._states = objUltilityBLL._states;
            }
            catch (Exception ex)
            {
                // Swallows the error, leaving objItemDetails filled only up to the step that
                // failed.
                SystemMessaging.WriteToLog("Error in GetItemDetails() method of ProductManagement.cs", ex);
            }

        }


        /// <summary>
        /// Returns every row of the GetObjectStatus procedure; exceptions propagate to the caller.
        /// </summary>
        public List<ObjectStatus> GetObjectStatus()
        {
            return dbContext.Database.SqlQuery<ObjectStatus>("GetObjectStatus").ToList();
        }

        /// <summary>
        /// Returns every row of the GetAllApmObjectType procedure; exceptions propagate to the
        /// caller.
        /// </summary>
        public List<APMOBJECTTYPE> GetApmObjectType()
        {
            return dbContext.Database.SqlQuery<APMOBJECTTYPE>("GetAllApmObjectType").ToList();
        }


        // Method to get Dropdowns for Specification.
        public void GetSpecificationsOptions()
        {
            // Requires lstSpecifications to be set; a null list throws on Count and the error is
            // only logged.
            try
            {
                // With an empty list nothing is fetched.
                if (objItemDetails.lstSpecifications.Count > 0)
                {
                    // Only dropdown-type specifications get an option list; other control types
                    // keep whatever Options they already had.
                    foreach (Specification spec in objItemDetails.lstSpecifications)
                    {
                        // Both sides are lowercased, so "dropdown", "DropDown" and "DROPDOWN" all
                        // match; a null ControlType throws and ends the loop through the catch.
                        if (spec.ControlType.ToLower() == "Dropdown".ToLower())
                        {
                            // A new service instance is created for each dropdown specification.
                            ItemSpecificationService objItemSpecificationServices = new ItemSpecificationService();
                            // Each specification's options are looked up by its own ID, converted
                            // to int.
                            spec.Options = objItemSpecificationServices.GetItemSpecificationOptionList(Convert.ToInt32(spec.ID));
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSpecificationsOptions() method of ProductManagement.cs", ex);
            }
        }

        // Method to Load Specification Definitions and Assigned values along with It.
        public List<Specification> LoadSpecificationByCategory()
        {
            // Shares state with GetItemDetails: it reads CategoryID and APMOBJECTID from
            // objItemDetails and writes lstSpecifications back there.
            try
            {
                // A null CategoryID fails the lifted comparison, and 0 or negative values also
                // skip the query, leaving lstSpecifications as it was.
                if (objItemDetails.CategoryID > 0 && objItemDetails.CategoryID != null)
                {
                    // Returns the category's specification definitions along with any values
                    // already assigned to this APMOBJECTID.
                    objItemDetails.lstSpecifications = dbContext.Database.SqlQuery<Specification>("GetCategoryItemSpecificationListAssigned @CategoryID, @APMOBJECTID",
                          new SqlParameter("@CategoryID", System.Data.SqlDbType.Int) { Value = objItemDetails.CategoryID },
                            new SqlParameter("@APMOBJECTID", System.Data.SqlDbType.NVarChar, 100) { Value = objItemDetails.APMOBJECTID }
                          ).ToList();
                }
                // Called even when the query was skipped, so options are filled for whatever list
                // is already on the view model.
                GetSpecificationsOptions();
            }
            catch (Exception ex)
            {
                // Errors are logged and the current list is still returned below.
                SystemMessaging.WriteToLog("Error in LoadSpecificationByCategory() method of ProductManagement.cs", ex);
            }
            // Returns the same list object stored on the view model, so changes by the caller show
            // up in objItemDetails.
            return objItemDetails.lstSpecifications;
        }

        // Method to Add or Update Item Details.
        public int AddUpdateItemDetails()
        {
            // Stays 0 when the call fails, so a caller cannot tell a failure from a procedure that
            // reports 0.
            int iRetVal = 0;
            try
            {
                // Output parameter for the procedure's status code, read back after execution.
                SqlParameter prmRet = new SqlParameter();
                prmRet.ParameterName = "@RetVal";
                prmRet.SqlDbType = System.Data.SqlDbType.Int;
                prmRet.Direction = System.Data.ParameterDirection.Output;

                // Output parameter for the item's ID, which lets a newly inserted item learn its
                // identity.
                SqlParameter prmIetmIDReturn = new SqlParameter();
                prmIetmIDReturn.ParameterName = "@ItemID_Return";
                prmIetmIDReturn.SqlDbType = System.Data.SqlDbType.Int;
                prmIetmIDReturn.Direction = System.Data.ParameterDirection.Output;

                // Turns null numeric fields into 0 before binding; string fields instead use the
                // DBNull.Value fallback below, which sends SQL NULL.
                SetDefaultsForNullable();

                // Parameters are bound by name in the command text, so each @name in the string
                // must match one SqlParameter; ToList forces the command to run, which has to
                // happen before the output values are read.
                dbContext.Database.SqlQuery<ItemDetails>("AddUpdateItemDetails @LanguageID, @ItemID, @APMOBJECTID, @NFAARONASKINGPRICE, @APMOBJSTAGE, @APMOBJECTTYPEID,@CategoryID, @SubCategoryID, @Quantity, @NFMANUFACTURER, @NFMODEL, @NFMFRSERIALNUMBER, @NFLENGTH, @NFWIDTH, @NFHEIGHT, @NFZPSORTFIELD1, @NFZPSORTFIELD2, @NFZPSORTFIELD3, @APMObjectTitle, @APMOBJECTDESCRIPTION, @VIDEOURL, @UpdatedBy, @AddedBy,  @CountryID, @StateID, @ADDRESS, @CITY, @YardLocation, @PurchasedFrom, @ZIPCODE, @PurchaseDate, @MetaTitle, @MetaKeyWord, @MetaDescription, @INSTOCK,@Filter, @RetVal OUT, @ItemID_Return OUT",
                    new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = objItemDetails.LanguageID },
                    new SqlParameter("@ItemID", System.Data.SqlDbType.Int) { Value = objItemDetails.ItemID },
                    new SqlParameter("@APMOBJECTID", System.Data.SqlDbType.NVarChar, 100) { Value = objItemDetails.APMOBJECTID },
                    new SqlParameter("@NFAARONASKINGPRICE", System.Data.SqlDbType.Decimal) { Value = objItemDetails.NFAARONASKINGPRICE },
                    new SqlParameter("@APMOBJSTAGE", System.Data.SqlDbType.Int) { Value = objItemDetails.APMOBJSTAGE },
                     new SqlParameter("@APMOBJECTTYPEID", System.Data.SqlDbType.Int) { Value = objItemDetails.APMOBJECTTYPEID },
                    new SqlParameter("@CategoryID", System.Data.SqlDbType.Int) { Value = objItemDetails.CategoryID },
                    new SqlParameter("@SubCategoryID", System.Data.SqlDbType.Int) { Value = objItemDetails.SubCategoryID },
                    new SqlParameter("@Quantity", System.Data.SqlDbType.Int) { Value = objItemDetails.Quantity },
                    new SqlParameter("@NFMANUFACTURER", System.Data.SqlDbType.NVarChar, 60) { Value = (object)objItemDetails.NFMANUFACTURER ?? DBNull.Value },
                    new SqlParameter("@NFMODEL", System.Data.SqlDbType.NVarChar, 60) { Value = (object)objItemDetails.NFMODEL ?? DBNull.Value },
                    new SqlParameter("@NFMFRSERIALNUMBER", System.Data.SqlDbType.NVarChar, 60) { Value = (object)objItemDetails.NFMFRSERIALNUMBER ?? DBNull.Value },
                    new SqlParameter("@NFLENGTH", System.Data.SqlDbType.Int) { Value = objItemDetails.NFLENGTH },
                    new SqlParameter("@NFWIDTH", System.Data.SqlDbType.Int) { Value = objItemDetails.NFWIDTH },
                    new SqlParameter("@NFHEIGHT", System.Data.SqlDbType.Int) { Value = objItemDetails.NFHEIGHT },
                    new SqlParameter("@NFZPSORTFIELD1", System.Data.SqlDbType.NVarChar, 100) { Value = (object)objItemDetails.NFZPSORTFIELD1 ?? DBNull.Value },
                    new SqlParameter("@NFZPSORTFIELD2", System.Data.SqlDbType.NVarChar, 100) { Value = (object)objItemDetails.NFZPSORTFIELD2 ?? DBNull.Value },
                    new SqlParameter("@NFZPSORTFIELD3", System.Data.SqlDbType.NVarChar, 100) { Value = (object)objItemDetails.NFZPSORTFIELD3 ?? DBNull.Value },
                    new SqlParameter("@APMObjectTitle", System.Data.SqlDbType.NVarChar, 500) { Value = objItemDetails.APMObjectTitle },
                    new SqlParameter("@APMOBJECTDESCRIPTION", System.Data.SqlDbType.NText) { Value = (object)objItemDetails.APMOBJECTDESCRIPTION ?? DBNull.Value },
                    new SqlParameter("@VIDEOURL", System.Data.SqlDbType.VarChar, 1000) { Value = (object)objItemDetails.VIDEOURL ?? DBNull.Value },
                    new SqlParameter("@UpdatedBy", System.Data.SqlDbType.UniqueIdentifier) { Value = objItemDetails.UpdatedBy },
                    new SqlParameter("@AddedBy", System.Data.SqlDbType.UniqueIdentifier) { Value = objItemDetails.AddedBy },
                    new SqlParameter("@CountryID", System.Data.SqlDbType.Int) { Value = objItemDetails.CountryID },
                    new SqlParameter("@StateID", System.Data.SqlDbType.Int) { Value = objItemDetails.StateID },
                    new SqlParameter("@ADDRESS", System.Data.SqlDbType.NVarChar, 500) { Value = (object)objItemDetails.ADDRESS ?? DBNull.Value },
                    new SqlParameter("@CITY", System.Data.SqlDbType.NVarChar, 120) { Value = (object)objItemDetails.CITY ?? DBNull.Value },
                    new SqlParameter("@YardLocation", System.Data.SqlDbType.NVarChar, 60) { Value = (object)objItemDetails.YardLocation ?? DBNull.Value },
                    new SqlParameter("@PurchasedFrom", System.Data.SqlDbType.NVarChar, 120) { Value = (object)objItemDetails.PurchasedFrom ?? DBNull.Value },
                    new SqlParameter("@ZIPCODE", System.Data.SqlDbType.NVarChar, 40) { Value = (object)objItemDetails.ZIPCODE ?? DBNull.Value },
                    new SqlParameter("@PurchaseDate", System.Data.SqlDbType.DateTime) { Value = objItemDetails.PurchaseDate },
                    new SqlParameter("@MetaTitle", System.Data.SqlDbType.NVarChar, 255) { Value = (object)objItemDetails.MetaTitle ?? DBNull.Value },
                    new SqlParameter("@MetaKeyWord", System.Data.SqlDbType.NVarChar, 500) { Value = (object)objItemDetails.MetaKeyWord ?? DBNull.Value },
                    new SqlParameter("@MetaDescription", System.Data.SqlDbType.NVarChar, 500) { Value = (object)objItemDetails.MetaDescription ?? DBNull.Value },
                    new SqlParameter("@INSTOCK", System.Data.SqlDbType.Int) { Value = objItemDetails.INSTOCK },
                    new SqlParameter("@Filter", System.Data.SqlDbType.Int) { Value = objItemDetails.Filter },
                    prmRet, prmIetmIDReturn).ToList();

                // Cast after execution; if the procedure leaves @RetVal NULL, the cast of DBNull
                // throws, the catch logs it and 0 is returned.
                iRetVal = (int)prmRet.Value;
                // Writes the returned ID back so later calls on this instance use the saved item.
                objItemDetails.ItemID = (int)prmIetmIDReturn.Value;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddUpdateItemDetails() method of ProductManagement.cs", ex);

            }
            return iRetVal;
        }

        /// <summary>
        /// Normalises nullable fields to 0 in place, so a field of null becomes 0 and any existing
        /// value is kept; it is called before binding and before display.
        /// </summary>
        public void SetDefaultsForNullable()
        {
            try
            {
                // Each line below keeps a non-null value and replaces null with 0.
                objItemDetails.NFAARONASKINGPRICE = objItemDetails.NFAARONASKINGPRICE != null ? objItemDetails.NFAARONASKINGPRICE : 0;
                objItemDetails.CategoryID = objItemDetails.CategoryID != null ? objItemDetails.CategoryID : 0;
                objItemDetails.SubCategoryID = objItemDetails.SubCategoryID != null ? objItemDetails.SubCategoryID : 0;
                objItemDetails.NFLENGTH = objItemDetails.NFLENGTH != null ? objItemDetails.NFLENGTH : 0;
                objItemDetails.NFWIDTH = objItemDetails.NFWIDTH != null ? objItemDetails.NFWIDTH : 0;
                objItemDetails.NFHEIGHT = objItemDetails.NFHEIGHT != null ? objItemDetails.NFHEIGHT : 0;
                // Stage is stricter than the rest: a value must be positive to survive, so null, 0
                // or -2 become 0 while 3 stays 3.
                objItemDetails.APMOBJSTAGE = objItemDetails.APMOBJSTAGE > 0 && objItemDetails.APMOBJSTAGE != null ? objItemDetails.APMOBJSTAGE : 0;
                objItemDetails.APMOBJECTTYPEID = objItemDetails.APMOBJECTTYPEID != null ? objItemDetails.APMOBJECTTYPEID : 0;
                objItemDetails.Quantity = objItemDetails.Quantity != null ? objItemDetails.Quantity : 0;
                objItemDetails.CountryID = objItemDetails.CountryID != null ? objItemDetails.CountryID : 0;
                objItemDetails.StateID = objItemDetails.StateID != null ? objItemDetails.StateID : 0;
            }
            catch (Exception ex)
            {
                // Any exception here is logged and the remaining fields keep their current values.
                SystemMessaging.WriteToLog("Error in GetItemDetails() method of ProductManagement.cs", ex);
            }
        }

        #region BulletPoint 

        /// <summary>
        /// Saves objItemDetails.objBulletPoint, which the caller must set with BulletID,
        /// APMOBJECTID and Detail; failures are logged and 0 is returned either way.
        /// </summary>
        public int AddUpdateBulletPoint()
        {
            int iRetVal = 0;
            try
            {
                // ToList makes the procedure run; the rows it returns are not used.
                dbContext.Database.SqlQuery<BulletPoint>("AddUpdateBullet @BulletID, @APMOBJECTID, @Detail",
                    new SqlParameter("@BulletID", System.Data.SqlDbType.Int) { Value = objItemDetails.objBulletPoint.BulletID },
                    new SqlParameter("@APMOBJECTID", System.Data.SqlDbType.NVarChar, 100) { Value = objItemDetails.objBulletPoint.APMOBJECTID },
                    new SqlParameter("@Detail", System.Data.SqlDbType.NVarChar, 1000) { Value = objItemDetails.objBulletPoint.Detail }
                    ).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddUpdateBulletPoint() method of ProductManagement.cs", ex);
            }
            return iRetVal;
        }

        /// <summary>
        /// Deletes the bullet whose ID is in objItemDetails.objBulletPoint.
        /// </summary>
        public int DeleteBulletPoint()
        {
            int iRetVal = 0;
            try
            {
                // ExecuteSqlCommand runs the procedure directly without reading rows.
                dbContext.Database.ExecuteSqlCommand("DeleteBullet @BulletID",
                    new SqlParameter("@BulletID", System.Data.SqlDbType.Int) { Value = objItemDetails.objBulletPoint.BulletID }
                    );
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteBulletPoint() method of ProductManagement.cs", ex);
            }
            return iRetVal;
        }

        /// <summary>
        /// Reads the item key from objBulletPoint rather than from the item itself, so that object
        /// must be set before calling.
        /// </summary>
        public void GetAllBulletPoint()
        {
            try
            {
                // Replaces lstBulletPoint with the item's current bullets; on failure the old list
                // is kept.
                objItemDetails.lstBulletPoint = dbContext.Database.SqlQuery<BulletPoint>("GetItemBulletList @APMOBJECTID",
                    new SqlParameter("@APMOBJECTID", System.Data.SqlDbType.NVarChar, 100) { Value = objItemDetails.objBulletPoint.APMOBJECTID }
                    ).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetAllBulletPoint() method of ProductManagement.cs", ex);
            }
        }
        #endregion

        #region Internal Comment
        /// <summary>
        /// Saves objItemDetails.objEquipmentInternalComment, stamping it with the logged-in user
        /// from session values rather than a value on the comment.
        /// </summary>
        public int AddUpdateInternalComment()
        {
            int iRetVal = 0;
            try
            {
                // ToList makes the procedure run; its rows are not used.
                dbContext.Database.SqlQuery<EquipmentInternalComment>("AddUpdateEquipmentInternalComment @EquipmentInternalCommentID, @APMOBJECTID, @Comment, @UserID",
                    new SqlParameter("@EquipmentInternalCommentID", System.Data.SqlDbType.Int) { Value = objItemDetails.objEquipmentInternalComment.EquipmentInternalCommentID },
                    new SqlParameter("@APMOBJECTID", System.Data.SqlDbType.NVarChar, 100) { Value = objItemDetails.objEquipmentInternalComment.APMOBJECTID },
                    new SqlParameter("@Comment", System.Data.SqlDbType.NVarChar, 1000) { Value = objItemDetails.objEquipmentInternalComment.Comment },
                    new SqlParameter("@UserID", System.Data.SqlDbType.UniqueIdentifier) { Value = SessionValues.LoggedInUserID }
                    ).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddUpdateInternalComment() method of ProductManagement.cs", ex);
            }
            return iRetVal;
        }

        /// <summary>
        /// Deletes the comment identified by objEquipmentInternalComment's ID.
        /// </summary>
        public int DeleteInternalComment()
        {
            int iRetVal = 0;
            try
            {
                // Runs the delete procedure directly without reading rows.
                dbContext.Database.ExecuteSqlCommand("DeleteEquipmentInternalComment @EquipmentInternalCommentID",
                   new SqlParameter("@EquipmentInternalCommentID", System.Data.SqlDbType.Int) { Value = objItemDetails.objEquipmentInternalComment.EquipmentInternalCommentID }
                   );
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteInternalComment() method of ProductManagement.cs", ex);
            }
            return iRetVal;
        }

        /// <summary>
        /// Like GetAllBulletPoint, it takes the item key from the nested comment object, which must
        /// already be set.
        /// </summary>
        public void GetInternalComments()
        {
            try
            {
                // Replaces lstInternalComment with the item's comments; on failure the old list is
                // kept.
                objItemDetails.lstInternalComment= dbContext.Database.SqlQuery<EquipmentInternalComment>("GetEquipmentInternalCommentList @APMOBJECTID",
                   new SqlParameter("@APMOBJECTID", System.Data.SqlDbType.NVarChar, 100) { Value = objItemDetails.objEquipmentInternalComment.APMOBJECTID }
                   ).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetInternalComments() method of ProductManagement.cs", ex);
            }
        }
        #endregion

        #region Item Specification & Inventory Matrix
        // Method to delete Specification & Values assigned to given Item ID.
        public void DeleteAssignedItemSpecifications(string APMOBJECTID)
        {
            // Removes every specification value assigned to the given item key, so a following
            // AssignItemInventoryToSpecification can write a full new set.
            try
            {
                dbContext.Database.ExecuteSqlCommand("DeleteAssignedItemSpecifications @APMObjectID",
                   new SqlParameter("@APMObjectID", System.Data.SqlDbType.NVarChar, 100) { Value = APMOBJECTID }
                   );
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so a following assignment may run against old
                // values.
                SystemMessaging.WriteToLog("Error in DeleteAssignedItemSpecifications() method of ProductManagement.cs", ex);
            }
        }

        // Method to assign Item specification to Item Inventory Matrix
        public void AssignItemInventoryToSpecification(IEnumerable<Specification> lstSpecifications, string APMOBJECTID)
        {
            // Starts empty so the list is defined even if materialising the input throws.
            List<Specification> lstSpec = new List<Specification>();
            try
            {
                // Enumerates the input once, so a lazy query is not run again by the loop.
                lstSpec = lstSpecifications.ToList();

                // One procedure call per specification, each in its own command; if one throws,
                // the loop stops and rows written for earlier specifications stay.
                foreach (Specification spec in lstSpec)
                {
                    // A new output parameter per call, since one SqlParameter is not reused across
                    // commands.
                    SqlParameter prmRet = new SqlParameter();
                    prmRet.ParameterName = "@ReturnValue";
                    prmRet.SqlDbType = System.Data.SqlDbType.Int;
                    prmRet.Direction = System.Data.ParameterDirection.Output;
                    // The output parameter is passed without an OUT marker in the command text,
                    // and its value is not read afterwards.
                    dbContext.Database.ExecuteSqlCommand("AssignItemInventoryToSpecification @APMObjectID, @ItemSpecificationID,  @SpecificationValue, @ItemSpecificationOptionID, @ReturnValue",
                        new SqlParameter("@APMObjectID", System.Data.SqlDbType.NVarChar, 100) { Value = APMOBJECTID },
                        new SqlParameter("@ItemSpecificationID", System.Data.SqlDbType.Int) { Value = spec.ID != null ? spec.ID : 0 },
                        new SqlParameter("@SpecificationValue", System.Data.SqlDbType.NVarChar, 500) { Value = spec.Value },
                        new SqlParameter("@ItemSpecificationOptionID", System.Data.SqlDbType.NVarChar, 500) { Value = spec.OptionID != null ? spec.OptionID : 0 },
                         prmRet
                        );
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AssignItemInventoryToSpecification() method of ProductManagement.cs", ex);
            }
        }

        #endregion

        #region Item Images
        // Method to upload item images to server.
        public void UploadItemImages(string APMOBJECTID, List<HttpPostedFileBase> fileUpload, string FilesToBeUploaded, string NewFilePath)
        {
            string filename = string.Empty;
            string selectedPath = string.Empty, imageFileName = string.Empty;
            string fileUploadFolder = string.Empty;
            try
            {
                int i = 0;
                foreach (HttpPostedFileBase file in fileUpload)
                {
                    // Only non-null files whose exact name is in the comma-separated list are
                    // handled; the match is case-sensitive, so for "a.jpg,b.png" a file "a.jpg" is
                    // taken but "A.JPG" is skipped.
                    if (file != null && Array.Exists(FilesToBeUploaded.Split(','), s => s.Equals(file.FileName)))
                    {
                        i = i + 1;
                        // GetFileName drops any client-side directory part of the uploaded name.
                        filename = System.IO.Path.GetFileName(file.FileName);
                        string Extension = System.IO.Path.GetExtension(file.FileName);
                        // Thumbnail cache files are skipped and the lowercased extension must be
                        // listed in Constants.ImageExtensions, so ".JPG" is checked as ".jpg".
                        if (!filename.ToLower().Contains("thumbs.db") && Constants.ImageExtensions.Contains(Extension.ToLower()))
                        {
                            // Prefixes the item key to keep names distinct per item: key X1 and
                            // file a.jpg give X1-a.jpg.
                            filename = APMOBJECTID + '-' + filename;
                            ZENTEVEL.BE.ViewModel.ObjectImage objObjectImage = new ZENTEVEL.BE.ViewModel.ObjectImage();
                            objObjectImage.APMOBJECTID = APMOBJECTID;
                            objObjectImage.ImageName = filename;
                            // Per-file handler: a failed save or resize is logged and the loop
                            // moves on to the next file.
                            try
                            {
                                fileUploadFolder = Utility.GetWebConfigVar("itemimg");
                                // The original is stored under the configured image folder's
                                // OriginalImages subfolder below the site root.
                                file.SaveAs(HttpContext.Current.Server.MapPath("/") + fileUploadFolder + "/OriginalImages/" + filename);
                                imageFileName = filename;

                                ItemImageServices objItemImageServices = new ItemImageServices();
                                // The resized copy goes to NewFilePath, and the database row is
                                // added only when resizing reports success, so a failed resize
                                // leaves the original file with no record.
                                if (objItemImageServices.ResizeAndSaveItemimg(imageFileName, HttpContext.Current.Server.MapPath("/") + fileUploadFolder + "/OriginalImages/" + filename, NewFilePath))
                                {
                                    // Adds the row and writes the new ObjectImageID into
                                    // objObjectImage.
                                    AddItemImageDetails(objObjectImage);
                                }
                            }
                            catch (Exception ex)
                            {
                                SystemMessaging.WriteToLog("Error in UploadItemImages() method while file move functionality in ProductManagement.cs ", ex);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached for errors outside the per-file handler, such as a null file list or a
                // null FilesToBeUploaded.
                SystemMessaging.WriteToLog("Error in UploadFiles() method while file move functionality in ProductManagement.cs ", ex);
            }
        }

        /// <summary>
        /// Inserts one image row and writes the generated ID back into the passed object, so the
        /// caller sees it after the call.
        /// </summary>
        public void AddItemImageDetails(ObjectImage objObjectImage)
        {
            try
            {
                SqlParameter prmRet = new SqlParameter();
                prmRet.ParameterName = "@ObjectImageID_Return";
                prmRet.SqlDbType = System.Data.SqlDbType.Int;
                prmRet.Direction = System.Data.ParameterDirection.Output;
                // ToList runs the procedure, which is needed before the output parameter holds a
                // value.
                dbContext.Database.SqlQuery<ObjectImage>("AddItemImageDetails @APMOBJECTID, @ImageName, @ObjectImageID_Return OUT",
                    new SqlParameter("@APMOBJECTID", System.Data.SqlDbType.NVarChar, 100) { Value = objObjectImage.APMOBJECTID },
                    new SqlParameter("@ImageName", System.Data.SqlDbType.NVarChar, 400) { Value = objObjectImage.ImageName },
                    prmRet).ToList();
                // If the procedure returns NULL the cast throws, the error is logged and
                // ObjectImageID keeps its previous value.
                objObjectImage.ObjectImageID = (int)prmRet.Value;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddItemImageDetails() method of ProductManagement.cs", ex);
            }
        }

        // Method to get Item images.
        public List<ObjectImage> GetItemImages(string APMOBJECTID)
        {
            // Starts with an empty list, so a failed query returns an empty list rather than null.
            List<ObjectImage> lstObjectImage = new List<ObjectImage>();
            try
            {
                lstObjectImage = dbContext.Database.SqlQuery<ObjectImage>("GetItemImages @APMOBJECTID",
                      new SqlParameter("@APMOBJECTID", System.Data.SqlDbType.NVarChar, 100) { Value = APMOBJECTID }).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetItemImages() method of ProductManagement.cs", ex);
            }
            return lstObjectImage;
        }

        /// <summary>
        /// Removes the database row first and then the file, so a failed row delete stops before
        /// the file is touched.
        /// </summary>
        public int DeleteObjectImage(int? ObjectImageID, string FileName)
        {
            int iRetVal = 0;
            try
            {
                // A null ID is sent as 0.
                dbContext.Database.ExecuteSqlCommand("DeleteObjectImage @ObjectImageID",
                    new SqlParameter("@ObjectImageID", System.Data.SqlDbType.Int) { Value = ObjectImageID != null ? ObjectImageID : 0 }
                    );
                // delete file from root
                if (System.IO.File.Exists(HttpContext.Current.Server.MapPath("/") + Utility.GetWebConfigVar("Itemimg") + "/" + FileName))
                {
                    // The file is looked up directly under the configured image folder plus the
                    // given FileName; a missing file is skipped without error.
                    System.IO.File.Delete(HttpContext.Current.Server.MapPath("/") + Utility.GetWebConfigVar("Itemimg") + "/" + FileName);
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteObjectImage() method of ProductManagement.cs", ex);
            }
            return iRetVal;
        }

        /// <summary>
        /// Marks one image as the item's default; a null ID is sent as 0.
        /// </summary>
        public int UpdateDefaultImage(int? ObjectImageID, string APMOBJECTID)
        {
            int iRetVal = 0;
            try
            {
                dbContext.Database.ExecuteSqlCommand("UpdateDefaultImage @ObjectImageID, @APMOBJECTID",
                    new SqlParameter("@ObjectImageID", System.Data.SqlDbType.Int) { Value = ObjectImageID != null ? ObjectImageID : 0 },
                    new SqlParameter("@APMOBJECTID", System.Data.SqlDbType.NVarChar, 100) { Value = APMOBJECTID }
                    );
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in UpdateDefaultImage() method of ProductManagement.cs", ex);
            }
            return iRetVal;
        }

        /// <summary>
        /// Each entry has the form "order$imageId": "3$57" sets image 57 to sort order 3.
        /// </summary>
        public void SortImageOrder(string[] ImageArray)
        {
            try
            {
                foreach (var imagesortorder in ImageArray)
                {
                    // An entry with no '$' has no second part, so indexing [1] throws and the
                    // catch below ends the loop, leaving earlier updates applied.
                    var imagesortorderValue = imagesortorder.Split('$');
                    // The ID part is a string bound to an Int parameter, so it is converted at
                    // execution and a non-numeric ID throws.
                    dbContext.Database.ExecuteSqlCommand("SortImageOrder @ObjectImageID, @SortOrder",
                        new SqlParameter("@ObjectImageID", System.Data.SqlDbType.Int) { Value = imagesortorderValue[1] },
                        new SqlParameter("@SortOrder", System.Data.SqlDbType.NVarChar, 20) { Value = imagesortorderValue[0] }
                        );
                }
            }
            catch (Exception ex)
            {
                // Errors in any entry are logged and the rest of the array is not processed.
                SystemMessaging.WriteToLog("Error in UpdateDefaultImage() method of ProductManagement.cs", ex);
            }
        }

        #endregion

        #region Item Attachment

        // Method to upload item attachment to server.
        public void UploadItemAttachments(string APMOBJECTID, List<HttpPostedFileBase> attachmentUpload, string AttachmentToBeUploaded)
        {
            string filename = string.Empty;
            string selectedPath = string.Empty;
            string fileUploadFolder = string.Empty;
            try
            {
                int i = 0;
                foreach (HttpPostedFileBase file in attachmentUpload)
                {
                    // Same selection as for images: non-null files whose exact, case-sensitive
                    // name is in the comma-separated list.
                    if (file != null && Array.Exists(AttachmentToBeUploaded.Split(','), s => s.Equals(file.FileName)))
                    {
                        i = i + 1;
                        filename = System.IO.Path.GetFileName(file.FileName);
                        string Extension = System.IO.Path.GetExtension(file.FileName);
                        // Unlike images this is a block list: any extension except those in
                        // Constants.ScriptExtensions is accepted, after lowercasing.
                        if (!filename.ToLower().Contains("thumbs.db") && !Constants.ScriptExtensions.Contains(Extension.ToLower()))
                        {
                            // Same item-key prefix as images, so key X1 and report.pdf give
                            // X1-report.pdf.
                            filename = APMOBJECTID + '-' + filename;
                            ZENTEVEL.BE.ViewModel.ItemAttachment objItemAttachment = new ZENTEVEL.BE.ViewModel.ItemAttachment();
                            objItemAttachment.APMOBJECTID = APMOBJECTID;
                            objItemAttachment.FileName = filename;
                            
                            try
                            {
                                // Attachments go straight into the configured attachment folder
                                // with no resize step.
                                fileUploadFolder = Utility.GetWebConfigVar("ItemAttachments");
                                file.SaveAs(HttpContext.Current.Server.MapPath("/") + fileUploadFolder + "/" + filename);
                                // The database row is added only after SaveAs succeeds; a failed
                                // save is logged and no row is written.
                                AddItemAttachmentDetails(objItemAttachment);
                            }
                            catch (Exception ex)
                            {
                                SystemMessaging.WriteToLog("Error in UploadItemAttachments() method while file move functionality in ProductManagement.cs ", ex);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in UploadItemAttachments() method while file move functionality in ProductManagement.cs ", ex);
            }
        }

        /// <summary>
        /// Inserts one attachment row; the rows the procedure returns are mapped to ObjectImage and
        /// not used.
        /// </summary>
        public void AddItemAttachmentDetails(ZENTEVEL.BE.ViewModel.ItemAttachment objItemAttachment)
        {
            try
            {
                dbContext.Database.SqlQuery<ObjectImage>("AddUpdateAttachment @APMOBJECTID, @FileName",
                    new SqlParameter("@APMOBJECTID", System.Data.SqlDbType.NVarChar, 100) { Value = objItemAttachment.APMOBJECTID },
                    new SqlParameter("@FileName", System.Data.SqlDbType.NVarChar, 400) { Value = objItemAttachment.FileName }).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddItemAttachmentDetails() method of ProductManagement.cs", ex);
            }
        }

        public List<ItemAttachment> GetItemAttachment(string APMOBJECTID)
        {
            // Starts empty so a failure returns an empty list rather than null.
            List<ItemAttachment> lstItemAttachment = new List<ItemAttachment>();
            try
            {
                // Each returned row gets a FilePath built below from the site root and configured
                // folder.
                lstItemAttachment = dbContext.Database.SqlQuery<ItemAttachment>("GetItemAttachmentList @APMOBJECTID",
                      new SqlParameter("@APMOBJECTID", System.Data.SqlDbType.NVarChar, 100) { Value = APMOBJECTID }).ToList();
                if (lstItemAttachment.Count > 0)
                {
                    foreach (ItemAttachment objItemAttachment in lstItemAttachment)
                    {
                        // Builds a physical path, which can contain mixed separators: root
                        // C:\site\, folder att and file X1-a.pdf give C:\site\/att/X1-a.pdf.
                        objItemAttachment.FilePath = HttpContext.Current.Server.MapPath("/") + "/" + Utility.GetWebConfigVar("ItemAttachments") + "/" + objItemAttachment.FileName;
                        // Converts backslashes to forward slashes, turning the example into
                        // C:/site//att/X1-a.pdf.
                        objItemAttachment.FilePath = objItemAttachment.FilePath.Replace("\\", "/");
                        // Collapses doubled slashes in one pass, giving C:/site/att/X1-a.pdf; a
                        // run of three slashes would still leave two.
                        objItemAttachment.FilePath = objItemAttachment.FilePath.Replace("//", "/");
                    }
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetItemAttachment() method of ProductManagement.cs", ex);
            }

            return lstItemAttachment;
        }

        /// <summary>
        /// Deletes the attachment row by item key and file name, then removes the file from the
        /// attachment folder if it exists.
        /// </summary>
        public void DeleteAttachment(string APMOBJECTID, string FileName)
        {
            try
            {
                // FileName must be the stored, prefixed name, since it is used both to match the
                // row and to build the file path.
                dbContext.Database.ExecuteSqlCommand("DeleteAttachment @APMOBJECTID, @FileName",
                    new SqlParameter("@APMOBJECTID", System.Data.SqlDbType.NVarChar, 100) { Value = APMOBJECTID },
                    new SqlParameter("@FileName", System.Data.SqlDbType.VarChar, 250) { Value = FileName }
                    );

                // delete file from root
                if (System.IO.File.Exists(HttpContext.Current.Server.MapPath("/") + Utility.GetWebConfigVar("ItemAttachments") + "/" + FileName))
                {
                    System.IO.File.Delete(HttpContext.Current.Server.MapPath("/") + Utility.GetWebConfigVar("ItemAttachments") + "/" + FileName);
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteAttachment() method of ProductManagement.cs", ex);
            }

        }
        #endregion

        /// <summary>
        /// Returns 0 when the procedure returns no row or the call fails.
        /// </summary>
        public int GetActiveItemCount()
        {
            int iRetVal = 0;
            try
            {
                // FirstOrDefault on int gives 0 for an empty result.
                iRetVal = dbContext.Database.SqlQuery<int>("GetActiveItemCount ").FirstOrDefault();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetActiveItemCount() method of ProductManagement.cs", ex);
            }
            return iRetVal;
        }

        /// <summary>
        /// Same "order$id" format as SortImageOrder, but here the ID part is passed as text up to
        /// 200 characters.
        /// </summary>
        public void SortItemsOrder(string[] ImageArray)
        {
            try
            {
                foreach (var itemsortorder in ImageArray)
                {
                    // An entry without '$' throws on [1], ending the loop through the catch with
                    // earlier entries already updated.
                    var itemsortorderValue = itemsortorder.Split('$');
                    dbContext.Database.ExecuteSqlCommand("SortItemsOrder @Itemid, @SortOrder",
                        new SqlParameter("@Itemid", System.Data.SqlDbType.NVarChar, 200) { Value = itemsortorderValue[1] },
                        new SqlParameter("@SortOrder", System.Data.SqlDbType.NVarChar, 20) { Value = itemsortorderValue[0] }
                        );
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in SortItemsOrder() method of ProductManagement.cs", ex);
            }
        }

        /// <summary>
        /// Returns the filter definitions for one subcategory; this method has no catch, so
        /// database errors reach the caller.
        /// </summary>
        public List<BE.Models.SubcategoryFilter> GetFilters(int subcategoryID)
        {
            // This empty list is replaced by the query result below.
            List<BE.Models.SubcategoryFilter> lstFilter = new List<BE.Models.SubcategoryFilter>();
            
            lstFilter = dbContext.Database.SqlQuery<BE.Models.SubcategoryFilter>("GetFiltersBySubCategoryID @SubCategoryID",
                  new SqlParameter("@SubCategoryID", System.Data.SqlDbType.Int) { Value = subcategoryID }).ToList();

            return lstFilter;
        }
    }
}
