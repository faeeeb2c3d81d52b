/*
 * Provides create, update, read and delete operations for item specifications, their selectable
 * options, and the links between specifications and categories. Each operation calls one stored
 * procedure through a shared Entity Framework context. Add-or-update methods pass the record ID in
 * and out, write the ID the procedure returns back onto the caller's object, and report through a
 * ref argument whether the procedure found an existing match. Every method catches and logs its
 * own exceptions. Callers therefore see failure only as a zero row count, an empty object or an
 * empty list, never as a thrown exception.
 */
using ZENTEVEL.BE.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using ZENTEVEL.DAL;
using System.Data.SqlClient;
using System.Data;
using ZENTEVEL.Utilities;
using static ZENTEVEL.Utilities.Utility;


namespace ZENTEVEL.BLL
{
    /// <summary>
    /// Item Specification service to handle all ItemSpecification CRUD functionalities
    /// </summary>
    public class ItemSpecificationService
    {
        #region Variable declaration

        /// <summary>
        /// One context per service instance, created in the constructor and used by all methods
        /// below.
        /// </summary>
        ZENTEVELEntities dbContext;

        #endregion


        #region Constructor

        public ItemSpecificationService()
        {
            dbContext = new ZENTEVELEntities();
        }

        #endregion

        #region Specification

        /// <summary>
        /// method to Add Specification
        /// </summary>
        /// <param name="specification">
        ///  specification object parameter 
        /// </param>
        /// <returns>
        /// Returns No of rows effected
        /// </returns>
        public int AddUpdateItemSpecification(ItemSpecification specification, ref int specificationExists)
        {
            // Stays 0 if the command throws, which is how a caller can tell a failed save.
            // Otherwise it holds the affected-row count SQL Server reports for the procedure.
            int noOfRowsEffected = 0;
            try
            {
                // Built step by step because its direction must be set and its value read back
                // after the command runs.
                SqlParameter parameterSpecificationID = new SqlParameter();
                parameterSpecificationID.ParameterName = "ItemSpecificationID";
                parameterSpecificationID.SqlDbType = SqlDbType.Int;
                parameterSpecificationID.Value = specification.ItemSpecificationID;
                // InputOutput lets the procedure receive the current ID and return the ID it saved
                // under; that value is copied onto the specification below.
                parameterSpecificationID.Direction =  ParameterDirection.InputOutput;

                SqlParameter parameterExists = new SqlParameter();
                parameterExists.ParameterName = "IsExists";
                parameterExists.SqlDbType = SqlDbType.Int;
                // Output only: the procedure sets its value, which is read after the call.
                parameterExists.Direction = ParameterDirection.Output;

                

                // Parameters are bound by the names in the command text, so the argument order
                // does not have to match; the two OUT markers make SQL Server return their values.
                noOfRowsEffected = dbContext.Database.ExecuteSqlCommand("AddUpdateItemSpecification @ItemSpecificationID OUT,@Name,@Type, @IsExists OUT",
                    parameterSpecificationID, new SqlParameter("@Name", SqlDbType.NVarChar, 500) { Value = specification.Name },
                    new SqlParameter("@Type", SqlDbType.Int) { Value = specification.Type }, parameterExists);

                // The ref argument is written only when the command succeeds; after an exception
                // it keeps the caller's value.
                specificationExists = (int)parameterExists.Value;

                // Writing back the ID lets a caller that saved a new specification use its
                // assigned ID at once, for example to add options to it.
                specification.ItemSpecificationID = (int)parameterSpecificationID.Value;

            }

            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddUpdateItemSpecification() method of ItemspecificationService.cs",
                    ex);
            }

