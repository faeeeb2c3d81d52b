/*
 * Runs product item searches for the catalog pages. Each method passes the fields of a search
 * object, plus a language ID, as typed parameters to a stored procedure and maps the rows to
 * ItemDetails. All four methods share one Entity Framework context created with the instance and
 * follow the same pattern: start with an empty list, query inside a try, and on any exception log
 * it and return that empty list. Callers therefore always get a list and cannot tell a failed
 * search from one with no matches.
 */
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.DAL;
using ZENTEVEL.Utilities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace ZENTEVEL.BLL
{
    public class WebCatManagement
    {
        ZENTEVELEntities dbContext;
        public WebCatManagement()
        {
            dbContext = new ZENTEVELEntities();
        }

        public List<ItemDetails> GetItemDetailsForCategorySearch(WebCatCategorySearch categorySearch, int languageID)
        {
            List<ItemDetails> model = new List<ItemDetails>();
            try
            {
                // Each search field is bound to a named Int parameter. The order in the command
                // text, not the object's property order, decides which procedure argument each
                // value fills.
                model = dbContext.Database.SqlQuery<ItemDetails>("GetStockItemListForCategorySearch @CategoryID, @SubCategoryID, @ItemStage, @ItemType, @LanguageID",
                    new SqlParameter("@CategoryID", System.Data.SqlDbType.Int) { Value = categorySearch.CategoryID },
                    new SqlParameter("@SubCategoryID", System.Data.SqlDbType.Int) { Value = categorySearch.SubCategoryID },
                    new SqlParameter("@ItemStage", System.Data.SqlDbType.Int) { Value = categorySearch.APMOBJSTAGE },
                    new SqlParameter("@ItemType", System.Data.SqlDbType.Int) { Value = categorySearch.APMOBJECTTYPEID },
                    new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languageID }).ToList();
            }
            catch (Exception ex)
            {
                // The exception is swallowed after logging, and model still holds the empty list
                // from the start of the method.
                SystemMessaging.WriteToLog("Error in GetItemDetailsForCategorySearch() method of WebCatManagement.cs", ex);
            }
            if (model == null) { return new List<ItemDetails>(); }
            return model;
        }
        public List<ItemDetails> GetItemDetailsForKeyWordSearch(WebCatKeywordSearch keyWordSearch, int languageID)
        {
            List<ItemDetails> model = new List<ItemDetails>();
            try
            {
                // StockOrKeyword is passed as-is and is not wrapped in wildcards here, so any
                // partial matching is left to the procedure.
                model = dbContext.Database.SqlQuery<ItemDetails>("GetStockItemListForKeywordSearch @Keyword, @ItemStage, @ItemType, @LanguageID",
                    new SqlParameter("@Keyword", System.Data.SqlDbType.NVarChar, 200) { Value = keyWordSearch.StockOrKeyword },
                    new SqlParameter("@ItemStage", System.Data.SqlDbType.Int) { Value = keyWordSearch.APMOBJSTAGE },
                    new SqlParameter("@ItemType", System.Data.SqlDbType.Int) { Value = keyWordSearch.APMOBJECTTYPEID },
                    new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languageID }).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetItemDetailsForKeyWordSearch() method of WebCatManagement.cs", ex);
            }
            if (model == null) { return new List<ItemDetails>(); }
            return model;
        }

        public List<ItemDetails> GetItemDetailsForRecentPurchaseSearch(WebCatRecentPurchaseSearch recentPurchaseSearch, int languageID)
        {
            List<ItemDetails> model = new List<ItemDetails>();
            try
            {
                // PurchasedBefore goes to the procedure's @PurchaseBefore parameter as an Int. The
                // two names differ, so search for either one when tracing this value.
                model = dbContext.Database.SqlQuery<ItemDetails>("GetStockItemListForRcentPurchaseSearch @ItemStage, @PurchaseBefore, @ItemType , @LanguageID",
                    new SqlParameter("@ItemStage", System.Data.SqlDbType.Int) { Value = recentPurchaseSearch.APMOBJSTAGE },
                    new SqlParameter("@PurchaseBefore", System.Data.SqlDbType.Int) { Value = recentPurchaseSearch.PurchasedBefore },
                    new SqlParameter("@ItemType", System.Data.SqlDbType.Int) { Value = recentPurchaseSearch.APMOBJECTTYPEID },
                    new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languageID }).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetItemDetailsForRecentPurchaseSearch() method of WebCatManagement.cs", ex);
            }
            if (model == null) { return new List<ItemDetails>(); }
            return model;
        }

        /// <summary>
        /// Unlike GetItemDetailsForCategorySearch, this takes the filter values as separate ints
        /// instead of a search object, sends no item type, and calls a different procedure.
        /// </summary>
        public List<ItemDetails> GetAllActiveItemsForSorting(int CategoryID,int SubCategoryID,int APMOBJSTAGE, int languageID)
        {
            List<ItemDetails> model = new List<ItemDetails>();
            try
            {
                model = dbContext.Database.SqlQuery<ItemDetails>("GetStockItemListForCategorySubcategorySearch @CategoryID, @SubCategoryID, @ItemStage, @LanguageID",
                    new SqlParameter("@CategoryID", System.Data.SqlDbType.Int) { Value = CategoryID },
                    new SqlParameter("@SubCategoryID", System.Data.SqlDbType.Int) { Value = SubCategoryID },
                    new SqlParameter("@ItemStage", System.Data.SqlDbType.Int) { Value = APMOBJSTAGE },
                    new SqlParameter("@LanguageID", System.Data.SqlDbType.Int) { Value = languageID }).ToList();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetAllActiveItemsForSorting() method of WebCatManagement.cs", ex);
            }
            if (model == null) { return new List<ItemDetails>(); }
            return model;

        }
    }
}
