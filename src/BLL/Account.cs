/*
 * Calls the GetAccountID stored procedure with an account's name, website and audit fields. It
 * reports the id the procedure outputs by writing it into the passed AccountBE. It returns the
 * first result row as a separate AccountBE. Errors are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using ZENTEVEL.BE;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.DAL;
using ZENTEVEL.Utilities;


namespace ZENTEVEL.BLL
{
    public class Account
    {
        /// <summary>
        /// Each Account instance builds its own entity context in the constructor.
        /// </summary>
        ZENTEVELEntities dbContext;
        Utility objUtil = Utility.GetInstance();
        public Account()
        {
            dbContext = new ZENTEVELEntities();
        }
        public List<ContactViewModel> ContactList { get; set; }
        public ContactViewModel contact { get; set; }
        public AccountViewModel account { get; set; }

        public int AccountID { get; set; }
        /// <summary>
        /// objAccountBE is both input and output, because its AccountID is overwritten. The return
        /// value is a different object built from the procedure's result row.
        /// </summary>
        public AccountBE GetAccountID(AccountBE objAccountBE)
        {
            // Pre-set so that a query that throws still leaves a non-null object to return.
            AccountBE accountBE = new AccountBE();
            SqlParameter AccountID = new SqlParameter();
            try
            {
                AccountID.ParameterName = "AccountIDReturn";
                AccountID.SqlDbType = System.Data.SqlDbType.Int;
                AccountID.Direction = System.Data.ParameterDirection.Output;

                // FirstOrDefault is what runs the procedure. The output parameter is read only
                // after it, once the call has completed.
                accountBE = dbContext.Database.SqlQuery<AccountBE>("GetAccountID @AccountName, @WebSiteURL,@CreatedBy, @UpdatedBy,@CreatedFrom, @LastChangedSource, @AccountIDReturn out" ,
                    new SqlParameter("@AccountName", System.Data.SqlDbType.NVarChar, 255) { Value = objAccountBE.Name },
                    new SqlParameter("@WebSiteURL", System.Data.SqlDbType.NVarChar, 255) { Value = objAccountBE.WebSiteURL },
                    new SqlParameter("@CreatedBy", System.Data.SqlDbType.UniqueIdentifier) { Value = objAccountBE.CreatedBy },
                    new SqlParameter("@UpdatedBy", System.Data.SqlDbType.UniqueIdentifier) { Value = objAccountBE.UpdatedBy },
                    new SqlParameter("@CreatedFrom", System.Data.SqlDbType.NVarChar, 50) { Value = objAccountBE.CreatedFrom },
                    new SqlParameter("@LastChangedSource", System.Data.SqlDbType.NVarChar, 50) { Value = objAccountBE.LastChangedSource },
                    AccountID).FirstOrDefault();

                // If the output comes back as DBNull, Convert.ToInt32 throws, the catch logs it,
                // and AccountID stays as it was.
                objAccountBE.AccountID = Convert.ToInt32(AccountID.Value);
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetAccountID() action method of Account.cs => ", ex);
            }
            // No result row makes FirstOrDefault return null, which becomes an empty AccountBE
            // here.
            if (accountBE == null)
                return new AccountBE();
            return accountBE;
        }
    }
}
