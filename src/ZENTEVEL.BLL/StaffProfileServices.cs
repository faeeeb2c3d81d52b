/*
 * Reads and writes staff profiles and a single staff profile page by running stored procedures as
 * raw SQL on an Entity Framework context. One context created in the constructor serves every
 * method except DeleteStaffProfileData, which opens its own context and disposes it. Read methods
 * log exceptions and return an empty list or a new object instead of null, so callers cannot tell
 * a failure apart from a lack of data. The write methods handle errors differently:
 * AddUpdateStaffInformation and SortStaffProfileSortOrder rethrow after logging, while
 * AddUpdateStaffProfilePageInformation only logs.
 */
using ZENTEVEL.BE.Models;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.DAL;
using ZENTEVEL.Utilities;
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using System.Linq;
namespace ZENTEVEL.BLL
{
    public class StaffProfileServices
    {
        /// <summary>
        /// Created once per service instance and reused by all of its methods, so the instance
        /// carries one context across calls.
        /// </summary>
        private ZENTEVELEntities dbContext;
        public StaffProfileServices()
        {
            dbContext = new ZENTEVELEntities();
        }

        public List<StaffProfileViewModel> GetStaffProfileList()
        {
            List<StaffProfileViewModel> lstStaffProfile = new List<StaffProfileViewModel>();
            try
            {
                // SqlQuery maps the result columns to StaffProfileViewModel properties by name,
                // and ToList runs the procedure immediately.
                lstStaffProfile = (dbContext.Database.SqlQuery<StaffProfileViewModel>("GetStaffProfileList ")).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetStaffProfileList() method of StaffProfileServices.cs", ex);
            }
            if (lstStaffProfile == null)
            { return new List<StaffProfileViewModel>(); }
            return lstStaffProfile;
        }
        /// <summary>
        /// Returns the first row for the id. When there is no row or the query fails, it returns a
        /// new StaffProfile with default values, so an unknown id looks like an empty record.
        /// </summary>
        public StaffProfile EditStaffProfileDetails(int StaffProfileID)
        {
            StaffProfile model = new StaffProfile();
            try
            {
                var Param1 = new SqlParameter("@StaffProfileID", System.Data.SqlDbType.Int) { Value = StaffProfileID };
                model = dbContext.Database.SqlQuery<StaffProfile>("EditStaffProfileDetails @StaffProfileID", Param1).FirstOrDefault();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in EditStaffProfileDetails() method of StaffProfileServices.cs", ex);
            }
            if (model == null)
            {
                return new StaffProfile();
            }
            return model;
        }

        /// <summary>
        /// Sends every field to AddUpdateStaffProfile. Failures are logged and then rethrown so the
        /// caller sees them.
        /// </summary>
        public void AddUpdateStaffInformation(StaffProfile model)
        {
            try
            {
                var Param2 = new SqlParameter("@StaffProfileID", System.Data.SqlDbType.Int) { Value = model.StaffProfileID };
                // A size of -1 on Description means nvarchar(max). Only the three SEO fields map
                // null to DBNull.Value; a null in any other field leaves Value null, which
                // SqlClient does not send as SQL NULL.
                var Param3 = new SqlParameter("@Name ", System.Data.SqlDbType.NVarChar, 200) { Value = model.Name };
                var Param4 = new SqlParameter("@Designation  ", System.Data.SqlDbType.NVarChar, 200) { Value = model.Designation };
                var Param5 = new SqlParameter("@Description ", System.Data.SqlDbType.NVarChar, -1) { Value = model.Description };
                var Param6 = new SqlParameter("@Email  ", System.Data.SqlDbType.NVarChar, 200) { Value = model.Email };
                var Param7 = new SqlParameter("@Image ", System.Data.SqlDbType.NVarChar, 500) { Value = model.Image };
                var Param8 = new SqlParameter("@SEOTitle", System.Data.SqlDbType.NVarChar, 500) { Value = (object)model.SEOTitle ?? DBNull.Value };
                var Param9 = new SqlParameter("@SEODescription", System.Data.SqlDbType.NVarChar, 500) { Value = (object)model.SEOMetaDescription ?? DBNull.Value };
                var Param10 = new SqlParameter("@SEOMetaKeyword", System.Data.SqlDbType.NVarChar, 500) { Value = (object)model.SEOMetaKeyWords ?? DBNull.Value };
                var Param11 = new SqlParameter("@IsActive", System.Data.SqlDbType.Int) { Value = model.IsActive };
                // SqlQuery is lazy, so FirstOrDefault is what actually executes the procedure;
                // without it nothing would be saved.
                dbContext.Database.SqlQuery<StaffProfile>("AddUpdateStaffProfile  @StaffProfileID, @Name ,@Designation, @Description,@Email ,@Image ,@SEOTitle , @SEODescription,@SEOMetaKeyword ,@IsActive", Param2, Param3,Param4, Param5, Param6, Param7, Param8, Param9, Param10, Param11).FirstOrDefault();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddUpdateStaffInformation() method of StaffProfileServices.cs", ex);
                throw;
            }
        }

