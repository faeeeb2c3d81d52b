/*
 * Connects Entity Framework to the database through the connection string named ZENTEVELEntities,
 * exposes the UserMenuDetail entity set, and wraps the AddUpdateUser stored procedure. The static
 * constructor runs once, before the first context is built, and switches off database
 * initialization so the context works against an existing schema. AddUpdateUser turns each
 * argument into a typed SqlParameter and runs the procedure as raw SQL. It then copies the
 * procedure's OUT user ID back into the caller's ObjectParameter. Callers create a short-lived
 * context per piece of work, as QuoteDAL does with using blocks.
 */
using System;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using ZENTEVEL.BE;

namespace ZENTEVEL.DAL
{
    /// <summary>
    /// The database context of ZENTEVEL: the connection string named ZENTEVELEntities, stored procedures and the user menu table
    /// </summary>
    public class ZENTEVELEntities : DbContext
    {
        #region Constructor
        static ZENTEVELEntities()
        {
            // Passing null means Entity Framework never creates, drops or checks the database for
            // this context, and this setting applies to every instance in the AppDomain.
            Database.SetInitializer<ZENTEVELEntities>(null);
        }

        /// <summary>
        /// The name= form makes Entity Framework look the connection string up in the configuration
        /// file and throw if no entry called ZENTEVELEntities exists, instead of treating the text
        /// as a database name.
        /// </summary>
        public ZENTEVELEntities()
            : base("name=ZENTEVELEntities")
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Mapped set of user menu rows queried through LINQ; the stored procedure below does not
        /// use this set and goes straight to the database.
        /// </summary>
        public virtual DbSet<UserMenuDetail> UserMenuDetails { get; set; }
        #endregion

