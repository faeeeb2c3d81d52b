/*
 * Stores and reads home page images in the same two-part way as the bottom-banner service, using
 * its own procedures. It has no background image, and the language record carries a description
 * instead of a subheadline. A save is two calls in order on one model: AddupdateHomePageImage
 * writes the base record and puts the output id into model.HomePageImageID, then
 * AddupdateHomePageImageInformation writes the language texts under that id. The save methods log
 * and rethrow. The readers and the status update log and swallow exceptions, with the readers
 * falling back to an empty list or object.
 */
using ZENTEVEL.BE.Models;
using ZENTEVEL.DAL;
using ZENTEVEL.Utilities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
namespace ZENTEVEL.BLL
{
    public class HomePageManagementService
    {
        /// <summary>
        /// Each instance creates and keeps its own entity context.
        /// </summary>
        ZENTEVELEntities dbContext;
        public HomePageManagementService()
        {
            dbContext = new ZENTEVELEntities();
        }
        /// <summary>
        /// Sends model.ImageID with the image name, sort order, enable flag and button settings.
        /// Null navigate URLs are converted to DBNull.
        /// </summary>
        public void AddupdateHomePageImage(HomePageManagement model)
        {
            // Declared as an output parameter so the id the procedure produces can be read after
            // the call.
            SqlParameter NewImageID = new SqlParameter();
            try
            {
                NewImageID.ParameterName = "@NewImageID";
                NewImageID.SqlDbType = System.Data.SqlDbType.Int;
                NewImageID.Direction = System.Data.ParameterDirection.Output;

                // Nothing is executed until FirstOrDefault enumerates the lazy SqlQuery result,
                // and the returned row is ignored.
                dbContext.Database.SqlQuery<HomePageManagement>("AddupdateHomePageImage  @ImageID, @ImageName ,@SortOrder,@IsEnable,@Button1OpenInNewWindow ,@Button2OpenInNewWindow ,@Button3OpenInNewWindow ,@Button1NavigateUrl ,@Button2NavigateUrl, @Button3NavigateUrl ,@NewImageID OUT "
                        , new SqlParameter("@ImageID", System.Data.SqlDbType.Int) { Value = model.ImageID }
                        , new SqlParameter("@ImageName", System.Data.SqlDbType.NVarChar, 250) { Value = model.ImageName }
                        , new SqlParameter("@SortOrder", System.Data.SqlDbType.Int) { Value = model.SortOrder }
                        , new SqlParameter("@IsEnable", System.Data.SqlDbType.Int) { Value = model.IsEnable }
                        , new SqlParameter("@Button1OpenInNewWindow", System.Data.SqlDbType.Bit) { Value = model.Button1OpenInNewWindow }
                        , new SqlParameter("@Button2OpenInNewWindow", System.Data.SqlDbType.Bit) { Value = model.Button2OpenInNewWindow }
                        , new SqlParameter("@Button3OpenInNewWindow", System.Data.SqlDbType.Bit) { Value = model.Button3OpenInNewWindow }
                        , new SqlParameter("@Button1NavigateUrl", System.Data.SqlDbType.NVarChar, 200) { Value = (object)model.Button1NavigateUrl ?? DBNull.Value }
                        , new SqlParameter("@Button2NavigateUrl", System.Data.SqlDbType.NVarChar, 200) { Value = (object)model.Button2NavigateUrl ?? DBNull.Value }
                        , new SqlParameter("@Button3NavigateUrl", System.Data.SqlDbType.NVarChar, 200) { Value = (object)model.Button3NavigateUrl ?? DBNull.Value }
                       , NewImageID).FirstOrDefault();

                // Read only after the procedure has run. If the output is DBNull, Convert.ToInt32
                // throws into the catch, which logs and rethrows.
                model.HomePageImageID = Convert.ToInt32(NewImageID.Value);


                
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddupdateHomePageImage() method of HomePageManagementService.cs", ex);
                // Rethrown because the following language save relies on the HomePageImageID set
                // above.
                throw;
            }
        }
            public void AddupdateHomePageImageInformation(int HomePageImageID, HomePageManagement model)
        {
            try
            {
                // Language id is hard-set to 1. Subheading, alt text, the three URLs and
                // description become DBNull when null, while the heading and button texts are sent
                // unchanged. FirstOrDefault triggers the execution.
                dbContext.Database.SqlQuery<HomePageManagement>("AddUpdateHomePageImageML  @ImageID, @ImageHeading ,@ImageSubHeading,@Button1Text,@Button2Text ,@Button3Text ,@LanguageID , @ImageAlt,@Button1NavigateUrl ,@Button2NavigateUrl, @Button3NavigateUrl,@Description "
                        , new SqlParameter("@ImageID", System.Data.SqlDbType.Int) { Value = model.HomePageImageID }
                        , new SqlParameter("@ImageHeading ", System.Data.SqlDbType.NVarChar, 200) { Value = model.ImageHeading }
                        , new SqlParameter("@ImageSubHeading  ", System.Data.SqlDbType.NVarChar, 200) { Value = (object)model.ImageSubHeading ?? DBNull.Value }
                        , new SqlParameter("@Button1Text ", System.Data.SqlDbType.NVarChar, 200) { Value = model.Button1Text }
                        , new SqlParameter("@Button2Text  ", System.Data.SqlDbType.NVarChar, 200) { Value = model.Button2Text }
                        , new SqlParameter("@Button3Text ", System.Data.SqlDbType.NVarChar, 200) { Value = model.Button3Text }
                        , new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = 1 }
                        , new SqlParameter("@ImageAlt", System.Data.SqlDbType.NVarChar, 200) { Value = (object)model.ImageAlt ?? DBNull.Value }
                       , new SqlParameter("@Button1NavigateUrl", System.Data.SqlDbType.NVarChar, 200) { Value = (object)model.Button1NavigateUrl ?? DBNull.Value }
                       , new SqlParameter("@Button2NavigateUrl", System.Data.SqlDbType.NVarChar, 200) { Value = (object)model.Button2NavigateUrl ?? DBNull.Value }
                        , new SqlParameter("@Button3NavigateUrl", System.Data.SqlDbType.NVarChar, 200) { Value = (object)model.Button3NavigateUrl ?? DBNull.Value },
                        new SqlParameter("@Description", System.Data.SqlDbType.NVarChar, 500) { Value = (object)model.Description ?? DBNull.Value }).FirstOrDefault();

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddupdateHomePageImageInformation() method of HomePageManagementService.cs", ex);
                // A failed language write is rethrown after logging so the caller sees it.
                throw;
            }
        }
       
