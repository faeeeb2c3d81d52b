/*
 * Stores and reads home page bottom banners in two parts. A base record holds images, sort order,
 * enable flag and button targets. A per-language record holds headings, button texts, alt text and
 * subheadline. Saving takes two calls in order on the same model: AddupdateHomeBottomBanner writes
 * the base record and puts the procedure's output id into model.HomeBottomBannerID, then
 * AddUpdateHomeBottomBannerMLInformation writes the language record under that id. The two save
 * methods log and rethrow failures. The readers and the status update log and swallow them, with
 * the readers returning an empty list or banner.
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
    public class HomeBottomBannerService
    {
        /// <summary>
        /// Each service instance creates and keeps its own entity context.
        /// </summary>
        ZENTEVELEntities dbContext;
        public HomeBottomBannerService()
        {
            dbContext = new ZENTEVELEntities();
        }
        public void AddupdateHomeBottomBanner(HomeBottomBanner model)
        {
            // Marked as output so its value can be read once the procedure has run.
            SqlParameter NewImageID = new SqlParameter();
            try
            {
                NewImageID.ParameterName = "@NewImageID";
                NewImageID.SqlDbType = System.Data.SqlDbType.Int;
                NewImageID.Direction = System.Data.ParameterDirection.Output;

                // SqlQuery is lazy, so FirstOrDefault is what actually executes the procedure. The
                // returned row itself is discarded.
                dbContext.Database.SqlQuery<HomeBottomBanner>("AddupdateHomeBottomBanner  @ImageID,@BackGroundImageName, @ImageName ,@SortOrder,@IsEnable,@Button1OpenInNewWindow ,@Button2OpenInNewWindow ,@Button3OpenInNewWindow ,@Button1NavigateUrl ,@Button2NavigateUrl, @Button3NavigateUrl ,@NewImageID OUT "
                        , new SqlParameter("@ImageID", System.Data.SqlDbType.Int) { Value = model.ImageID }
                        , new SqlParameter("@BackGroundImageName", System.Data.SqlDbType.NVarChar, 250) { Value = model.BackGroundImageName }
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

                // This line must come after FirstOrDefault, or the output is not yet filled. A
                // DBNull output makes Convert.ToInt32 throw, which is logged and rethrown below.
                model.HomeBottomBannerID = Convert.ToInt32(NewImageID.Value);



            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddupdateHomeBottomBanner() method of HomeBottomBannerService.cs", ex);
                // Rethrown so the caller sees the failure, since the language step depends on the
                // id this call sets.
                throw;
            }
        }
        public void AddUpdateHomeBottomBannerMLInformation(int HomePageImageID, HomeBottomBanner model)
        {
            try
            {
                // @LanguageID is fixed at 1, so every call writes texts for language id 1. Null
                // subheading, alt text, URLs and subheadline go as DBNull, while the heading and
                // the three button texts are sent as given. FirstOrDefault forces execution.
                dbContext.Database.SqlQuery<HomeBottomBanner>("AddUpdateHomeBottomBannerML  @ImageID, @ImageHeading ,@ImageSubHeading,@Button1Text,@Button2Text ,@Button3Text ,@LanguageID , @ImageAlt,@Button1NavigateUrl ,@Button2NavigateUrl, @Button3NavigateUrl,@SubHeadLine"

                        , new SqlParameter("@ImageID", System.Data.SqlDbType.Int) { Value = model.HomeBottomBannerID }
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
                        new SqlParameter("@SubHeadLine", System.Data.SqlDbType.NVarChar, 500) { Value = (object)model.SubHeadLine ?? DBNull.Value }).FirstOrDefault();

            }
            catch (Exception ex)
            {
                // Logged and rethrown like the base save, so a failed language write reaches the
                // caller.
                SystemMessaging.WriteToLog("Error in AddUpdateHomeBottomBannerMLInformation() method of HomeBottomBannerService.cs", ex);
                throw;
            }
        }

         

        /// <summary>
        /// Returns whatever banners GetHomeBottomBanerList selects for the language. On an
        /// exception, only the log entry is written and the empty list from the initializer comes
        /// back.
        /// </summary>
        public List<HomeBottomBanner> GetHomeBottomBanerList(int LanguageID)
        {
            List<HomeBottomBanner> HomeBottomBanerList = new List<HomeBottomBanner>();
            try
            {
                HomeBottomBanerList = dbContext.Database.SqlQuery<HomeBottomBanner>("GetHomeBottomBanerList @LanguageID"
                              , new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = LanguageID }
                          ).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetHomeBottomBanerList() method of HomeBottomBannerService.cs", ex);
            }
            if (HomeBottomBanerList == null)
                return new List<HomeBottomBanner>();
            return HomeBottomBanerList;
        }
        /// <summary>
        /// Same flow as GetHomeBottomBanerList, but calls the GetHomeBottomBanerListAdmin
        /// procedure, which decides which rows are included.
        /// </summary>
        public List<HomeBottomBanner> GetHomeBottomBanerListAdmin(int LanguageID)
        {
            List<HomeBottomBanner> HomeBottomBanerList = new List<HomeBottomBanner>();
            try
            {
                HomeBottomBanerList = dbContext.Database.SqlQuery<HomeBottomBanner>("GetHomeBottomBanerListAdmin @LanguageID"
                              , new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = LanguageID }
                          ).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetHomeBottomBanerListAdmin() method of HomeBottomBannerService.cs", ex);
            }
            if (HomeBottomBanerList == null)
                return new List<HomeBottomBanner>();
            return HomeBottomBanerList;
        }
        /// <summary>
        /// Reads one banner by ImageID. No row or a failure yields a new empty HomeBottomBanner, so
        /// callers must check its id rather than test for null.
        /// </summary>
        public HomeBottomBanner EditHomeBottomBanerList(int ImageID)
        {
            HomeBottomBanner HomeBottomBaner = new HomeBottomBanner();
            try
            {
                HomeBottomBaner = dbContext.Database.SqlQuery<HomeBottomBanner>("EditHomeBottomBanerList @ImageID"
                              , new SqlParameter("@ImageID", System.Data.SqlDbType.Int) { Value = ImageID }
                          ).FirstOrDefault();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in EditHomeBottomBanerList() method of HomeBottomBannerService.cs", ex);
            }
            if (HomeBottomBaner == null)
                return new HomeBottomBanner();
            return HomeBottomBaner;
        }
        public void UpdateStatusForHomeBottomBaner(int ImageID)
        {
            try
            {
                // Ids of zero or below skip the database call entirely, and nothing is logged.
                if (ImageID > 0)
                {
                    // ExecuteSqlCommand runs immediately, and the affected-row count it returns is
                    // not used.
                    dbContext.Database.ExecuteSqlCommand("UpdateStatusForHomeBottomBaner @ImageID"
                                 , new SqlParameter("@ImageID", System.Data.SqlDbType.Int) { Value = ImageID }
                              );
                }
            }
            catch (Exception ex)
            {
                // The failure is only logged, so the caller cannot distinguish a failed update
                // from a successful one.
                SystemMessaging.WriteToLog("Error in UpdateStatusForHomeBottomBaner() method of HomeBottomBannerService.cs", ex);

            }

        }
    }
}