        #region Stored Procedures
        /// <summary>
        /// This method adds or updates a user; the user's ID comes back through userId_Return
        /// </summary>
        public virtual int AddUpdateUser(
            string userName,
            string password,
            string email,
            string firstName,
            string lastName,
            string phoneNo,
            string image,
            string groupName,
            Nullable<bool> isiPhoneWebcat,
            Nullable<bool> isRequestAssign,
            Nullable<bool> isAllowEmail,
            Nullable<bool> isEnabledPriceChange,
            Nullable<bool> isInventoryManager,
            Nullable<bool> isInventoryPerson,
            Nullable<bool> isAllowAllActionButton,
            Nullable<bool> isEnableItemRatingUpdate,
            Nullable<bool> isDisableFollowUpLetter,
            Nullable<bool> isBuyerUser,
            ObjectParameter userId_Return,
            Nullable<bool> isAEBuyerMaster,
            Nullable<bool> isPackagingMaster,
            Nullable<bool> isEuropeanMaster,
            Nullable<bool> isEuropeanBuyer,
            Nullable<bool> isiPhoneRiggers,
            Nullable<bool> isPOAMaster,
            Nullable<bool> isDisplayForReport,
            Nullable<bool> isDisplayForBuyerReport,
            Nullable<bool> hasWorkOrderAccess,
            Nullable<bool> disableUser,
            Nullable<bool> wcRequestInfo,
            Nullable<bool> isWebCatAddnlDetails,
            Nullable<bool> isPOReadOnly,
            Nullable<bool> isActiveSalesman,
            Nullable<bool> disableUserForSales)
        {
            // Declared InputOutput so the caller's current ID goes in and the procedure's result
            // comes back through the same parameter. The caller must pass a non-null
            // ObjectParameter, since its Value is read here; a null Value is sent as DBNull, so
            // the procedure then receives SQL NULL for the ID.
            SqlParameter paramUserID = new SqlParameter("@UserId_Return", SqlDbType.UniqueIdentifier)
            {
                Direction = ParameterDirection.InputOutput,
                Value = userId_Return.Value ?? DBNull.Value
            };

            // The names in the command text must follow the procedure's own parameter order,
            // because the procedure is called positionally, and OUT on @UserId_Return is what
            // makes SQL Server write the value back. Each nullable argument is turned into DBNull
            // when null, because a SqlParameter whose Value is null counts as not supplied and the
            // call fails, whereas DBNull sends SQL NULL. The value returned is what
            // ExecuteSqlCommand reports: typically the number of affected rows, or -1 when the
            // procedure turns row counts off.
            int retVal = Database.ExecuteSqlCommand("AddUpdateUser @UserName, @Password, @Email, @FirstName, @LastName, @PhoneNo, @Image, @GroupName, @IsiPhoneWebcat, @IsRequestAssign, @IsAllowEmail, @IsEnabledPriceChange, @IsInventoryManager, @IsInventoryPerson, @IsAllowAllActionButton, @IsEnableItemRatingUpdate, @IsDisableFollowUpLetter, @IsBuyerUser, @UserId_Return OUT, @IsAEBuyerMaster, @IsPackagingMaster, @IsEuropeanMaster, @IsEuropeanBuyer, @IsiPhoneRiggers, @IsPOAMaster, @IsDisplayForReport, @IsDisplayForBuyerReport, @HasWorkOrderAccess, @DisableUser, @WcRequestInfo, @IsWebCatAddnlDetails, @IsPOReadOnly, @IsActiveSalesman, @DisableUserForSales",
                new SqlParameter("@UserName", SqlDbType.NVarChar, 200) { Value = (object)userName ?? DBNull.Value },
                new SqlParameter("@Password", SqlDbType.NVarChar, 200) { Value = (object)password ?? DBNull.Value },
                new SqlParameter("@Email", SqlDbType.NVarChar, 250) { Value = (object)email ?? DBNull.Value },
                new SqlParameter("@FirstName", SqlDbType.NVarChar, 200) { Value = (object)firstName ?? DBNull.Value },
                new SqlParameter("@LastName", SqlDbType.NVarChar, 200) { Value = (object)lastName ?? DBNull.Value },
                new SqlParameter("@PhoneNo", SqlDbType.NVarChar, 100) { Value = (object)phoneNo ?? DBNull.Value },
                new SqlParameter("@Image", SqlDbType.NVarChar, 500) { Value = (object)image ?? DBNull.Value },
                new SqlParameter("@GroupName", SqlDbType.NVarChar, 100) { Value = (object)groupName ?? DBNull.Value },
                new SqlParameter("@IsiPhoneWebcat", SqlDbType.Bit) { Value = (object)isiPhoneWebcat ?? DBNull.Value },
                new SqlParameter("@IsRequestAssign", SqlDbType.Bit) { Value = (object)isRequestAssign ?? DBNull.Value },
                new SqlParameter("@IsAllowEmail", SqlDbType.Bit) { Value = (object)isAllowEmail ?? DBNull.Value },
                new SqlParameter("@IsEnabledPriceChange", SqlDbType.Bit) { Value = (object)isEnabledPriceChange ?? DBNull.Value },
                new SqlParameter("@IsInventoryManager", SqlDbType.Bit) { Value = (object)isInventoryManager ?? DBNull.Value },
                new SqlParameter("@IsInventoryPerson", SqlDbType.Bit) { Value = (object)isInventoryPerson ?? DBNull.Value },
                new SqlParameter("@IsAllowAllActionButton", SqlDbType.Bit) { Value = (object)isAllowAllActionButton ?? DBNull.Value },
                new SqlParameter("@IsEnableItemRatingUpdate", SqlDbType.Bit) { Value = (object)isEnableItemRatingUpdate ?? DBNull.Value },
                new SqlParameter("@IsDisableFollowUpLetter", SqlDbType.Bit) { Value = (object)isDisableFollowUpLetter ?? DBNull.Value },
                new SqlParameter("@IsBuyerUser", SqlDbType.Bit) { Value = (object)isBuyerUser ?? DBNull.Value },
                paramUserID,
                new SqlParameter("@IsAEBuyerMaster", SqlDbType.Bit) { Value = (object)isAEBuyerMaster ?? DBNull.Value },
                new SqlParameter("@IsPackagingMaster", SqlDbType.Bit) { Value = (object)isPackagingMaster ?? DBNull.Value },
                new SqlParameter("@IsEuropeanMaster", SqlDbType.Bit) { Value = (object)isEuropeanMaster ?? DBNull.Value },
                new SqlParameter("@IsEuropeanBuyer", SqlDbType.Bit) { Value = (object)isEuropeanBuyer ?? DBNull.Value },
                new SqlParameter("@IsiPhoneRiggers", SqlDbType.Bit) { Value = (object)isiPhoneRiggers ?? DBNull.Value },
                new SqlParameter("@IsPOAMaster", SqlDbType.Bit) { Value = (object)isPOAMaster ?? DBNull.Value },
                new SqlParameter("@IsDisplayForReport", SqlDbType.Bit) { Value = (object)isDisplayForReport ?? DBNull.Value },
                new SqlParameter("@IsDisplayForBuyerReport", SqlDbType.Bit) { Value = (object)isDisplayForBuyerReport ?? DBNull.Value },
                new SqlParameter("@HasWorkOrderAccess", SqlDbType.Bit) { Value = (object)hasWorkOrderAccess ?? DBNull.Value },
                new SqlParameter("@DisableUser", SqlDbType.Bit) { Value = (object)disableUser ?? DBNull.Value },
                new SqlParameter("@WcRequestInfo", SqlDbType.Bit) { Value = (object)wcRequestInfo ?? DBNull.Value },
                new SqlParameter("@IsWebCatAddnlDetails", SqlDbType.Bit) { Value = (object)isWebCatAddnlDetails ?? DBNull.Value },
                new SqlParameter("@IsPOReadOnly", SqlDbType.Bit) { Value = (object)isPOReadOnly ?? DBNull.Value },
                new SqlParameter("@IsActiveSalesman", SqlDbType.Bit) { Value = (object)isActiveSalesman ?? DBNull.Value },
                new SqlParameter("@DisableUserForSales", SqlDbType.Bit) { Value = (object)disableUserForSales ?? DBNull.Value });

            // Output values are only filled in after the command has run, so this copy must follow
            // ExecuteSqlCommand. For example, a caller that passed no ID reads back whatever GUID
            // the procedure wrote, or DBNull if it wrote none.
            userId_Return.Value = paramUserID.Value;
            return retVal;
        }
        #endregion
    }
}