        /// <summary>
        /// Returns the rows GetHomePageManagementList selects for the language. An exception leaves
        /// the initial empty list as the result after logging.
        /// </summary>
        public List<HomePageManagement> GetHomePageManagementList(int LanguageID)
        {
            List<HomePageManagement> HomePageManagementList = new List<HomePageManagement>();
            try
            {
                HomePageManagementList = dbContext.Database.SqlQuery<HomePageManagement>("GetHomePageManagementList @LanguageID"
                              , new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = LanguageID }
                          ).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetHomePageManagementList() method of HomePageManagementServices.cs", ex);
            }
            if (HomePageManagementList == null)
                return new List<HomePageManagement>();
            return HomePageManagementList;
        }
        /// <summary>
        /// Follows the same steps as GetHomePageManagementList but calls
        /// GetHomePageManagementListAdmin, which determines which rows are included.
        /// </summary>
        public List<HomePageManagement> GetHomePageManagementListAdmin(int LanguageID)
        {
            List<HomePageManagement> HomePageManagementList = new List<HomePageManagement>();
            try
            {
                HomePageManagementList = dbContext.Database.SqlQuery<HomePageManagement>("GetHomePageManagementListAdmin @LanguageID"
                              , new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = LanguageID }
                          ).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetHomePageManagementListAdmin() method of HomePageManagementServices.cs", ex);
            }
            if (HomePageManagementList == null)
                return new List<HomePageManagement>();
            return HomePageManagementList;
        }
        /// <summary>
        /// Fetches a single record by ImageID. A missing row or an exception gives back a new empty
        /// HomePageManagement, never null.
        /// </summary>
        public HomePageManagement EditHomePageManagementList(int ImageID)
        {
            HomePageManagement HomePageManagement = new HomePageManagement();
            try
            {
                HomePageManagement = dbContext.Database.SqlQuery<HomePageManagement>("EditHomePageManagementList @ImageID"
                              , new SqlParameter("@ImageID", System.Data.SqlDbType.Int) { Value = ImageID }
                          ).FirstOrDefault();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in EditHomePageManagementList() method of HomePageManagementServices.cs", ex);
            }
            if (HomePageManagement == null)
                return new HomePageManagement();
            return HomePageManagement;
        }
        public void UpdateStatusForHomePageManagement(int ImageID)
        {
            try
            {
                // Non-positive ids are ignored without touching the database or logging anything.
                if (ImageID > 0)
                {
                    // Executes the UpdateStatusForHomePageImageManagement procedure at once, and
                    // its affected-row count is discarded.
                    dbContext.Database.ExecuteSqlCommand("UpdateStatusForHomePageImageManagement @ImageID"
                                 , new SqlParameter("@ImageID", System.Data.SqlDbType.Int) { Value = ImageID }
                              );
                }
            }
            catch (Exception ex)
            {
                // Only logged, so a failed status change is invisible to the caller.
                SystemMessaging.WriteToLog("Error in UpdateStatusForHomePageManagement() method of HomePageManagement.cs", ex);

            }

        }
    }
}
