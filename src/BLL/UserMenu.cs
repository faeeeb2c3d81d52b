/*
 * Loads menu data for one user through stored procedures. Inputs are read from, and results
 * written to, the single UserMenuData object created in the constructor. A caller sets UserID,
 * IsAll and IsAdminUserLoggedIn on UserMenuData first, then calls the loaders it needs. Each
 * loader fills one list and logs any failure, leaving that list unchanged.
 */
using System;
using System.Linq;
using ZENTEVEL.DAL;

namespace ZENTEVEL.BLL
{
    public class UserMenu
    {
        #region Private Member Variables

        private ZENTEVELEntities dbContext;
        private ZENTEVEL.Utilities.Utility objUtil = ZENTEVEL.Utilities.Utility.GetInstance();

        #endregion

        #region Public Properties
        public BE.ViewModel.UserMenuBE UserMenuData { get; set; }
        #endregion

        #region Constructor
        public UserMenu()
        {
            dbContext = new ZENTEVELEntities();
            // Created here so callers can set the input fields before calling any loader.
            UserMenuData = new BE.ViewModel.UserMenuBE();
        }
        #endregion

        #region Public Methods
        public void GetParentMenuList()
        {
            try
            {
                // IsAll comes from the caller, whereas User.GetUserMenuDetails always passes true.
                UserMenuData.objParentMenuList = dbContext.Database.SqlQuery<BE.ViewModel.UserParentMenu>("GetListOfParentMenu @UserID, @IsAll",
                new System.Data.SqlClient.SqlParameter("@UserID", System.Data.SqlDbType.UniqueIdentifier) { Value = UserMenuData.UserID },
                new System.Data.SqlClient.SqlParameter("@IsAll", System.Data.SqlDbType.Bit) { Value = UserMenuData.IsAll }).ToList();
            }
            catch (Exception ex)
            {
                ZENTEVEL.Utilities.SystemMessaging.WriteToLog("Error in GetParentMenuList() method of User.cs", ex);
            }
        }


        public void GetSubMenuList()
        {
            try
            {
                    // The result depends on the user and on whether an admin is logged in.
                    UserMenuData.objSubtMenuList = dbContext.Database.SqlQuery<BE.ViewModel.UserSubMenu>("GetMenuDetails @UserID, @IsAdminUserLoggedIn",
                    new System.Data.SqlClient.SqlParameter("@UserID", System.Data.SqlDbType.UniqueIdentifier) { Value = UserMenuData.UserID },
                    new System.Data.SqlClient.SqlParameter("@IsAdminUserLoggedIn", System.Data.SqlDbType.Bit) { Value = UserMenuData.IsAdminUserLoggedIn }).ToList();
            }
            catch (Exception ex)
            {
                ZENTEVEL.Utilities.SystemMessaging.WriteToLog("Error in GetSubMenuList() method of User.cs", ex);
            }
        }

        public void GetMenuCount()
        {
            try
            {
                // Only the admin flag is sent; UserID has no effect on the count.
                UserMenuData.objMenuCount = dbContext.Database.SqlQuery<BE.ViewModel.MenuCount>("GetMenuCount @IsAdminUserLoggedIn",
                new System.Data.SqlClient.SqlParameter("@IsAdminUserLoggedIn", System.Data.SqlDbType.Bit) { Value = UserMenuData.IsAdminUserLoggedIn }).ToList();

            }
            catch (Exception ex)
            {
                ZENTEVEL.Utilities.SystemMessaging.WriteToLog("Error in GetMenuCount() method of User.cs", ex);
            }
            #endregion
        }
    }
}