            return noOfRowsEffected;
        }

        /// <summary>
        /// method to get specification details
        /// </summary>
        /// <param name="itemSpecificationID">specificationId parameter</param>
        /// <returns>Return specification details</returns>
        public ItemSpecification GetItemSpecificationDetails(int itemSpecificationID)
        {
            // Replaced by the query result, which is null when no row comes back; the return below
            // restores a non-null value.
            ItemSpecification specification = new ItemSpecification();

            try
            {
                // FirstOrDefault takes the first row returned and gives null when there is none.
                specification = dbContext.Database.SqlQuery<ItemSpecification>("GetItemSpecificationDetails @ItemSpecificationID",
                  new SqlParameter("@ItemSpecificationID", SqlDbType.Int) { Value = itemSpecificationID }).FirstOrDefault();

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetItemSpecificationOptionList() method of ItemspecificationService.cs",
                    ex);
            }
            // Never returns null: a missing row and a failed query both give a new, empty
            // ItemSpecification. Callers must inspect its ID or fields to tell found from not
            // found.
            return specification == null ? new ItemSpecification() : specification;
        }

        /// <summary>
        /// Returns the specifications the procedure lists for one subcategory; an exception is
        /// logged and leaves the empty list created below.
        /// </summary>
        public List<ItemSpecification> GetItemSpecificationList(int subCategoryID)
        {
            List<ItemSpecification> listSpecification = new List<ItemSpecification>();

            try
            {
                listSpecification = dbContext.Database.SqlQuery<ItemSpecification>("GetItemSpecificationList @SubCategoryID",
                  new SqlParameter("@SubCategoryID", SqlDbType.Int) { Value = subCategoryID }).ToList();

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetItemSpecificationOptionList() method of ItemspecificationService.cs",
                    ex);
            }
            // Callers always get a list: empty when the query finds nothing or fails.
            return listSpecification == null ? new List<ItemSpecification>() : listSpecification;
        }

        /// <summary>
        /// method to delete specification
        /// </summary>
        /// <param name="itemSpecificationID">specificationId parameter</param>
        /// <returns>Returns No of rows effected</returns>
        public int DeleteItemSpecification(int itemSpecificationID)
        {
            int noOfRowsEffected = 0;

            try
            {
                // Returns the procedure's affected-row count, or 0 when the command throws.
                noOfRowsEffected = dbContext.Database.ExecuteSqlCommand("DeleteItemSpecification @ItemSpecificationID",
                  new SqlParameter("@ItemSpecificationID", SqlDbType.Int) { Value = itemSpecificationID });

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteItemSpecification() method of ItemspecificationService.cs",
                    ex);
            }
            return noOfRowsEffected;
        }

        #endregion

        #region Specification Option

        /// <summary>
        /// method to add specificationOption
        /// </summary>
        /// <param name="specificationOption">
        ///  specification option object parameter 
        /// </param>
        /// <returns>
        /// Returns No of rows effected
        /// </returns>
        public int AddUpdateItemSpecificationOption(ItemSpecificationOption specificationOption, ref int optionExists)
        {
            int noOfRowsEffected = 0;
            try
            {
                // As with specifications, this parameter carries the option ID in and the saved ID
                // back out, so its direction must be set and its value read after execution.
                SqlParameter parameterSpecificationOptionID = new SqlParameter();
                parameterSpecificationOptionID.ParameterName = "ItemSpecificationOptionID";
                parameterSpecificationOptionID.SqlDbType = SqlDbType.Int;
                parameterSpecificationOptionID.Value = specificationOption.ItemSpecificationOptionID;
                parameterSpecificationOptionID.Direction = ParameterDirection.InputOutput;

                SqlParameter parameterExists = new SqlParameter();
                parameterExists.ParameterName = "IsExists";
                parameterExists.SqlDbType = SqlDbType.Int;
                parameterExists.Direction = ParameterDirection.Output;
             

                // The option is tied to its parent through ItemSpecificationID. IsExists carries
                // the procedure's answer on whether a matching option already exists.
                noOfRowsEffected = dbContext.Database.ExecuteSqlCommand("AddUpdateItemSpecificationOption @ItemSpecificationOptionID OUT, @ItemSpecificationID,@OptionName, @IsExists OUT",
                    parameterSpecificationOptionID,
                     new SqlParameter("@ItemSpecificationID", SqlDbType.Int) { Value = specificationOption.ItemSpecificationID },
                    new SqlParameter("@OptionName", SqlDbType.NVarChar, 500) { Value = specificationOption.OptionName }, parameterExists);

                // Both output values are read only after the command returns; after an exception
                // neither the ref argument nor the option's ID changes.
                optionExists = (int)parameterExists.Value;

                specificationOption.ItemSpecificationOptionID = (int)parameterSpecificationOptionID.Value;
            }

            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddUpdateItemSpecificationOption() method of ItemspecificationService.cs",
                    ex);
            }

            return noOfRowsEffected;
        }

        /// <summary>
        /// method to get specification option details
        /// </summary>
        /// <param name="itemSpecificationOptionID">specification Option ID parameter</param>
        /// <returns>Return specificationOption details</returns>
        public ItemSpecificationOption GetItemSpecificationOptionDetails(int itemSpecificationOptionID)
        {
            // Same pattern as the specification lookup: the result is replaced by the query and
            // restored to a new object if null.
            ItemSpecificationOption specificationOption = new ItemSpecificationOption();

            try
            {
                specificationOption = dbContext.Database.SqlQuery<ItemSpecificationOption>("GetItemSpecificationOptionDetails @ItemSpecificationOptionID",
                      new SqlParameter("@ItemSpecificationOptionID", SqlDbType.Int) { Value = itemSpecificationOptionID }).FirstOrDefault();

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetItemSpecificationOptionList() method of ItemspecificationService.cs",
                    ex);
            }
            // An empty ItemSpecificationOption, not null, comes back when nothing is found or the
            // query fails.
            return specificationOption == null ? new ItemSpecificationOption() : specificationOption;
        }

        /// <summary>
        /// method to Get item specification option list
        /// </summary>
        /// <param name="itemSpecificationID"> specification ID parameter</param>
        /// <returns>Returns specificationOption details</returns>
        public List<ItemSpecificationOption> GetItemSpecificationOptionList(int itemSpecificationID)
        {
            List<ItemSpecificationOption> listSpecificationOption = new List<ItemSpecificationOption>();

            try
            {
                // Lists the options that belong to one specification, keyed by the specification's
                // ID rather than a category.
                listSpecificationOption = dbContext.Database.SqlQuery<ItemSpecificationOption>("GetItemSpecificationOptionList @ItemSpecificationID",
                      new SqlParameter("@ItemSpecificationID", SqlDbType.Int) { Value = itemSpecificationID }).ToList();

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetItemSpecificationOptionList() method of ItemspecificationService.cs",
                    ex);
            }
            // Always a list, empty when no options exist or the query fails.
            return listSpecificationOption == null ? new List<ItemSpecificationOption>() : listSpecificationOption;
        }

        /// <summary>
        /// method to delete specification option
        /// </summary>
        /// <param name="itemSpecificationOptionID">specification Option ID parameter</param>
        /// <returns>Returns No of rows effected</returns>
        public int DeleteItemSpecificationOption(int itemSpecificationOptionID)
        {
            int noOfRowsEffected = 0;

            try
            {
                // Returns the affected-row count, or 0 when the command throws.
                noOfRowsEffected = dbContext.Database.ExecuteSqlCommand("DeleteItemSpecificationOption @ItemSpecificationOptionID",
                      new SqlParameter("@ItemSpecificationOptionID", SqlDbType.Int) { Value = itemSpecificationOptionID });

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteItemSpecificationOption() method of ItemspecificationService.cs",
                    ex);
            }
            return noOfRowsEffected;
        }

        #endregion

        #region Category-Specification mapping

        /// <summary>
        /// method to assign a specification to a category
        /// </summary>
        /// <param name="categoryID">category ID parameter</param>
        /// <param name="specificationID">specification ID parameter</param>
        /// <returns>
        /// Returns No of rows effected
        /// </returns>
        public int AssignItemSpecificationToCategory(int categoryID,int specificationID)
        {
            int noOfRowsEffected = 0;
            try
            {
                // The method takes the category first, but the command names ItemSpecificationID
                // first. Binding is by parameter name, so each value still reaches the matching
                // procedure parameter.
                noOfRowsEffected = dbContext.Database.ExecuteSqlCommand("AssignItemSpecificationToCategory @ItemSpecificationID, @CategoryID",
                   new SqlParameter("@ItemSpecificationID", SqlDbType.Int) { Value = specificationID },
                     new SqlParameter("@CategoryID", SqlDbType.Int) { Value = categoryID });
              
            }

            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AssignItemSpecificationToCategory() method of ItemspecificationService.cs",
                    ex);
            }

            // 0 here covers both a failed command and a procedure that reported no affected rows.
            return noOfRowsEffected;
        }

        /// <summary>
        /// Read side of AssignItemSpecificationToCategory: returns the specifications linked to a
        /// category, or an empty list when there are none or the query fails.
        /// </summary>
        public List<ItemSpecification> GetCategoryItemSpecificationList(int categoryID)
        {
            List<ItemSpecification> specificationList = new List<ItemSpecification>();

            try
            {
                specificationList = dbContext.Database.SqlQuery<ItemSpecification>("GetCategoryItemSpecificationList @CategoryID",
                      new SqlParameter("@CategoryID", SqlDbType.Int) { Value = categoryID }).ToList();

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetCategoryItemSpecificationList() method of ItemspecificationService.cs",
                    ex);
            }
            return specificationList == null ? new List<ItemSpecification>() : specificationList;
        }

        /// <summary>
        /// method to remove a specification from a category
        /// </summary>
        /// <param name="categoryID">category ID parameter</param>
        /// <param name="specificationID">specification ID parameter</param>
        /// <returns>Returns No of rows effected</returns>
        public int DeleteCategoryItemSpecification(int categoryID, int specificationID)
        {
            int noOfRowsEffected = 0;

            try
            {
                // Both IDs are passed so that one category–specification pairing is targeted; as
                // in the assign method, values are bound by name, not by position.
                noOfRowsEffected = dbContext.Database.ExecuteSqlCommand("DeleteCategoryItemSpecification @ItemSpecificationID, @CategoryID",
                      new SqlParameter("@ItemSpecificationID", SqlDbType.Int) { Value = specificationID },
                     new SqlParameter("@CategoryID", SqlDbType.Int) { Value = categoryID });

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteCategoryItemSpecification() method of ItemspecificationService.cs",
                    ex);
            }
            // 0 means either nothing matched or the command failed; only the log tells the two
            // apart.
            return noOfRowsEffected;
        }

        #endregion
    }
}