        /// <summary>
        /// Uses its own context, disposed by the using block. ExecuteSqlCommand returns the row
        /// count the server reports. status stays 0 on an exception, so false means either a
        /// failure or a result of zero or below, including -1 when no count is reported.
        /// </summary>
        public bool DeleteStaffProfileData(int StaffProfileID)
        {
            int status = 0;
            try
            {
                using (ZENTEVELEntities zenteVelEntities = new ZENTEVELEntities())
                {
                    var Param1 = new SqlParameter("@StaffProfileID", System.Data.SqlDbType.Int) { Value = StaffProfileID };
                    status = zenteVelEntities.Database.ExecuteSqlCommand("DeleteStaffProfileData @StaffProfileID", Param1);
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteStaffProfileData() method of StaffProfileServices.cs", ex);
            }
            if (status <= 0)
            {
                return false;
            }
            return true;
        }

        #region StaffProfilePage
        /// <summary>
        /// Saves the page title and description through one procedure. FirstOrDefault forces
        /// execution, and exceptions are only logged, so a failed save is silent to the caller.
        /// </summary>
        public void AddUpdateStaffProfilePageInformation(StaffProfileViewModel model)
        {
            try
            {
                var Param2 = new SqlParameter("@StaffProfilePageID", System.Data.SqlDbType.Int) { Value = model.StaffProfilePageID };
                var Param3 = new SqlParameter("@StaffProfilePageTitle ", System.Data.SqlDbType.NVarChar, 200) { Value = model.StaffProfilePageTitle };
                var Param4 = new SqlParameter("@StaffProfilePageDescription ", System.Data.SqlDbType.NVarChar, -1) { Value = model.StaffProfilePageDescription };
                dbContext.Database.SqlQuery<StaffProfileViewModel>("AddUpdateStaffProfilePageInformation  @StaffProfilePageID, @StaffProfilePageTitle, @StaffProfilePageDescription", Param2, Param3, Param4).FirstOrDefault();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddUpdateStaffProfilePageInformation() method of StaffProfileServices.cs", ex);
            }
        }
        /// <summary>
        /// Returns the first row of the page information, or a new view model when there is no row
        /// or the query fails.
        /// </summary>
        public StaffProfileViewModel GetStaffProfilePageInformation()
        {
            StaffProfileViewModel model = new StaffProfileViewModel();
            try
            {
                model = dbContext.Database.SqlQuery<StaffProfileViewModel>("GetStaffProfilePageInformation ").FirstOrDefault();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetStaffProfilePageInformation() method of StaffProfileServices.cs", ex);
            }
            if (model == null)
            {
                return new StaffProfileViewModel();
            }
            return model;
        }

        #endregion


        /// <summary>
        /// Each element has the form "sortOrder$staffProfileID"; for example, "3$17" sets staff
        /// profile 17 to sort order "3". Each element runs as a separate command, so if one fails,
        /// the earlier updates stay applied. The exception is then logged and rethrown.
        /// </summary>
        public void SortStaffProfileSortOrder(string[] ImageArray)
        {
            try
            {
                foreach (string item in ImageArray)
                {
                    // An element without '$' makes itemArray[1] throw IndexOutOfRangeException,
                    // which stops the loop. The id stays a string until SqlClient converts it to
                    // Int at execution, and a non-numeric id fails at that point.
                    string[] itemArray = item.Split('$');
                    var Param2 = new SqlParameter("@StaffProfileID", System.Data.SqlDbType.Int) { Value = itemArray[1] };
                    var Param3 = new SqlParameter("@SortOrder", System.Data.SqlDbType.NVarChar, 20) { Value = itemArray[0] };
                    dbContext.Database.ExecuteSqlCommand("SortStaffProfileSortOrder @StaffProfileID, @SortOrder", Param2, Param3);
                }
               
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in SortStaffProfileSortOrder() method of StaffProfileServices.cs", ex);
                throw;
            }
        }
        /// <summary>
        /// Returns the profiles as StaffProfile entities from a separate procedure, with the same
        /// empty-list fallback as GetStaffProfileList.
        /// </summary>
        public List<StaffProfile> GetStaffProfileListForWebSite()
        {
            List<StaffProfile> lstStaffProfile = new List<StaffProfile>();
            try
            {
                lstStaffProfile = (dbContext.Database.SqlQuery<StaffProfile>("GetStaffProfileListForWebSite ")).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetStaffProfileList() method of StaffProfileServices.cs", ex);
            }
            if (lstStaffProfile == null)
            { return new List<StaffProfile>(); }
            return lstStaffProfile;
        }
        public StaffProfilePage GetStaffProfilePageInfo()
        {
            StaffProfilePage model = new StaffProfilePage();
            try
            {
                model = dbContext.Database.SqlQuery<StaffProfilePage>("GetStaffProfilePageInfo ").FirstOrDefault();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetStaffProfilePageInfo() method of StaffProfileServices.cs", ex);
            }
            if (model == null)
            {
                return new StaffProfilePage();
            }
            return model;
        }
    }
}
