/*
 * Handles user accounts: most methods run a stored procedure through one Entity Framework context
 * created in the constructor, and the menu link table is changed through the context's entity set.
 * Read methods do not return their results. They store them in public properties (UserList,
 * UserDetailsSendEmail and the lazily created UpdateUserDetails), so a caller invokes a method and
 * then reads the property. GetUserDetails calls GetUserMenuDetails, and both fill parts of the
 * same UpdateUserDetails object, which GetSalesProfUserDetailsSignature also overwrites.
 * AddUpdateUser and DeleteUser log and rethrow; the other methods log and swallow failures. The
 * two static methods open their own short-lived context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENTEVEL.DAL;
using System.Data.SqlClient;
using ZENTEVEL.BE;
using System.Data;
using ZENTEVEL.Utilities;
using SellYourEquipment;
using System.Web;
using System.Web.Security;

namespace ZENTEVEL.BLL
{
    public class User
    {
        #region Private Member Variables
        /// <summary>
        /// Every non-static method shares this context, so tracked entities and pending changes
        /// carry over between calls on the same User object.
        /// </summary>
        private ZENTEVELEntities dbContext;
        /// <summary>
        /// Used to read the HTML email template in SendForgotPasswordEmail.
        /// </summary>
        private ZENTEVEL.Utilities.Utility objUtil = ZENTEVEL.Utilities.Utility.GetInstance();
        #endregion

        #region Public Properties
        /// <summary>
        /// Set by SendForgotPasswordEmail; it is null when the user name matched no row.
        /// </summary>
        public BE.ViewModel.GetUserDetailsForSendEmail UserDetailsSendEmail { get; set; }

        private BE.ViewModel.UpdateUserDetails _UpdateUserDetails;
        /// <summary>
        /// Created on first read, so methods and callers can assign objUserDetails or AllMenuList
        /// without a null check; assigning null only causes a fresh empty object on the next read.
        /// </summary>
        public BE.ViewModel.UpdateUserDetails UpdateUserDetails
        {
            get
            {
                if (_UpdateUserDetails == null)
                {
                    _UpdateUserDetails = new BE.ViewModel.UpdateUserDetails();
                }
                return _UpdateUserDetails;
            }
            set
            {
                _UpdateUserDetails = value;
            }
        }

        /// <summary>
        /// Stays null until GetUsers succeeds.
        /// </summary>
        public List<BE.ViewModel.Users> UserList { get; set; }
        #endregion

        #region Constructor
        public User()
        {
            dbContext = new ZENTEVELEntities();
        }
        #endregion

        #region Public Methods

        public void AddUpdateUser(UserBE objUserBE)
        {
            try
            {
                // Passed to the procedure as an output parameter seeded with the current UserID;
                // the method does not read it back.
                System.Data.Entity.Core.Objects.ObjectParameter outParam = new System.Data.Entity.Core.Objects.ObjectParameter("UserId_Return", objUserBE.UserID);

                dbContext.AddUpdateUser(objUserBE.UserName, objUserBE.Password, objUserBE.Email, objUserBE.FirstName, objUserBE.LastName, objUserBE.PhoneNo
                , objUserBE.Image, objUserBE.GroupName, objUserBE.IsiPhoneWebcat, objUserBE.IsRequestAssign, objUserBE.IsAllowEmail, objUserBE.IsEnabledPriceChange
                , objUserBE.IsInventoryManager, objUserBE.IsInventoryPerson, objUserBE.IsAllowAllActionButton, objUserBE.IsEnableItemRatingUpdate, objUserBE.IsDisableFollowUpLetter
                , objUserBE.IsBuyerUser, outParam, objUserBE.IsAEBuyerMaster, objUserBE.IsPackagingMaster, objUserBE.IsEuropeanMaster, objUserBE.IsEuropeanBuyer
                , objUserBE.IsiPhoneRiggers, objUserBE.IsPOAMaster, objUserBE.IsDisplayForReport, objUserBE.IsDisplayForBuyerReport, objUserBE.HasWorkOrderAccess
                , objUserBE.DisableUser, objUserBE.WcRequestInfo, objUserBE.IsWebCatAddnlDetails,objUserBE.IsPOReadOnly,objUserBE.IsActiveSalesman, objUserBE.DisableUserForSales);                
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddUpdateUser() method of User.cs", ex);
                // Rethrowing keeps the original stack trace, so callers of save operations see the
                // failure, unlike the read methods in this class.
                throw;
            }
        }

        public void GetUserDetails(Guid UserID)
        {
            // SingleOrDefault gives null when no row comes back and throws when there is more than
            // one. A throw here skips the menu load and leaves objUserDetails as it was.
            try
            {
                //Get User Details
                UpdateUserDetails.objUserDetails = dbContext.Database.SqlQuery<BE.ViewModel.GetUserDetails>("GetUserDetails @UserID",
                    new SqlParameter("@UserID", SqlDbType.UniqueIdentifier) { Value = UserID }).ToList().SingleOrDefault();

                //Get User Menu Details
                GetUserMenuDetails(UserID);

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetUserDetails() method of User.cs", ex);
            }
        }

        /// <summary>
        /// This method saves login details
        /// </summary>
        public void SetLoginDetails(Guid UserID)
        {
            try
            {
                // Failures are only logged, so the caller cannot tell whether the login was
                // recorded.
                dbContext.Database.ExecuteSqlCommand("SetLoginDetails @UserID",
                    new SqlParameter("@UserID", SqlDbType.UniqueIdentifier) { Value = UserID });
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in SetLoginDetails() method of User.cs", ex);
            }
        }

        /// <summary>
        /// This method save logout details
        /// </summary>
        public void SetLogoutDetails(Guid UserID)
        {
            try
            {
                // Same behaviour as SetLoginDetails: an error is logged and not reported to the
                // caller.
                dbContext.Database.ExecuteSqlCommand("SetLogoutDetails @UserID",
                    new SqlParameter("@UserID", SqlDbType.UniqueIdentifier) { Value = UserID });
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in SetLogoutDetails() method of User.cs", ex);
            }
        }

        /// <summary>
        /// Returns true only after a new password has been stored and the mail call has returned.
        /// An unknown user name, a missing template or any exception gives false.
        /// </summary>
        public bool SendForgotPasswordEmail(string UserName)
        {
            bool bReturnValue = false;
            try
            {
                //Get User Details
                UserDetailsSendEmail = dbContext.Database.SqlQuery<BE.ViewModel.GetUserDetailsForSendEmail>("GetUserDetailsForSendEmail @UserName ",
                new SqlParameter("@UserName", SqlDbType.NVarChar, 200) { Value = UserName }).ToList().SingleOrDefault();


                //If user details object is not null then send email
                if (UserDetailsSendEmail != null)
                {
                    // An empty or missing template ends the method before the password is changed.
                    string strEmailBody = objUtil.GetEmailTemplateText("ForgotPasswordSend.htm");
                    if (!string.IsNullOrEmpty(strEmailBody))
                    {
                        string SiteURL = Utility.GetWebConfigVar("SiteURL");
                        strEmailBody = strEmailBody.Replace("#SiteURL#", SiteURL);
                        strEmailBody = strEmailBody.Replace("#FirstName#", UserDetailsSendEmail.UserName);
                        strEmailBody = strEmailBody.Replace("#UserName#", UserDetailsSendEmail.UserName);
                        //A new password is set and sent, so that the stored one is never mailed
                        string NewPassword = Membership.GeneratePassword(10, 2);
                        // The new password is stored before the mail is sent, so if sending
                        // throws, the password has already changed and the method returns false.
                        dbContext.Database.ExecuteSqlCommand("UpdateUserPassword @UserName, @Password",
                            new SqlParameter("@UserName", SqlDbType.NVarChar, 200) { Value = UserDetailsSendEmail.UserName },
                            new SqlParameter("@Password", SqlDbType.NVarChar, 200) { Value = NewPassword });
                        // The second argument to GeneratePassword requires at least two
                        // non-alphanumeric characters, which may include characters such as < or
                        // &, so the password is HTML-encoded before it goes into the HTML body.
                        strEmailBody = strEmailBody.Replace("#Password#", System.Net.WebUtility.HtmlEncode(NewPassword));
                        strEmailBody = strEmailBody.Replace("#ApplicationName#", Utility.GetWebConfigVar("ApplicationName"));
                        strEmailBody = strEmailBody.Replace("#Logo#", Utility.GetWebConfigVar("SiteURL") + "Content/img/logo.png");

                        string EmailSubject = Utility.GetWebConfigVar("ApplicationName") + " Account Information";

                        string[] strImgNameArray = new string[1];
                        // The two empty strings fill the extra recipient parameters, and the
                        // one-element array holds a single null image name.
                        Utility.SendMail(Utility.GetWebConfigVar("MailFrom"), UserDetailsSendEmail.Email, "", "", EmailSubject, strEmailBody, true, strImgNameArray);
                        bReturnValue = true;
                    }
                }

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in SendForgotPasswordEmail() method of User.cs", ex);
            }
            return bReturnValue;
        }

        public void GetUsers()
        {
            try
            {
                // If the query fails, UserList keeps its earlier value.
                UserList = dbContext.Database.SqlQuery<BE.ViewModel.Users>("GetUsers").ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetUsers() method of User.cs", ex);
            }
        }

        public void DeleteUser(Guid UserID)
        {
            try
            {
                dbContext.Database.ExecuteSqlCommand("DeleteUser @UserID",
                    new SqlParameter("@UserID", SqlDbType.UniqueIdentifier) { Value = UserID });                
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteUser() method of User.cs", ex);
                // As in AddUpdateUser, the error is logged and then passed to the caller.
                throw;
            }
        }


        public void GetUserMenuDetails(Guid UserID)
        {
            try
            {
                // IsAll is always true here; UserMenu.GetParentMenuList lets the caller choose it.
                UpdateUserDetails.AllMenuList = dbContext.Database.SqlQuery<BE.ViewModel.UserParentMenu>("GetListOfParentMenu @UserID, @IsAll",
                        new SqlParameter("@UserID", SqlDbType.UniqueIdentifier) { Value = UserID },
                        new SqlParameter("@IsAll", SqlDbType.Bit) { Value = true }).ToList();

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteUser() method of User.cs", ex);
            }
        }

        /// <summary>
        /// Applies one menu toggle for a user and saves it at once.
        /// </summary>
        public void SaveMenuToUser(int MenuID, Guid UserID, Boolean IsSelected)
        {
            try
            {
                if (IsSelected)
                {
                    //Add menu with user entry
                    UserMenuDetail objUserMenu = new UserMenuDetail();
                    objUserMenu.MenuID = MenuID;
                    objUserMenu.UserID = UserID;
                    // The row is added without checking whether the same user-menu pair already
                    // exists.
                    dbContext.UserMenuDetails.Add(objUserMenu);
                }
                else
                {
                    //In case if user menu is removed then remove entry from table as well
                    UserMenuDetail objUserMenuDetails = new UserMenuDetail();
                    // SingleOrDefault throws if the pair has more than one row; the catch logs it
                    // and nothing is saved.
                    objUserMenuDetails = dbContext.UserMenuDetails.Where(x => x.UserID == UserID && x.MenuID == MenuID).SingleOrDefault();
                    if (objUserMenuDetails != null)
                    {
                        dbContext.UserMenuDetails.Remove(objUserMenuDetails);
                    }                    
                }
                // SaveChanges commits the add or remove together with any other pending changes on
                // the shared context. When an unselected menu had no row, there is nothing to
                // save.
                dbContext.SaveChanges();
            }catch(Exception ex)
            {
                SystemMessaging.WriteToLog("Error in SaveMenuToUser() method of User.cs", ex);
            }

        }

        /// <summary>
        /// Builds an HTML block of the salesperson's name, title, email link and phone. It also
        /// returns the email through the ref parameter and writes the name into SessionValues.
        /// </summary>
        public static string GetSalesProfUserDetailsText(Guid UserID, ref string EmailAddress)
        {
            string SalesProfUserDetailsText = string.Empty;
            try
            {
                if (UserID.ToString() != string.Empty)
                {
                    //Get User Details
                    BE.ViewModel.GetUserDetails objUserDetails = GetUserDetailsObject(UserID);
                        
                    // GetUserDetailsObject never returns null, so this branch always runs; for an
                    // unknown user it runs with default field values.
                    if(objUserDetails != null)
                    {

                        EmailAddress = objUserDetails.Email;

                        //First Name
                        SalesProfUserDetailsText = SalesProfUserDetailsText + (objUserDetails.FirstName) + "  " + (objUserDetails.LastName);
                        // This is a side effect beyond the return value: later session reads get
                        // the name, joined with two spaces as in the text.
                        SessionValues.SalesPersonName__ = objUserDetails.FirstName + "  " + (objUserDetails.LastName);
                        //Title
                        if (objUserDetails.Title != string.Empty)
                        {
                            // The check compares only with string.Empty, so a null Title still
                            // adds "<br>" here; Phone below is handled the same way.
                            SalesProfUserDetailsText = SalesProfUserDetailsText + "<br>" + objUserDetails.Title;
                        }
                        //Email
                        SalesProfUserDetailsText = SalesProfUserDetailsText + "<br> <a href=\"mailto:" + objUserDetails.Email + "\" >" + objUserDetails.Email + "</a>";

                        //Phone
                        if (objUserDetails.Phone != string.Empty)
                        {
                            // With FirstName "F", LastName "L", Title empty, Email "e@x" and Phone
                            // "1", the result is "F  L<br> <a href=\"mailto:e@x\"
                            // >e@x</a><br>Phone: 1".
                            SalesProfUserDetailsText = SalesProfUserDetailsText + "<br>Phone: " + objUserDetails.Phone;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSalesProfUserDetailsText() method of user.cs page. => ", ex);
            }
            return SalesProfUserDetailsText;
        }

        /// <summary>
        /// Uses its own context and disposes it. It returns an empty GetUserDetails instead of null
        /// when there is no row or the query fails.
        /// </summary>
        public static BE.ViewModel.GetUserDetails GetUserDetailsObject(Guid UserID)
        {
            BE.ViewModel.GetUserDetails getUserDetails = new BE.ViewModel.GetUserDetails();
            try
            {                
                using (ZENTEVELEntities dbContextTemp = new ZENTEVELEntities())
                {
                    getUserDetails = dbContextTemp.Database.SqlQuery<BE.ViewModel.GetUserDetails>("GetUserDetails @UserID",
                    new SqlParameter("@UserID", SqlDbType.UniqueIdentifier) { Value = UserID }).ToList().SingleOrDefault();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSalesProfUserDetailsText() method of user.cs page. => ", ex);
            }
            // Covers both a query that found no row and a failed query that left null behind.
            if (getUserDetails == null)
            {
                return new BE.ViewModel.GetUserDetails();
            }
            return getUserDetails;
        }

        /// <summary>
        /// Returns the user's stored email signature if there is one; otherwise it builds one from
        /// the profile fields. It also stores the fetched row in UpdateUserDetails.objUserDetails,
        /// replacing whatever GetUserDetails put there.
        /// </summary>
        public string GetSalesProfUserDetailsSignature(Guid UserID, ref string LoggedInUserEmail)
        {
                    
            string SalesProfUserDetailsText = string.Empty;

            try
            {
                if (UserID.ToString() != string.Empty)
                {

                    //Get User Details
                    UpdateUserDetails.objUserDetails = dbContext.Database.SqlQuery<BE.ViewModel.GetUserDetails>("GetUserDetails @UserID",
                            new SqlParameter("@UserID", SqlDbType.UniqueIdentifier) { Value = UserID }).ToList().SingleOrDefault();


                    if (UpdateUserDetails.objUserDetails != null)
                    {
                        // A row whose UserId is the default Guid gives an empty result and leaves
                        // LoggedInUserEmail unchanged.
                        if (UpdateUserDetails.objUserDetails.UserId != new Guid())
                        {

                            //If email signature is not null or empty
                            if (!string.IsNullOrEmpty(UpdateUserDetails.objUserDetails.EmailSignature))
                            {
                                // A stored signature is returned exactly as stored, and the fields
                                // below are ignored.
                                SalesProfUserDetailsText = UpdateUserDetails.objUserDetails.EmailSignature;
                            }
                            else
                            {
                                //First Name
                                SalesProfUserDetailsText = SalesProfUserDetailsText + (UpdateUserDetails.objUserDetails.FirstName) + "  " + (UpdateUserDetails.objUserDetails.LastName);
                                //Title
                                if (!string.IsNullOrEmpty(UpdateUserDetails.objUserDetails.Title))
                                {
                                    // Unlike GetSalesProfUserDetailsText, null and empty Title or
                                    // Phone are both skipped here. So FirstName "F", LastName "L"
                                    // and Email "e@x" with no title or phone give "F  L<br> <a
                                    // href=\"mailto:e@x\" >e@x</a>".
                                    SalesProfUserDetailsText = SalesProfUserDetailsText + "<br>" + UpdateUserDetails.objUserDetails.Title;
                                }
                                //Email
                                SalesProfUserDetailsText = SalesProfUserDetailsText + "<br> <a href=\"mailto:" + UpdateUserDetails.objUserDetails.Email + "\" >" + UpdateUserDetails.objUserDetails.Email + "</a>";

                                //Phone
                                if (!string.IsNullOrEmpty(UpdateUserDetails.objUserDetails.Phone))
                                {
                                    SalesProfUserDetailsText = SalesProfUserDetailsText + "<br>Phone: " + UpdateUserDetails.objUserDetails.Phone;
                                }

                            }
                            // Set for every row with a non-default UserId, whichever way the text
                            // was produced.
                            LoggedInUserEmail = UpdateUserDetails.objUserDetails.Email;
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetSalesProfUserDetailsSignature() method of User.cs page. => ", ex);
            }
            return SalesProfUserDetailsText;
        }
        #endregion
    }
}
