/*
 * Stores the logged-in user's details and several item collections in the ASP.NET session under
 * fixed string keys, so every member needs HttpContext.Current and its session to be present.
 * Reads go through GetValue, which returns the type's default when a key is missing. The carts and
 * request-info lists go through GetList, which creates and stores an empty dictionary on first use
 * so that later additions land in the session.
 */
using System;
using System.Collections.Generic;
using System.Web;
using ZENTEVEL.BE.Models;
using ZENTEVEL.BE.ViewModel;

namespace ZENTEVEL.Utilities
{
    /// <summary>
    /// This class keeps the values of the user's session in HttpContext.Current.Session
    /// </summary>
    public static class SessionValues
    {
        #region Logged in user
        public static Guid LoggedInUserID
        {
            // Gives Guid.Empty when no ID has been stored yet.
            get { return GetValue<Guid>("LoggedInUserID"); }
            set { HttpContext.Current.Session["LoggedInUserID"] = value; }
        }

        public static string LoggedInUserRole
        {
            get { return GetValue<string>("LoggedInUserRole") ?? string.Empty; }
            set { HttpContext.Current.Session["LoggedInUserRole"] = value; }
        }

        public static string UserEmail
        {
            // Unlike the neighbouring strings, this one returns null rather than an empty string
            // when unset.
            get { return GetValue<string>("UserEmail"); }
            set { HttpContext.Current.Session["UserEmail"] = value; }
        }

        public static string FirstName__
        {
            get { return GetValue<string>("FirstName__") ?? string.Empty; }
            set { HttpContext.Current.Session["FirstName__"] = value; }
        }

        public static string SalesPersonName__
        {
            get { return GetValue<string>("SalesPersonName__") ?? string.Empty; }
            set { HttpContext.Current.Session["SalesPersonName__"] = value; }
        }

        public static string EmailUsComments
        {
            get { return GetValue<string>("EmailUsComments") ?? string.Empty; }
            set { HttpContext.Current.Session["EmailUsComments"] = value; }
        }
        #endregion

        #region Quote carts
        public static bool IsItemExistsInAdminQuote(string itemID)
        {
            return GetList<QuoteItem>("AdminQuoteItems").ContainsKey(itemID);
        }

        public static void AddItemToAdminQuote(string itemID, QuoteItem item)
        {
            // The indexer replaces an entry with the same itemID instead of throwing, so adding a
            // duplicate keeps only the latest item.
            GetList<QuoteItem>("AdminQuoteItems")[itemID] = item;
        }

        public static bool IsItemExistsInWebCatQuote(string itemID)
        {
            return GetList<QuoteItem>("WebCatQuoteItems").ContainsKey(itemID);
        }

        public static void AddItemToWebCatQuote(string itemID, QuoteItem item)
        {
            GetList<QuoteItem>("WebCatQuoteItems")[itemID] = item;
        }

        public static bool IsItemExistsInWebsiteQuote(string APMOBJECTID)
        {
            return GetList<ItemDetails>("WebsiteQuoteItems").ContainsKey(APMOBJECTID);
        }

        public static void AddItemToWebsiteQuote(string APMOBJECTID, ItemDetails item)
        {
            GetList<ItemDetails>("WebsiteQuoteItems")[APMOBJECTID] = item;
        }
        #endregion

        #region Request info
        public static bool IsItemExistsInWebsiteRequestInfo(string APMOBJECTID)
        {
            return GetList<ItemDetails>("RequestInfoItems").ContainsKey(APMOBJECTID);
        }

        public static void SetRequestInfoItem(ItemDetails item)
        {
            // Keyed by the item's own APMOBJECTID, so a null item throws, and a second item with
            // the same ID replaces the first.
            GetList<ItemDetails>("RequestInfoItems")[item.APMOBJECTID] = item;
        }
        #endregion

        #region Private Methods
        private static T GetValue<T>(string key)
        {
            object value = HttpContext.Current.Session[key];
            // The cast throws InvalidCastException if the stored object is of another type, for
            // example if a string was saved under LoggedInUserID.
            return value == null ? default(T) : (T)value;
        }

        private static Dictionary<string, T> GetList<T>(string key)
        {
            Dictionary<string, T> list = GetValue<Dictionary<string, T>>(key);
            if (list == null)
            {
                list = new Dictionary<string, T>();
                // Storing the new dictionary makes it the instance that every later call returns,
                // so changes made through it persist for the session.
                HttpContext.Current.Session[key] = list;
            }
            return list;
        }
        #endregion
    }
}
