/*
 * Holds cached country lists and a state list that is not cached. All of them are reached through
 * the one instance that GetInstance creates lazily, with double-checked locking on a volatile
 * field. Country data from GetCountryList is cached separately in two shapes, so the first read of
 * Countries and the first read of CountriesSLI each query the database. StatesByCountry reads
 * CountryID, a settable property on that shared instance, so a value set by one caller applies to
 * every later read. The data methods open a disposable context per call and log failures instead
 * of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SellYourEquipment;
using ZENTEVEL.DAL;
using System.Data.SqlClient;
using ZENTEVEL.Utilities;

namespace ZENTEVEL.BLL.Utilities
{
    /// <summary>
    /// This class represents Singleton instance of utility class
    /// </summary>
    public sealed class Util
    {
        #region Private Member Variables
        /// <summary>
        /// Volatile makes other threads see the reference only after the object is fully built,
        /// which the unlocked first check in GetInstance depends on.
        /// </summary>
        private static volatile Util _instance;
        private static object _lockingObject = new object();
        private List<BE.Country> _countries;
        private List<SelectListItem> _countriesSLI;
        private List<BE.State> _statesByCountry;
        #endregion

        #region Constructor
        public Util() { }
        #endregion

        #region Public Methods
        /// <summary>
        /// This method returns application wide instance of Utility class
        /// </summary>
        public static Util GetInstance()
        {
            // The outer check avoids taking the lock once the instance exists. The inner check
            // stops two threads that both saw null from creating two instances.
            if (_instance == null)
            {
                lock (_lockingObject)
                {
                    if (_instance == null)
                    {
                        _instance = new Util();
                    }
                }
            }
            return _instance;
        }

        /// <summary>
        /// This method fetches value for a given key from web.config's appsetting section
        /// </summary>
        public string GetWebConfigVar(string varName)
        {
            string ret = "";
            if (!string.IsNullOrEmpty(varName))
            {
                try
                {
                    // AppSettings returns null for a missing key, so callers can get null as well
                    // as "". A null or empty name, or a lookup that throws, gives "".
                    ret = System.Configuration.ConfigurationSettings.AppSettings[varName];
                }
                catch (Exception)
                {
                }
            }
            return ret;
        }
        #endregion

        #region Public Properties

        
        /// <summary>
        /// StatesByCountry turns 0 into 1 on read, and the 1 stays stored.
        /// </summary>
        public int CountryID { get; set; }
        public int StateID { get; set; }

        /// <summary>
        /// This method gets List for Country
        /// </summary>
        public List<BE.Country> Countries
        {
            get
            {
                // An empty cache counts as unloaded, so after a failed or empty query each later
                // read queries again.
                if (_countries == null || _countries.Count == 0)
                {
                    List<BE.Country> lstCountry = this.GetCountryList();
                    // Copies only the ID, name and display order into new objects.
                    _countries = lstCountry.Select(x => new BE.Country()
                    {
                        CountryID = x.CountryID,
                        CountryName = x.CountryName,
                        DisplayOrder = x.DisplayOrder
                    }).ToList();
                }
                return _countries;
            }
        }

        public List<SelectListItem> CountriesSLI
        {
            get
            {
                // Cached apart from Countries, with the same rule for reloading when the list is
                // empty.
                if (_countriesSLI == null || _countriesSLI.Count == 0)
                {
                    List<BE.Country> lstCountry = this.GetCountryList();
                    _countriesSLI = lstCountry.Select(x => new SelectListItem()
                    {
                        Value = x.CountryID.ToString(),
                        Text = x.CountryName
                    }).ToList();
                }
                return _countriesSLI;
            }
        }

        public List<BE.State> StatesByCountry
        {
            get
            {
                // With CountryID still 0, the property is set to 1, and states for country 1 are
                // returned.
                if (this.CountryID == 0)
                {
                    this.CountryID = 1;
                }
                if (this.CountryID != 0)
                {
                    // This list is rebuilt from the database on every read, so a changed CountryID
                    // takes effect at once.
                    _statesByCountry = this.GetStateList(this.CountryID).Select(
                    y => new BE.State()
                    {
                        StateID = y.StateID,
                        Name = y.Name,
                        DisplayOrder = y.DisplayOrder
                    }).ToList();
                }
                else
                {
                    _statesByCountry = new List<BE.State>();
                }
                return _statesByCountry;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// This method gets List for Country
        /// </summary>
        public List<BE.Country> GetCountryList()
        {
            List<BE.Country> lstCountry = new List<BE.Country>();
            try
            {
                using (ZENTEVELEntities dbContext = new ZENTEVELEntities())
                {
                    // An error leaves the empty list created above, and the caching properties
                    // treat that as not yet loaded.
                    lstCountry = dbContext.Database.SqlQuery<BE.Country>("GetCountryList").ToList();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetCountryList() method of Util.cs page", ex);
            }

            return lstCountry;
        }

        public List<BE.State> GetStateList(int countryID)
        {
            List<BE.State> lstState = new List<BE.State>();
            try
            {
                using (ZENTEVELEntities dbContext = new ZENTEVELEntities())
                {
                    // On failure the empty list is returned, so a country with no states and a
                    // failed query look the same.
                    lstState = dbContext.Database.SqlQuery<BE.State>("GetStateListByCountryID @countryID",
                        new SqlParameter("@countryID", System.Data.SqlDbType.Int) { Value = countryID }).ToList();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetStateList() method of Util.cs page", ex);
            }

            return lstState;
        }
        #endregion
    }
}
