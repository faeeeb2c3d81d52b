/*
 * Reads and maintains video library records through stored procedures, using one Entity Framework
 * context per instance for every call except deletion, which opens and disposes its own context.
 * Read methods catch and log any exception and fall back to an empty list or a new VideoLibrary,
 * so they never hand back null. The add/update and sort methods log and then rethrow, so those
 * failures reach the caller. Deletion reports success as a bool derived from the affected-row
 * count.
 */
using ZENTEVEL.BE.Models;
using ZENTEVEL.DAL;
using ZENTEVEL.Utilities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace ZENTEVEL.BLL
{
    public class VideoLibraryService
    {
        ZENTEVELEntities dbContext;
        public VideoLibraryService()
        {
            dbContext = new ZENTEVELEntities();
        }

        public List<VideoLibrary> GetVideoLibraryList()
        {
            List<VideoLibrary> model = new List<VideoLibrary>();
            // On an exception, model keeps the empty list created above, so the caller sees no
            // rows instead of an error.
            try
            {
                model = dbContext.Database.SqlQuery<VideoLibrary>("GetVideoLibraryList ").ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetVideoLibraryList() method of VideoLibraryService.cs", ex);
            }
            if (model == null) { return new List<VideoLibrary>(); }
            return model;
        }
        public void AddUpdateVideoLibraryInformation(VideoLibrary model)
        {
            try
            {
                // SqlQuery is lazy, so FirstOrDefault is what makes the procedure run; the row it
                // returns is discarded. Link and Description become DBNull when null so the
                // procedure receives SQL NULL, and Description's size of -1 means NVARCHAR(MAX).
                dbContext.Database.SqlQuery<VideoLibrary>("AddUpdateVideoLibrary @VideoLibraryID, @Title , @Link, @Description, @IsEnable , @IsDeleted",
                    new SqlParameter("@VideoLibraryID", System.Data.SqlDbType.Int) { Value = model.VideoLibraryID },
                    new SqlParameter("@Title", System.Data.SqlDbType.NVarChar, 200) { Value = model.Title },
                    new SqlParameter("@Link ", System.Data.SqlDbType.NVarChar, 200) { Value = (object)model.Link ?? DBNull.Value },
                    new SqlParameter("@Description ", System.Data.SqlDbType.NVarChar, -1) { Value = (object)model.Description ?? DBNull.Value },
                    new SqlParameter("@IsEnable  ", System.Data.SqlDbType.Bit) { Value = model.IsEnable },
                    new SqlParameter("@IsDeleted  ", System.Data.SqlDbType.Bit) { Value = model.IsDeleted }).FirstOrDefault();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddupdateVideoLibraryInformation() method of VideoLibraryService.cs", ex);
                // The exception is rethrown after logging so the caller learns the save failed.
                throw;
            }
        }
        public VideoLibrary EditVideoLibraryDetails(int VideoLibraryID)
        {
            VideoLibrary model = new VideoLibrary();
            try
            {
                // FirstOrDefault yields null when no row matches the ID, and the check below then
                // returns a blank VideoLibrary. The same result comes after a logged exception,
                // because model still holds the instance created above.
                model = dbContext.Database.SqlQuery<VideoLibrary>("EditVideoLibraryDetails @VideoLibraryID",
                    new SqlParameter("@VideoLibraryID", System.Data.SqlDbType.Int) { Value = VideoLibraryID }).FirstOrDefault();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in EditVideoLibraryDetails() method of VideoLibraryService.cs", ex);
            }
            if (model == null) { return new VideoLibrary(); }
            return model;
        }
        public bool DeleteVideoLibraryDetails(int VideoLibraryID)
        {
            int returnValue = 0;
            try
            {
                // A separate context runs the delete and is disposed when the using block ends;
                // the instance's shared context is not involved.
                using (ZENTEVELEntities db = new ZENTEVELEntities())
                {
                    returnValue = db.Database.ExecuteSqlCommand("DeleteVideoLibraryDetails @VideoLibraryID",
                    new SqlParameter("@VideoLibraryID", System.Data.SqlDbType.Int) { Value = VideoLibraryID });
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteVideoLibraryDetails() method of VideoLibraryService.cs", ex);
            }

            // ExecuteSqlCommand returns the affected-row count reported by SQL Server, and any
            // positive count gives true. Zero rows, or a logged exception that leaves returnValue
            // at 0, gives false.
            if (returnValue > 0)
                return true;
            else
                return false;
        }

        public List<VideoLibrary> GetVideoLibraryListForWebsite()
        {
            List<VideoLibrary> model = new List<VideoLibrary>();
            try
            {
                model = dbContext.Database.SqlQuery<VideoLibrary>("GetVideoLibraryListForWebsite ").ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetVideoLibraryListForWebsite() method of VideoLibraryService.cs", ex);
            }
            if (model == null) { return new List<VideoLibrary>(); }
            return model;
        }

        public List<VideoLibrary> GetVideoLibraryDetailsByTitle(string Title)
        {
            List<VideoLibrary> model = new List<VideoLibrary>();
            try
            {
                model = dbContext.Database.SqlQuery<VideoLibrary>("GetVideoLibraryDetailsByTitle @Title",
                   new SqlParameter("@Title", System.Data.SqlDbType.NVarChar, 200) { Value = Title }).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetVideoLibraryDetailsByTitle() method of VideoLibraryService.cs", ex);
            }
            if (model == null) { return new List<VideoLibrary>(); }
            return model;
        }
        /// <summary>
        /// Each entry has the form "order$id": for "3$17" the split gives ["3", "17"], so video 17
        /// gets sort order "3". The ID string is converted to Int when the command runs. An entry
        /// without '$' throws at strSplit[1], and that exception is logged and rethrown.
        /// </summary>
        public void SortVideoLibraryOrder(string[] ImageArray)
        {
            try
            {
                // Each entry runs as its own command and this method starts no transaction, so
                // entries processed before a failure keep their new order.
                foreach (string str in ImageArray)
                {
                    string[] strSplit = str.Split('$');
                    dbContext.Database.ExecuteSqlCommand("SortVideoLibraryOrder @VideoLibraryID, @SortOrder",
                        new SqlParameter("@VideoLibraryID", System.Data.SqlDbType.Int) { Value = strSplit[1] },
                        new SqlParameter("@SortOrder", System.Data.SqlDbType.NVarChar, 20) { Value = strSplit[0] });
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in SortVideoLibraryOrder() method of VideoLibraryServices.cs", ex);
                throw;
            }
        }
    }
}
