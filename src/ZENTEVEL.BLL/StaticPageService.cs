/*
 * Reads and writes static pages for a SQL Server database entirely through stored procedures,
 * called with the Entity Framework context's raw SQL API and mapped onto business-entity types by
 * column name. Page data is split three ways: page-level flags, per-language text, and
 * many-to-many links to destination menus and categories, plus banners and typed content sections
 * per page. Most read methods let exceptions propagate to the caller. Single-call writes catch
 * every exception, log it through SystemMessaging and return a default of 0 or false, so a failure
 * looks like "nothing changed". Section editors pair a Get method, which always returns a usable
 * object, with an InsertUpdate method that reports through a ref argument.
 */
using ZENTEVEL.BE;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.DAL;
using ZENTEVEL.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ZENTEVEL.BLL
{
    /// <summary>
    /// Service object whose methods each run one stored procedure, or a short sequence of them,
    /// against the context held in dbContext. Nothing is cached between calls, so every method goes
    /// to the database each time it is invoked.
    /// </summary>
    public class StaticPageService
    {
        /// <summary>
        /// One context per service instance, shared by every method of that instance. Entity
        /// Framework contexts are not thread-safe, so an instance should be used by one request or
        /// thread at a time rather than shared across concurrent callers.
        /// </summary>
        ZENTEVELEntities dbContext;
        public StaticPageService()
        {
            // The context is created eagerly here, so constructing the service is enough to use
            // any method; no method re-creates or replaces it afterwards.
            dbContext = new ZENTEVELEntities();
        }

        /// <summary>
        /// Method to DeleteStaticPage static page detail
        /// </summary>
        /// <param name="staticPageID">Identity staticPageID</param>
        /// <returns>return number of record updated</returns>
        public int DeleteStaticPage(int staticPageID)
        {
            // Starts at 0 so that a call which throws still returns a number; the caller gets 0
            // both for "no row matched" and for "the call failed", and cannot tell the two apart.
            int recordUpdated = 0;
            try
            {
                // ExecuteSqlCommand returns the row count the server reports for the procedure. If
                // the procedure suppresses row counts, that value is -1 rather than the number of
                // deleted rows, so callers comparing against 1 depend on how the procedure is
                // written.
                recordUpdated = dbContext.Database.ExecuteSqlCommand("DeleteStaticPage @PageID", new SqlParameter("@PageID", SqlDbType.Int) { Value = staticPageID });
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed here; it never reaches the caller, whose
                // only signal is the unchanged return value of 0.
                SystemMessaging.WriteToLog("Error in DeleteStatic() method of StaticPageService.cs", ex);
            }
            return recordUpdated;
        }

        /// <summary>
        /// Method to get the static page list
        /// </summary>
        /// <returns>return list of static page</returns>
        public List<StaticPage> GetStaticPageList(int languageID, bool isDisplayOnSitemap = false)
        {
            // ToList forces the raw query to run immediately and materialises every row into
            // StaticPage objects by matching column names to property names. No try/catch is used,
            // so a database error propagates. With the default isDisplayOnSitemap of false, the
            // bit parameter is sent as 0, not omitted.
            List<StaticPage> lstStaticPage = dbContext.Database.SqlQuery<StaticPage>("GetStaticPageListML @LanguageID, @IsDisplayOnSitemap",
                new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID },
                new SqlParameter("@IsDisplayOnSiteMap", SqlDbType.Bit) { Value = isDisplayOnSitemap }).ToList();
            return lstStaticPage;
        }

        /// <summary>
        /// GetStaticPageDetails
        /// </summary>
        /// <param name="pageID"></param>
        /// <returns></returns>
        public StaticPage GetStaticPageDetails(int pageID, int languageID)
        {

            // FirstOrDefault returns only the first row and null when the procedure returns none,
            // so callers must null-check the result before using it. Errors are not caught here.
            StaticPage objStaticPage = dbContext.Database.SqlQuery<StaticPage>("GetStaticPageDetailsML @PageID, @LanguageID",
                new SqlParameter("@PageID", SqlDbType.Int) { Value = pageID },
                new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID }).FirstOrDefault();

            return objStaticPage;
        }


        /// <summary>
        /// Checks whether page name exist in database.
        /// </summary>
        /// <param name="staticPage">StaticPage</param>
        /// <returns>returns true if page name exist, otherwise false</returns>
        public bool IsPageNameExist(StaticPage staticPage)
        {
            // Sends the page's own PageID and LanguageID together with the candidate Name, capped
            // at 250 characters as declared, to a duplicate-lookup procedure. Only the first
            // returned row is inspected; staticPage itself must not be null, or reading its
            // properties throws before the query runs.
            StaticPage objStaticPage = dbContext.Database.SqlQuery<StaticPage>("GetDuplicateStaticPageDetails @PageID, @LanguageID,@Name",
                new SqlParameter("@PageID", SqlDbType.Int) { Value = staticPage.PageID },
                new SqlParameter("@LanguageID", SqlDbType.Int) { Value = staticPage.LanguageID },
                new SqlParameter("@Name", SqlDbType.NVarChar, 250) { Value = staticPage.Name }).FirstOrDefault();

            // A name counts as taken only when a row comes back with a positive PageID. For
            // example, no row gives false, a row with PageID 0 gives false, and a row with PageID
            // 17 gives true.
            if (objStaticPage == null || objStaticPage.PageID <= 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Insert update static page detial
        /// </summary>
        /// <param name="objStaticPage">objStaticPage</param>
        /// <param name="staticPageID">ref staticPageID</param>
        /// <returns></returns>
        public bool AddUpdateStaticPage(StaticPage objStaticPage, ref int staticPageID)
        {
            // Becomes true only after the procedure has run and the output id has been read and
            // stored. Any exception along the way leaves it false and leaves the caller's
            // staticPageID untouched.
            bool IsUpdated = false;
            try
            {
                // Output parameter that receives the page id back from the procedure. Its Value is
                // filled in only after the result reader has been consumed and closed, which is
                // why the query below is forced with ToList before Value is read.
                SqlParameter param = new SqlParameter();
                param.ParameterName = "PageIDReturn";
                param.SqlDbType = SqlDbType.Int;
                param.Direction = ParameterDirection.Output;

                // Writes only the page-level, language-independent columns. Names, headlines and
                // SEO text go through AddUpdateStaticPageML, which takes its PageID from the
                // object, so a caller that creates a page here should copy the returned id into
                // PageID before that call. The mapped rows from ToList are discarded; the call
                // exists to run the procedure and populate the output parameter.
                dbContext.Database.SqlQuery<StaticPage>("AddUpdateStaticPage @PageID, @SortOrder, @IsEnable, @IsDisplayInMenu, @IsDeleted, @IconImageName, @IsOpenInNewWindow, @IsDisplayAEKNavigation,@IsDisplayOnSitemap, @PageIDReturn OUT",
                    new SqlParameter("@PageID", SqlDbType.Int) { Value = objStaticPage.PageID },
                    new SqlParameter("@SortOrder", SqlDbType.Int) { Value = objStaticPage.SortOrder },
                    new SqlParameter("@IsEnable", SqlDbType.Bit) { Value = objStaticPage.IsEnable },
                    new SqlParameter("@IsDisplayInMenu", SqlDbType.Bit) { Value = objStaticPage.IsDisplayInMenu },
                    new SqlParameter("@IsDeleted", SqlDbType.Bit) { Value = objStaticPage.IsDeleted },
                    new SqlParameter("@IconImageName", SqlDbType.NVarChar, 250) { Value = (object)objStaticPage.IconImageName ?? DBNull.Value },
                    new SqlParameter("@IsOpenInNewWindow", SqlDbType.Bit) { Value = objStaticPage.IsOpenInNewWindow },
                    new SqlParameter("@IsDisplayAEKNavigation", SqlDbType.Bit) { Value = objStaticPage.IsDisplayAEKNavigation },
                    new SqlParameter("@IsDisplayOnSitemap", SqlDbType.Bit) { Value = objStaticPage.IsDisplayOnSitemap },
                     param
                    ).ToList();
                // Unboxes the output value. If the procedure leaves the output NULL, Value is
                // DBNull and the cast throws InvalidCastException; the catch below then logs it,
                // the method returns false, and the ref argument keeps whatever the caller passed
                // in.
                staticPageID = (int)param.Value;
                IsUpdated = true;
            }
            catch (Exception ex)
            {
                // Swallowed after logging, so callers must check the bool result rather than rely
                // on an exception.
                SystemMessaging.WriteToLog("Error in AddUpdateStaticPage() method of StaticPageService.cs", ex);
            }
            return IsUpdated;
        }

        /// <summary>
        /// AddUpdateStaticPageML
        /// </summary>
        /// <param name="objStaticPage"></param>
        /// <returns></returns>
        public bool AddUpdateStaticPageML(StaticPage objStaticPage)
        {
            // Result flag, true only when the procedure call completes without throwing; it says
            // nothing about how many rows were inserted or updated.
            bool isStaticML = false;
            try
            {
                // Writes one language's text for one page, keyed by PageID and LanguageID, and
                // passes IsAddNew straight through to the procedure. FirstOrDefault is what
                // actually executes the query; the returned row, if any, is ignored. Description
                // is declared as NText, unlike the NVarChar types used for the other text fields.
                dbContext.Database.SqlQuery<StaticPage>("AddUpdateStaticPageML @PageID, @LanguageID, @Name, @Headline,@LinkName,@LinkURL, @Description, @SEOTitle, @SEOMetaKeyWords, @SEOMetaDescription, @IsAddNew",
                    new SqlParameter("@PageID", SqlDbType.Int) { Value = objStaticPage.PageID },
                    new SqlParameter("@LanguageID", SqlDbType.Int) { Value = objStaticPage.LanguageID },
                    new SqlParameter("@Name", SqlDbType.NVarChar, 255) { Value = objStaticPage.Name },
                    new SqlParameter("@Headline", SqlDbType.NVarChar, 255) { Value = (object)objStaticPage.HeadLine ?? DBNull.Value },
                     new SqlParameter("@LinkName", SqlDbType.NVarChar, 255) { Value = (object)objStaticPage.LinkName ?? DBNull.Value },
                      new SqlParameter("@LinkURL", SqlDbType.NVarChar, 500) { Value = (object)objStaticPage.LinkURL ?? DBNull.Value },
                    new SqlParameter("@Description", SqlDbType.NText) { Value = (object)objStaticPage.PageDescription ?? DBNull.Value },
                    new SqlParameter("@SEOTitle", SqlDbType.NVarChar, 255) { Value = (object)objStaticPage.SEOTitle ?? DBNull.Value },
                    new SqlParameter("@SEOMetaKeyWords", SqlDbType.NVarChar, 2000) { Value = (object)objStaticPage.SEOMetaKeyWords ?? DBNull.Value },
                    new SqlParameter("@SEOMetaDescription", SqlDbType.NVarChar, 4000) { Value = (object)objStaticPage.SEOMetaDescription ?? DBNull.Value },
                    new SqlParameter("@IsAddNew", SqlDbType.Bit) { Value = objStaticPage.IsAddNew }
                    ).FirstOrDefault();
                // Reached only when the query above completed, so a logged failure leaves the
                // result false.
                isStaticML = true;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddUpdateStaticPageML() method of StaticPageService.cs", ex);
            }
            return isStaticML;
        }

        /// <summary>
        /// Destination Menu
        /// </summary>
        /// <returns></returns>
        public List<DestinationMenu> GetDestinationMenuList()
        {
            // Parameterless procedure returning the full list of destination menus. Errors
            // propagate to the caller; an empty table gives an empty list, not null.
            List<DestinationMenu> DestinationMenuList = dbContext.Database.SqlQuery<DestinationMenu>("GetDestinationMenuList").ToList();
            return DestinationMenuList;
        }

        /// <summary>
        /// Destination Menu
        /// </summary>
        /// <param name="pageID"></param>
        /// <returns></returns>
        public List<DestinationMenu> GetStaticPageToDestinationMenuList(int pageID)
        {
            // Returns the destination menus currently linked to one page, mapped onto the same
            // DestinationMenu type as the full list, so callers can compare the two lists by
            // DestinationMenuID.
            List<DestinationMenu> staticPageToDestinationMenuList = dbContext.Database.SqlQuery<DestinationMenu>("GetStaticPageToDestinationMenuList @PageID",
                                                                         new SqlParameter("@PageID", SqlDbType.Int) { Value=pageID}).ToList();
            return staticPageToDestinationMenuList;
        }

        /// <summary>
        /// UpdateStaticPageDestinationMenus
        /// </summary>
        /// <param name="destinationMenus"></param>
        /// <param name="pageID"></param>
        public void UpdateStaticPageDestinationMenus(List<DestinationMenu> destinationMenus, int pageID)
        {
            // Replaces a page's destination-menu links in two steps: remove them all, then insert
            // one row per menu in the list. Inserts run only if the delete step reported success,
            // so a failed delete leaves the old links in place. The steps are separate commands
            // with no transaction around them.
            if (DeleteStaticPageToDestinationMenus(pageID))
            {
                // destinationMenus must not be null; foreach on null throws a
                // NullReferenceException after the delete has already run. An empty list is valid
                // and leaves the page with no menu links at all.
                foreach (DestinationMenu destinationMenu in destinationMenus)
                {
                    // The bool result is ignored. A failing insert is logged inside
                    // AddStaticPageToDestinationMenus and the loop carries on with the next menu,
                    // so the page can end up with only part of the requested set.
                    AddStaticPageToDestinationMenus(destinationMenu, pageID);
                }
            }
        }

        /// <summary>
        /// DeleteStaticPageToDestinationMenus
        /// </summary>
        /// <param name="pageID"></param>
        /// <returns></returns>
        public bool DeleteStaticPageToDestinationMenus(int pageID)
        {
            // Reports whether the delete command ran without throwing, not whether any rows were
            // removed. A page with no links still gives true, which is what lets the replace loop
            // in UpdateStaticPageDestinationMenus proceed.
            bool isDestinationMenusDeletd = false;
            try
            {
                // The row count returned by ExecuteSqlCommand is discarded here; only the absence
                // of an exception matters.
                dbContext.Database.ExecuteSqlCommand("DeleteStaticPageToDestinationMenu @PageID",
                    new SqlParameter("@PageID", SqlDbType.Int) { Value = pageID });
                isDestinationMenusDeletd = true;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteStaticPageToDestinationMenus() method of StaticPageService.cs", ex);
            }
            return isDestinationMenusDeletd;
        }

        /// <summary>
        /// AddStaticPageToDestinationMenus
        /// </summary>
        /// <param name="destinationMenu"></param>
        /// <param name="pageID"></param>
        /// <returns></returns>
        public bool AddStaticPageToDestinationMenus(DestinationMenu destinationMenu, int pageID)
        {
            // Inserts one page-to-menu link and returns true if the command did not throw. Only
            // DestinationMenuID is read from the menu object, so a menu with just its id set is
            // enough.
            bool isDestinationMenusAdded = false;
            try
            {
                // destinationMenu must be non-null; reading DestinationMenuID happens inside the
                // try, so a null argument is logged and returns false instead of throwing.
                dbContext.Database.ExecuteSqlCommand("AddStaticPageToDestinationMenu @PageID, @DestinationMenuID",
                    new SqlParameter("@PageID", SqlDbType.Int) { Value = pageID },
                    new SqlParameter("@DestinationMenuID", SqlDbType.Int) { Value = destinationMenu.DestinationMenuID });
                isDestinationMenusAdded = true;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddStaticPageToDestinationMenus() method of StaticPageService.cs", ex);
            }
            return isDestinationMenusAdded;
        }

        /// <summary>
        /// Get Active Category List
        /// </summary>
        /// <returns></returns>
        public List<CategoryBE> GetActiveCategoryList()
        {
            // Fetches the categories offered for linking, mapped onto CategoryBE. There are no
            // parameters, and errors propagate to the caller.
            List<CategoryBE> categoryList = dbContext.Database.SqlQuery<CategoryBE>("GetActiveCategoryList").ToList();
            return categoryList;
        }

        /// <summary>
        /// StaticPageToCategoryList
        /// </summary>
        /// <param name="pageID"></param>
        /// <returns></returns>
        public List<CategoryBE> GetStaticPageToCategoryList(int pageID)
        {
            // Returns the categories already linked to the page; the result uses the same
            // CategoryBE shape as GetActiveCategoryList so the two lists can be matched by
            // CategoryID.
            List<CategoryBE> staticPageToCategoryList = dbContext.Database.SqlQuery<CategoryBE>("GetStaticPageToCategoryList @PageID",
                                                                         new SqlParameter("@PageID", SqlDbType.Int) { Value = pageID }).ToList();
            return staticPageToCategoryList;
        }

        /// <summary>
        /// UpdateStaticPageCategories
        /// </summary>
        /// <param name="categories"></param>
        /// <param name="pageID"></param>
        public void UpdateStaticPageCategories(List<CategoryBE> categories, int pageID)
        {
            // Same replace-all pattern as UpdateStaticPageDestinationMenus: delete every category
            // link for the page, then add each category in the list, but only if the delete
            // succeeded. There is no transaction, and a null list throws after the delete.
            if (DeleteStaticPageToCategory(pageID))
            {
                foreach (CategoryBE category in categories)
                {
                    // Each insert is independent; one that fails is logged and skipped, and the
                    // loop continues with the rest.
                    AddStaticPageToCategory(category, pageID);
                }
            }
        }

        /// <summary>
        /// DeleteStaticPageToCategory
        /// </summary>
        /// <param name="pageID"></param>
        /// <returns></returns>
        public bool DeleteStaticPageToCategory(int pageID)
        {
            // True means the delete ran without an exception, even if the page had no category
            // links to remove.
            bool isCategoryDeletd = false;
            try
            {
                // The trailing space inside the command text is ignored by SQL Server and does not
                // change the call.
                dbContext.Database.ExecuteSqlCommand("DeleteStaticPageToCategory @PageID ",

                    new SqlParameter("@PageID", SqlDbType.Int) { Value = pageID });
                isCategoryDeletd = true;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteStaticPageToCategory() method of StaticPageService.cs", ex);
            }
            return isCategoryDeletd;
        }

        /// <summary>
        /// AddStaticPageToCategory
        /// </summary>
        /// <param name="category"></param>
        /// <param name="pageID"></param>
        /// <returns></returns>
        public bool AddStaticPageToCategory(CategoryBE category, int pageID)
        {
            // Adds one link row from CategoryID and the page id; everything else on the category
            // object is ignored. A null category is caught, logged and returns false.
            bool isCategoryAdded = false;
            try
            {
                dbContext.Database.ExecuteSqlCommand("AddStaticPageToCategory @PageID, @CategoryID",
                    new SqlParameter("@PageID", SqlDbType.Int) { Value = pageID },
                    new SqlParameter("@CategoryID", SqlDbType.Int) { Value = category.CategoryID });
                isCategoryAdded = true;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in AddStaticPageToCategory() method of StaticPageService.cs", ex);
            }
            return isCategoryAdded;
        }

        /// <summary>
        /// Returns the static page of banner list
        /// </summary>
        ///<param name="staticPageID">staticPageID</param>
        /// <returns>return list of static page banner</returns>
        public List<StaticPageBanner> GetStaticPageBannerList(int staticPageID, int bannerID, int languageID)
        {
            // One procedure serves both list and single-banner lookups, filtered by StaticPageID,
            // BannerID and LanguageID. This method passes all three as given and returns every
            // row, with errors propagating.
            List<StaticPageBanner> lstStaticPageBanner = dbContext.Database.SqlQuery<StaticPageBanner>("GetStaticPageBanners @StaticPageID, @BannerID, @LanguageID",
                new SqlParameter("@StaticPageID", SqlDbType.Int) { Value = staticPageID },
                new SqlParameter("@BannerID", SqlDbType.Int) { Value = bannerID },
                new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID }).ToList();
            return lstStaticPageBanner;
        }

        /// <summary>
        /// Get static page banner
        /// </summary>
        ///<param name="bannerID">bannerID</param>
        /// <param name="languageID">languageID</param>
        /// <returns>return static page banner</returns>
        public StaticPageBanner GetStaticPageBanner(int bannerID, int languageID)
        {
            // Reuses the list procedure with StaticPageID fixed at 0 and keeps only the first row,
            // returning null when nothing matches.
            StaticPageBanner objStaticPageBanner = dbContext.Database.SqlQuery<StaticPageBanner>("GetStaticPageBanners @StaticPageID, @BannerID, @LanguageID",
                new SqlParameter("@StaticPageID", SqlDbType.Int) { Value = 0 },
                new SqlParameter("@BannerID", SqlDbType.Int) { Value = bannerID },
                new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID }).FirstOrDefault();
            return objStaticPageBanner;
        }

        /// <summary>
        /// Method to insert and update static pages banner detial
        /// </summary>
        /// <param name="objStaticPageBanner">objStaticPageBanner</param>
        /// <param name="languageID">int languageID</param>
        /// <returns>number of records effected</returns>
        public int InsertUpdateStaticPageBanner(StaticPageBanner objStaticPageBanner,int languageID)
        {
            // Despite its name, this ends up holding the row count from ExecuteSqlCommand, forced
            // to 0 when the procedure reports a non-zero ErrorNo or when the call throws.
            int returnBannerID = 0;
            // Output-only error code written by the procedure. It is read after the call to decide
            // whether the row count is returned or replaced by 0.
            SqlParameter param = new SqlParameter();
            param.ParameterName = "ErrorNo";
            param.SqlDbType = SqlDbType.Int;
            param.Direction = ParameterDirection.Output;
             
            // Carries the object's current BannerID into the procedure and is declared
            // InputOutput, so the procedure can write an id back into this parameter object.
            SqlParameter bannerParam = new SqlParameter();
            bannerParam.ParameterName = "BannerID";
            bannerParam.SqlDbType = SqlDbType.Int;
            bannerParam.Value = objStaticPageBanner.BannerID;
            bannerParam.Direction = ParameterDirection.InputOutput;

            try
            {
                // Runs the insert-or-update and stores the server's affected-row count. With SET
                // NOCOUNT ON in the procedure, that count is -1 rather than a real number of rows.
                returnBannerID = dbContext.Database.ExecuteSqlCommand("InsertUpdate_StaticPageBanner @BannerID OUT, @StaticPageID, " +
                    "@LanguageID, @Image, @Headline, @SubHeadline, @URL, @BannerAltText, @Button1Text, @Button1URL, @Button2Text, @Button2URL, @Button1OpenInNewWindow, @Button2OpenInNewWindow, " +
                    "@SortOrder, @OpenInNewWindow, @ErrorNo OUT",
                     bannerParam,
                     new SqlParameter("@StaticPageID", SqlDbType.Int) { Value = objStaticPageBanner.StaticPageID },
                     new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID },
                     new SqlParameter("@Image", SqlDbType.NVarChar, 255) { Value = objStaticPageBanner.Image },
                     new SqlParameter("@Headline", SqlDbType.NVarChar, 255) { Value = (object)objStaticPageBanner.Headline ?? DBNull.Value },
                     new SqlParameter("@SubHeadline", SqlDbType.NVarChar, 500) { Value = (object)objStaticPageBanner.SubHeadline ?? DBNull.Value },
                     new SqlParameter("@URL", SqlDbType.NVarChar, 500) { Value = (object)objStaticPageBanner.URL ?? DBNull.Value },
                      new SqlParameter("@BannerAltText", SqlDbType.NVarChar, 255) { Value = (object)objStaticPageBanner.BannerAltText ?? DBNull.Value },
                    new SqlParameter("@Button1Text", SqlDbType.NVarChar, 500) { Value = (object)objStaticPageBanner.Button1Text ?? DBNull.Value },
                    new SqlParameter("@Button1URL", SqlDbType.NVarChar, 500) { Value = (object)objStaticPageBanner.Button1URL ?? DBNull.Value },
                    new SqlParameter("@Button2Text", SqlDbType.NVarChar, 500) { Value = (object)objStaticPageBanner.Button2Text ?? DBNull.Value },
                    new SqlParameter("@Button2URL", SqlDbType.NVarChar, 500) { Value = (object)objStaticPageBanner.Button2URL ?? DBNull.Value },
                    new SqlParameter("@Button1OpenInNewWindow", SqlDbType.Bit) { Value = objStaticPageBanner.Button1OpenInNewWindow },
                    new SqlParameter("@Button2OpenInNewWindow", SqlDbType.Bit) { Value = objStaticPageBanner.Button2OpenInNewWindow },
                    new SqlParameter("@SortOrder", SqlDbType.Int) { Value = objStaticPageBanner.SortOrder },
                    new SqlParameter("@OpenInNewWindow", SqlDbType.Bit) { Value = objStaticPageBanner.OpenInNewWindow },
                     param);
                // Unboxes the error code. For example, ErrorNo 0 with 1 affected row returns 1,
                // while any non-zero ErrorNo returns 0. A NULL error code makes the cast throw,
                // which the catch below logs, and the method returns the row count already stored.
                int returnvalue = (int)param.Value;
                if (returnvalue != 0)
                {
                    // Collapses every non-zero error code to the same result of 0, so callers only
                    // see success or failure, not the specific error.
                    returnBannerID = 0;
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed, so callers must check the returned number rather than
                // expect an exception.
                SystemMessaging.WriteToLog("Error in InsertUpdateStaticPageBanner() method of StaticPageService.cs", ex);
            }
            return returnBannerID;
        }

        /// <summary>
        /// Method to  delete static page banner detail
        /// </summary>
        /// <param name="bannerID">bannerID identity</param>
        /// <returns>no of record affected</returns>
        public int DeleteStaticPageBanner(int bannerID)
        {
            // Follows the same pattern as DeleteStaticPage: the server's affected-row count on
            // success, and 0 after a logged exception.
            int recordUpdated = 0;
            try
            {
                // The banner is identified by id alone; no language is passed, so the procedure's
                // own logic decides which language rows, if any, go with it.
                recordUpdated = dbContext.Database.ExecuteSqlCommand("DeleteStaticPageBanners @BannerID", new SqlParameter("@BannerID", SqlDbType.Int) { Value = bannerID });
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in InsertUpdateStaticPageBanner() method of StaticPageService.cs", ex);
            }
            return recordUpdated;
        }


        /// <summary>
        /// Get types of static page sections
        /// </summary>
        /// <returns>returns static page sections</returns>
        public List<StaticPageSectionType> GetStaticPageSectionTypes(int languageID)
        {
            // Lists the available section types with names resolved for the given language. Errors
            // propagate; an empty result is an empty list.
            List<StaticPageSectionType> lstStaticPageSectionType = dbContext.Database.SqlQuery<StaticPageSectionType>("GetStaticPageSectionTypes @LanguageID",
                new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID }).ToList();
            return lstStaticPageSectionType;
        }

        /// <summary>
        /// Get the details of a section of static page
        /// </summary>
        /// <param name="staticPageSectionID">section identity</param>
        /// <param name="languageID">language identity</param>
        /// <returns>returns static page section</returns>
        public StaticPageSection GetStaticPageSectionDetails(int languageID, int staticPageSectionID)
        {
            // The method takes languageID first, but the procedure takes StaticPageSectionID
            // first. The names on the SqlParameter objects match the command text, so the mismatch
            // is contained here, but callers must pass arguments in the method's own order.
            StaticPageSection StaticPageSection = dbContext.Database.SqlQuery<StaticPageSection>("GetStaticPageSectionDetails @StaticPageSectionID, @LanguageID",
                new SqlParameter("@StaticPageSectionID", SqlDbType.Int) { Value = staticPageSectionID },
                new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID }).FirstOrDefault();
            return StaticPageSection;
        }

        /// <summary>
        /// Returns the list of static page section
        /// </summary>
        /// <param name="staticPageID">identity of static page</param>
        /// <param name="languageID">language ID</param>
        /// <returns>returns list of static page sections</returns>
        public List<StaticPageSection> GetStaticPageSectionList(int staticPageID, int languageID)
        {
            // Returns every section on a page for one language, mapped onto the generic
            // StaticPageSection type rather than a section-specific class.
            List<StaticPageSection> lstStaticPageSection = dbContext.Database.SqlQuery<StaticPageSection>("GetStaticPageSection @StaticPageID, @LanguageID",
                new SqlParameter("@StaticPageID", SqlDbType.Int) { Value = staticPageID },
                 new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID }).ToList();
            return lstStaticPageSection;
        }

        /// <summary>
        /// Method to delete static page section detail
        /// </summary>
        /// <param name="staticPageSectionID">staticPageSectionID identity</param>
        /// <returns>no of record affected</returns>
        public int DeleteStaticPageSection(int staticPageSectionID)
        {
            // Returns the affected-row count, or 0 if the call throws after logging.
            int recordUpdated = 0;
            try
            {
                // Deletes by section id only; any language-specific rows depend on the procedure.
                recordUpdated = dbContext.Database.ExecuteSqlCommand("DeleteStaticPageSection @StaticPageSectionID", new SqlParameter("@StaticPageSectionID", SqlDbType.Int) { Value = staticPageSectionID });
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteStaticPageSection() method of StaticPageService.cs", ex);
            }
            return recordUpdated;
        }

        /// <summary>
        /// Method to update static page section order
        /// </summary>
        /// <param name="staticPageSectionID">section identity</param>
        /// <param name="sortOrder">section order</param>
        /// <returns>no of record affected</returns>
        public int UpdateStaticPageSectionOrder(int staticPageSectionID, int sortOrder)
        {
            // Sets one section's position. Reordering a page therefore takes one call per section,
            // and each call commits on its own, so a failure partway leaves a mixed order.
            int recordUpdated = 0;
            try
            {
                // The parameter is spelled @SotrOrder both in the command text and on the
                // SqlParameter, so the two must stay identical, and they must match what the
                // procedure declares.
                recordUpdated = dbContext.Database.ExecuteSqlCommand("UpdateStaticPageSectionOrder @StaticPageSectionID, @SotrOrder",
                    new SqlParameter("@StaticPageSectionID", SqlDbType.Int) { Value = staticPageSectionID },
                   new SqlParameter("@SotrOrder", SqlDbType.Int) { Value = sortOrder });
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in UpdateStaticPageSectionOrder() method of StaticPageService.cs", ex);
            }
            return recordUpdated;
        }



        /// <summary>
        /// Gets section details
        /// </summary>
        /// <typeparam name="T">section type</typeparam>
        /// <param name="staticPageSectionID">section identity</param>
        /// <param name="languageID">language identity</param>
        /// <returns>returns static section details of type T</returns>
        private T GetSectionDetailsByID<T>(int staticPageSectionID, int languageID)
        {
            // Shared loader behind every typed Get*Section method. It runs the same
            // section-details procedure as GetStaticPageSectionDetails and lets Entity Framework
            // map the returned columns onto whichever type T the caller asks for, by property
            // name. Returns default(T), which is null for these classes, when no row comes back.
            T staticPageSectionDetails = dbContext.Database.SqlQuery<T>("GetStaticPageSectionDetails @StaticPageSectionID, @LanguageID",
                new SqlParameter("@StaticPageSectionID", SqlDbType.Int) { Value = staticPageSectionID },
                new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID }).FirstOrDefault();
            return staticPageSectionDetails;
        }

        /// <summary>
        /// Insert and update section of full width text of static page
        /// </summary>
        /// <param name="fullWidthTextSection">fullWidthTextSection</param>
        /// <param name="languageID">languageID</param>
        /// <returns>returns number of effected records</returns>
        public int InsertUpdateFullWidthTextSection(SectionFullWidthText fullWidthTextSection, int languageID, ref int sectionExist)
        {
            // Every InsertUpdate section method in this file follows this shape. The section's own
            // id and the StaticPageSectionID go in as InputOutput parameters, IsSectionExist comes
            // back as an output, and the method returns the server's row count (0 after a logged
            // failure).
            int returnvalue = 0;
            // Sends the section-specific row id; InputOutput lets the procedure write the id back
            // into the parameter. Only IsSectionExist is copied back to the caller, through the
            // ref argument.
            SqlParameter fullWidthTextSectionparam = new SqlParameter();
            fullWidthTextSectionparam.ParameterName = "FullWidthTextSectionID";
            fullWidthTextSectionparam.SqlDbType = SqlDbType.Int;
            fullWidthTextSectionparam.Value = fullWidthTextSection.ID;
            fullWidthTextSectionparam.Direction = ParameterDirection.InputOutput;

            // The shared section id is InputOutput, so the procedure can update it in the
            // parameter; this method does not read it afterwards.
            SqlParameter staticPageSectionparam = new SqlParameter();
            staticPageSectionparam.ParameterName = "StaticPageSectionID";
            staticPageSectionparam.SqlDbType = SqlDbType.Int;
            staticPageSectionparam.Value = fullWidthTextSection.StaticPageSectionID;
            staticPageSectionparam.Direction = ParameterDirection.InputOutput;

            // Output-only flag returned by the procedure. It is handed back through the ref
            // argument so the caller can react to it, for example by showing a message.
            SqlParameter IsStaticPageSectionExistParam = new SqlParameter();
            IsStaticPageSectionExistParam.ParameterName = "IsSectionExist";
            IsStaticPageSectionExistParam.SqlDbType = SqlDbType.Int;
            IsStaticPageSectionExistParam.Direction = ParameterDirection.Output;
            try
            {
                // ExecuteNonQuery-style call: output parameters are available as soon as it
                // returns, with no reader to drain, unlike the SqlQuery calls earlier in the file.
                returnvalue = dbContext.Database.ExecuteSqlCommand("InsertUpdateFullWidthTextSection @FullWidthTextSectionID OUT, " +
                    "@PageSectionTypeID, @StaticPageID, @StaticPageSectionID OUT, " +
                    "@LanguageID, @StaticPageSectionName, @PageSectionURL, " +
                    "@HeadLine, @SubHeadLine, @Description, " +
                    "@Button1Text, @Button2Text, @Button1URL, @Button2URL, @Button1OpenInNewWindow, @Button2OpenInNewWindow, " +
                    "@IsSectionExist OUT",
                fullWidthTextSectionparam,
                 new SqlParameter("@PageSectionTypeID", SqlDbType.Int) { Value = fullWidthTextSection.SectionTypeID },
                    new SqlParameter("@StaticPageID", SqlDbType.Int) { Value = fullWidthTextSection.StaticPageID },
                    staticPageSectionparam,
                    new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID },
                    new SqlParameter("@StaticPageSectionName", SqlDbType.NVarChar, 256) { Value = fullWidthTextSection.StaticPageSectionName },
                    new SqlParameter("@PageSectionURL", SqlDbType.VarChar, 256) { Value = (object)fullWidthTextSection.PageSectionURL ?? DBNull.Value },
                    new SqlParameter("@HeadLine", SqlDbType.NVarChar, 256) { Value = (object)fullWidthTextSection.HeadLine ?? DBNull.Value },
                    new SqlParameter("@SubHeadLine", SqlDbType.NVarChar, 256) { Value = (object)fullWidthTextSection.SubHeadLine ?? DBNull.Value },
                    new SqlParameter("@Description", SqlDbType.NVarChar, -1) { Value = (object)fullWidthTextSection.Description ?? DBNull.Value },
                    new SqlParameter("@Button1Text", SqlDbType.NVarChar, 500) { Value = (object)fullWidthTextSection.Button1Text ?? DBNull.Value },
                    new SqlParameter("@Button2Text", SqlDbType.NVarChar, 500) { Value = (object)fullWidthTextSection.Button2Text ?? DBNull.Value },
                    new SqlParameter("@Button1URL", SqlDbType.VarChar, 500) { Value = (object)fullWidthTextSection.Button1URL ?? DBNull.Value },
                    new SqlParameter("@Button2URL", SqlDbType.VarChar, 500) { Value = (object)fullWidthTextSection.Button2URL ?? DBNull.Value },
                    new SqlParameter("@Button1OpenInNewWindow", SqlDbType.Bit) { Value = fullWidthTextSection.Button1OpenInNewWindow },
                    new SqlParameter("@Button2OpenInNewWindow", SqlDbType.Bit) { Value = fullWidthTextSection.Button2OpenInNewWindow },
                    IsStaticPageSectionExistParam);

                // Unboxing fails when the procedure leaves the flag NULL. The catch then logs the
                // error and sectionExist keeps the caller's value, while returnvalue still holds
                // the row count from the completed call.
                sectionExist = (int)IsStaticPageSectionExistParam.Value;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in InsertUpdateFullWidthTextSection() method of StaticPageService.cs", ex);
            }
            return returnvalue;
        }

        /// <summary>
        /// Gets the section of full width text fo static page
        /// </summary>
        /// <param name="staticPageSectionID">staticPageSectionID</param>
        /// <param name="languageID">languageID</param>
        /// <returns>returns full width text section</returns>
        public SectionFullWidthText GetFullWidthTextSection(int staticPageID, int staticPageSectionID, int languageID)
        {
            // Pattern shared by every section Get method. For example, (5, 0, 1) skips the
            // database and returns a new object with StaticPageID 5. (5, 12, 1) loads section 12;
            // if that finds nothing, a new object is used, and either way StaticPageID is set to
            // 5.
            SectionFullWidthText SectionFullWidtText = new SectionFullWidthText();

            // Zero or negative ids mean "no existing section", so no query is made for them.
            if (staticPageSectionID > 0)
            {

                SectionFullWidtText = GetSectionDetailsByID<SectionFullWidthText>(staticPageSectionID, languageID);
            }
            // Covers a positive id that matched no row, which GetSectionDetailsByID reports as
            // null.
            if(SectionFullWidtText == null)
            {
                SectionFullWidtText = new SectionFullWidthText();
            }
            // Always overwrites the page id with the argument, even on a loaded section, so the
            // object returned is tied to the page the caller is editing.
            SectionFullWidtText.StaticPageID = staticPageID;
            return SectionFullWidtText;
        }

        /// <summary>
        /// Insert and update section of full width image of static page
        /// </summary>
        /// <param name="fullWidthImageSection">fullWidthImageSection</param>
        /// <param name="languageID">languageID</param>
        /// <returns>returns number of effected records</returns>
        public int InsertUpdateFullWidthimgection(SectionFullWidthImage fullWidthImageSection, int languageID, ref int sectionExist)
        {
            // Same InputOutput/output parameter shape as InsertUpdateFullWidthTextSection, with
            // banner fields in place of the description and buttons.
            int returnvalue = 0;
            SqlParameter fullWidthImageSectionparam = new SqlParameter();
            fullWidthImageSectionparam.ParameterName = "FullWidthimgectionID";
            fullWidthImageSectionparam.SqlDbType = SqlDbType.Int;
            fullWidthImageSectionparam.Value = fullWidthImageSection.ID;
            fullWidthImageSectionparam.Direction = ParameterDirection.InputOutput;

            SqlParameter staticPageSectionparam = new SqlParameter();
            staticPageSectionparam.ParameterName = "StaticPageSectionID";
            staticPageSectionparam.SqlDbType = SqlDbType.Int;
            staticPageSectionparam.Value = fullWidthImageSection.StaticPageSectionID;
            staticPageSectionparam.Direction = ParameterDirection.InputOutput;

            SqlParameter IsStaticPageSectionExistParam = new SqlParameter();
            IsStaticPageSectionExistParam.ParameterName = "IsSectionExist";
            IsStaticPageSectionExistParam.SqlDbType = SqlDbType.Int;
            IsStaticPageSectionExistParam.Direction = ParameterDirection.Output;
            try
            {
                // Procedure and parameter names are spelled FullWidthimgection in both the command
                // text and the SqlParameter, and must stay identical for binding to work.
                returnvalue = dbContext.Database.ExecuteSqlCommand("InsertUpdateFullWidthimgection @FullWidthimgectionID OUT, " +
                    "@PageSectionTypeID, @StaticPageID, @StaticPageSectionID OUT, " +
                    "@LanguageID, @StaticPageSectionName, @PageSectionURL, " +
                    "@HeadLine, @SubHeadLine, @BannerHeadLine, @BannerSubHeadLine, @BannerImageName, @BannerAltText, @BannerURL, " +
                    "@ButtonText, " +
                    "@IsSectionExist OUT",
                 fullWidthImageSectionparam,
                 new SqlParameter("@PageSectionTypeID", SqlDbType.Int) { Value = fullWidthImageSection.SectionTypeID },
                    new SqlParameter("@StaticPageID", SqlDbType.Int) { Value = fullWidthImageSection.StaticPageID },
                    staticPageSectionparam,
                    new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID },
                    new SqlParameter("@StaticPageSectionName", SqlDbType.NVarChar, 256) { Value = fullWidthImageSection.StaticPageSectionName },
                    new SqlParameter("@PageSectionURL", SqlDbType.VarChar, 256) { Value = (object)fullWidthImageSection.PageSectionURL ?? DBNull.Value },
                    new SqlParameter("@HeadLine", SqlDbType.NVarChar, 256) { Value = (object)fullWidthImageSection.HeadLine ?? DBNull.Value },
                     new SqlParameter("@SubHeadLine", SqlDbType.NVarChar, 256) { Value = (object)fullWidthImageSection.SubHeadLine ?? DBNull.Value },
                     new SqlParameter("@BannerHeadLine", SqlDbType.NVarChar, 256) { Value = (object)fullWidthImageSection.BannerHeadLine ?? DBNull.Value },
                     new SqlParameter("@BannerSubHeadLine", SqlDbType.NVarChar, 256) { Value = (object)fullWidthImageSection.BannerSubHeadLine ?? DBNull.Value },
                    new SqlParameter("@BannerImageName", SqlDbType.NVarChar, 256) { Value = fullWidthImageSection.BannerImageName },
                    new SqlParameter("@BannerAltText", SqlDbType.NVarChar, 256) { Value = (object)fullWidthImageSection.BannerAltText ?? DBNull.Value },
                     new SqlParameter("@BannerURL", SqlDbType.NVarChar, 500) { Value = (object)fullWidthImageSection.BannerURL ?? DBNull.Value },
                      new SqlParameter("@ButtonText", SqlDbType.NVarChar, 500) { Value = (object)fullWidthImageSection.ButtonText ?? DBNull.Value },
                    IsStaticPageSectionExistParam);

                // Same rule as the other section writers: a NULL flag makes the cast throw, the
                // error is logged, and sectionExist keeps its previous value.
                sectionExist = (int)IsStaticPageSectionExistParam.Value;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in InsertUpdateFullWidthTextSection() method of StaticPageService.cs", ex);
            }
            return returnvalue;
        }

        /// <summary>
        /// Gets the section of full width image of static page
        /// </summary>
        /// <param name="staticPageSectionID">staticPageSectionID</param>
        /// <param name="languageID">languageID</param>
        /// <returns>returns full width image section</returns>
        public SectionFullWidthImage GetFullWidthimgection(int staticPageID, int staticPageSectionID, int languageID)
        {
            // Starts with an empty object so that a request with no section id still returns
            // something a form can bind to.
            SectionFullWidthImage SectionFullWidthImageSection = new SectionFullWidthImage();

            if (staticPageSectionID > 0)
            {
                // Fills in columns only when the section exists for this id and language.
                SectionFullWidthImageSection = GetSectionDetailsByID<SectionFullWidthImage>(staticPageSectionID, languageID);
            }

            // Falls back to an empty object when the lookup returned nothing.
            if(SectionFullWidthImageSection == null)
            {
                SectionFullWidthImageSection = new SectionFullWidthImage();
            }
            // The page id is stamped on regardless of what was loaded.
            SectionFullWidthImageSection.StaticPageID = staticPageID;
            return SectionFullWidthImageSection;
        }


        /// <summary>
        /// Insert and update section of full width video of static page
        /// </summary>
        /// <param name="fullWidthVideoSection">fullWidthVideoSection</param>
        /// <param name="languageID">languageID</param>
        /// <returns>returns number of effected records</returns>
        public int InsertUpdateFullWidthVideoSection(SectionFullWidthVideo fullWidthVideoSection, int languageID,ref int sectionExist)
        {
            // Video variant of the section writer: headline fields plus VideoURL, with the same
            // three special parameters and the same ref/return behaviour.
            int returnvalue = 0;
            SqlParameter fullWidthVideoSectionparam = new SqlParameter();
            fullWidthVideoSectionparam.ParameterName = "FullWidthVideoSectionID";
            fullWidthVideoSectionparam.SqlDbType = SqlDbType.Int;
            fullWidthVideoSectionparam.Value = fullWidthVideoSection.ID;
            fullWidthVideoSectionparam.Direction = ParameterDirection.InputOutput;

            SqlParameter staticPageSectionparam = new SqlParameter();
            staticPageSectionparam.ParameterName = "StaticPageSectionID";
            staticPageSectionparam.SqlDbType = SqlDbType.Int;
            staticPageSectionparam.Value = fullWidthVideoSection.StaticPageSectionID;
            staticPageSectionparam.Direction = ParameterDirection.InputOutput;

            SqlParameter IsStaticPageSectionExistParam = new SqlParameter();
            IsStaticPageSectionExistParam.ParameterName = "IsSectionExist";
            IsStaticPageSectionExistParam.SqlDbType = SqlDbType.Int;
            IsStaticPageSectionExistParam.Direction = ParameterDirection.Output;
            try
            {
                // The returned count comes from the server; a logged exception leaves it at 0.
                returnvalue = dbContext.Database.ExecuteSqlCommand("InsertUpdateFullWidthVideoSection @FullWidthVideoSectionID OUT, " +
                    "@PageSectionTypeID, @StaticPageID, @StaticPageSectionID OUT, " +
                    "@LanguageID, @StaticPageSectionName, @PageSectionURL, " +
                    "@HeadLine, @SubHeadLine, @VideoURL, " +
                    "@IsSectionExist OUT",
                fullWidthVideoSectionparam,
                 new SqlParameter("@PageSectionTypeID", SqlDbType.Int) { Value = fullWidthVideoSection.SectionTypeID },
                    new SqlParameter("@StaticPageID", SqlDbType.Int) { Value = fullWidthVideoSection.StaticPageID },
                    staticPageSectionparam,
                    new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID },
                    new SqlParameter("@StaticPageSectionName", SqlDbType.NVarChar, 256) { Value = fullWidthVideoSection.StaticPageSectionName },
                    new SqlParameter("@PageSectionURL", SqlDbType.VarChar, 256) { Value = (object)fullWidthVideoSection.PageSectionURL ?? DBNull.Value },
                    new SqlParameter("@HeadLine", SqlDbType.NVarChar, 256) { Value = (object)fullWidthVideoSection.HeadLine ?? DBNull.Value },
                    new SqlParameter("@SubHeadLine", SqlDbType.NVarChar, 256) { Value = (object)fullWidthVideoSection.SubHeadLine ?? DBNull.Value },
                    new SqlParameter("@VideoURL", SqlDbType.NVarChar, -1) { Value = (object)fullWidthVideoSection.VideoURL ?? DBNull.Value },
                    IsStaticPageSectionExistParam);
                // Copies the IsSectionExist output back to the caller; it is left unchanged if the
                // call throws.
                sectionExist = (int)IsStaticPageSectionExistParam.Value;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in InsertUpdateFullWidthTextSection() method of StaticPageService.cs", ex);
            }
            return returnvalue;
        }

        /// <summary>
        /// Gets the section of full width video of static page
        /// </summary>
        /// <param name="staticPageSectionID">staticPageSectionID</param>
        /// <param name="languageID">languageID</param>
        /// <returns>returns full width video section</returns>
        public SectionFullWidthVideo GetFullWidthVideoSection(int staticPageID, int staticPageSectionID, int languageID)
        {
            // Same fallback rule as the other section Get methods: an empty object when the id is
            // not positive or nothing is found, always stamped with staticPageID.
            SectionFullWidthVideo SectionFullWidthVideo = new SectionFullWidthVideo();
            if (staticPageSectionID > 0)
            {
                // Loads this section's video columns for the given language through the shared
                // generic loader.
                SectionFullWidthVideo = GetSectionDetailsByID<SectionFullWidthVideo>(staticPageSectionID, languageID);
            }
            if (SectionFullWidthVideo == null)
            {
                SectionFullWidthVideo = new SectionFullWidthVideo();
            }
            SectionFullWidthVideo.StaticPageID = staticPageID;
            return SectionFullWidthVideo;
        }


        /// <summary>
        /// Insert and update gallery section of static page
        /// </summary>
        /// <param name="gallerySection">gallerySection</param>
        /// <param name="languageID">languageID</param>
        /// <returns>returns number of effected records</returns>
        public int InsertUpdateGallerySection(SectionGallery gallerySection, int languageID, ref int sectionExist)
        {
            // Saves only the gallery section's own header fields (name, URL, headline,
            // subheadline); images are written separately through InsertUpdateGalleryImage.
            int returnvalue = 0;

            SqlParameter gallerySectionparam = new SqlParameter();
            gallerySectionparam.ParameterName = "GallerySectionID";
            gallerySectionparam.SqlDbType = SqlDbType.Int;
            gallerySectionparam.Value = gallerySection.ID;
            gallerySectionparam.Direction = ParameterDirection.InputOutput;

            SqlParameter staticPageSectionparam = new SqlParameter();
            staticPageSectionparam.ParameterName = "StaticPageSectionID";
            staticPageSectionparam.SqlDbType = SqlDbType.Int;
            staticPageSectionparam.Value = gallerySection.StaticPageSectionID;
            staticPageSectionparam.Direction = ParameterDirection.InputOutput;

            SqlParameter IsStaticPageSectionExistParam = new SqlParameter();
            IsStaticPageSectionExistParam.ParameterName = "IsSectionExist";
            IsStaticPageSectionExistParam.SqlDbType = SqlDbType.Int;
            IsStaticPageSectionExistParam.Direction = ParameterDirection.Output;
            try
            {
                // Calls InsertUpdateGallerySectionDetails. The similarly named
                // InsertUpdateGallerySection procedure is the one used for images below, so the
                // two must not be swapped.
                returnvalue = dbContext.Database.ExecuteSqlCommand("InsertUpdateGallerySectionDetails @GallerySectionID OUT, " +
                    "@PageSectionTypeID, @StaticPageID, @StaticPageSectionID OUT, " +
                    "@LanguageID, @StaticPageSectionName, @PageSectionURL, " +
                    "@HeadLine, @SubHeadLine, " +
                    "@IsSectionExist OUT",
                    gallerySectionparam,
                    new SqlParameter("@PageSectionTypeID", SqlDbType.Int) { Value = gallerySection.SectionTypeID },
                    new SqlParameter("@StaticPageID", SqlDbType.Int) { Value = gallerySection.StaticPageID },
                    staticPageSectionparam,
                    new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID },
                    new SqlParameter("@StaticPageSectionName", SqlDbType.NVarChar, 256) { Value = gallerySection.StaticPageSectionName },
                    new SqlParameter("@PageSectionURL", SqlDbType.VarChar, 256) { Value = (object)gallerySection.PageSectionURL ?? DBNull.Value },
                    new SqlParameter("@HeadLine", SqlDbType.NVarChar, 256) { Value = (object)gallerySection.HeadLine ?? DBNull.Value },
                    new SqlParameter("@SubHeadLine", SqlDbType.NVarChar, 256) { Value = (object)gallerySection.SubHeadLine ?? DBNull.Value },
                    IsStaticPageSectionExistParam);

                // Reports the procedure's IsSectionExist flag; it is left unchanged when the cast
                // or the call fails.
                sectionExist = (int)IsStaticPageSectionExistParam.Value;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in InsertUpdateGallerySection() method of StaticPageService.cs", ex);
            }
            return returnvalue;
        }

        /// <summary>
        /// Remove image from gallery Section
        /// </summary>
        /// <param name="imageID">imageID</param>
        /// <returns>Number of records effected</returns>
        public int DeleteImageFromGallerySection(int imageID)
        {
            // Returns the affected-row count, or 0 after a logged failure.
            int returnvalue = 0;
            try
            {
                // Removes one image by its id; the gallery section itself is not touched by this
                // call.
                returnvalue = dbContext.Database.ExecuteSqlCommand("DeleteImageFromGallerySection @imageID",
                    new SqlParameter("@imageID", SqlDbType.Int) { Value = imageID });
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DeleteImageFromGallerySection() method of StaticPageService.cs", ex);
            }
            return returnvalue;
        }

        /// <summary>
        /// Insert and update gallery section image of static page
        /// </summary>
        /// <param name="gallerySection">gallerySection</param>
        /// <param name="languageID">languageID</param>
        /// <returns>returns number of effected records</returns>
        public int InsertUpdateGalleryImage(GallerySectionViewModel gallerySection, int languageID, ref int sectionExist)
        {
            // Saves one gallery image together with its section header in a single procedure call.
            // It needs four special parameters: the image id, gallery section id and
            // StaticPageSectionID as InputOutput, plus the IsSectionExist output. Both
            // GalleryDetail and GalleryImageDetails must be non-null, as GetGallerySection
            // guarantees.
            int returnvalue = 0;
            SqlParameter galleryImageID = new SqlParameter();
            galleryImageID.ParameterName = "GalleryImageID";
            galleryImageID.SqlDbType = SqlDbType.Int;
            // This dereference runs before the try block, so a view model with a null
            // GalleryImageDetails or GalleryDetail throws NullReferenceException to the caller
            // instead of being logged.
            galleryImageID.Value = gallerySection.GalleryImageDetails.ID;
            galleryImageID.Direction = ParameterDirection.InputOutput;

            SqlParameter gallerySectionparam = new SqlParameter();
            gallerySectionparam.ParameterName = "GallerySectionID";
            gallerySectionparam.SqlDbType = SqlDbType.Int;
            gallerySectionparam.Value = gallerySection.GalleryDetail.ID;
            gallerySectionparam.Direction = ParameterDirection.InputOutput;

            SqlParameter staticPageSectionparam = new SqlParameter();
            staticPageSectionparam.ParameterName = "StaticPageSectionID";
            staticPageSectionparam.SqlDbType = SqlDbType.Int;
            staticPageSectionparam.Value = gallerySection.GalleryDetail.StaticPageSectionID;
            staticPageSectionparam.Direction = ParameterDirection.InputOutput;

            SqlParameter IsStaticPageSectionExistParam = new SqlParameter();
            IsStaticPageSectionExistParam.ParameterName = "IsSectionExist";
            IsStaticPageSectionExistParam.SqlDbType = SqlDbType.Int;
            IsStaticPageSectionExistParam.Direction = ParameterDirection.Output;
            try
            {
                // Both the section header fields and the image fields are sent on every call, so
                // the header is written again each time an image is saved.
                returnvalue = dbContext.Database.ExecuteSqlCommand("InsertUpdateGallerySection @GalleryImageID OUT, @GallerySectionID OUT," +
                    "@PageSectionTypeID ,@StaticPageID ,@StaticPageSectionID OUT, " +
                    "@LanguageID ,@StaticPageSectionName ,@PageSectionURL ,@HeadLine ,@SubHeadLine ," +
                    "@Image ,@ImageName , @ImageAltText ,@SortOrder ," +
                    "@IsSectionExist OUT",
                galleryImageID,
                gallerySectionparam,
                 new SqlParameter("@PageSectionTypeID", SqlDbType.Int) { Value = gallerySection.GalleryDetail.SectionTypeID },
                    new SqlParameter("@StaticPageID", SqlDbType.Int) { Value = gallerySection.GalleryDetail.StaticPageID },
                    staticPageSectionparam,
                    new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID },
                    new SqlParameter("@StaticPageSectionName", SqlDbType.NVarChar, 256) { Value = gallerySection.GalleryDetail.StaticPageSectionName },
                    new SqlParameter("@PageSectionURL", SqlDbType.VarChar, 256) { Value = (object)gallerySection.GalleryDetail.PageSectionURL ?? DBNull.Value },
                    new SqlParameter("@HeadLine", SqlDbType.NVarChar, 256) { Value = (object)gallerySection.GalleryDetail.HeadLine ?? DBNull.Value },
                    new SqlParameter("@SubHeadLine", SqlDbType.NVarChar, 256) { Value = (object)gallerySection.GalleryDetail.SubHeadLine ?? DBNull.Value },
                    new SqlParameter("@Image", SqlDbType.NVarChar, 256) { Value = (object)gallerySection.GalleryImageDetails.Image ?? DBNull.Value },
                    new SqlParameter("@ImageName", SqlDbType.NVarChar, 256) { Value = (object)gallerySection.GalleryImageDetails.ImageName ?? DBNull.Value },
                    new SqlParameter("@ImageAltText", SqlDbType.NVarChar, 256) { Value = (object)gallerySection.GalleryImageDetails.ImageAltText ?? DBNull.Value },
                    new SqlParameter("@SortOrder", SqlDbType.Int) { Value = gallerySection.GalleryDetail.SortOrder },IsStaticPageSectionExistParam);

                // Same output handling as the other section writers: a NULL flag makes the cast
                // throw, which is logged, and sectionExist keeps its previous value.
                sectionExist = (int)IsStaticPageSectionExistParam.Value;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in InsertUpdateGalleryImage() method of StaticPageService.cs", ex);
            }
            return returnvalue;
        }

        /// <summary>
        /// Gets the image details of gallery section
        /// </summary>
        /// <param name="galleryImageID">galleryImageID</param>
        /// <param name="languageID">languageID</param>
        /// <returns>returns image details</returns>
        public SectionGalleryImage GetGalleryImageDetails(int galleryImageID, int languageID)
        {
            // Loads one image by its id and language; returns null when there is no match, and
            // errors propagate.
            SectionGalleryImage sectionGalleryImage = dbContext.Database.SqlQuery<SectionGalleryImage>("GetImageDetailsGallerySection @ImageID, @LanguageID",
                                                                                                        new SqlParameter("@ImageID", SqlDbType.Int) { Value = galleryImageID },
                                                                                                        new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID  }).FirstOrDefault();
            return sectionGalleryImage;
        }

        /// <summary>
        /// Gets the list of images of gallery section
        /// </summary>
        /// <param name="staticPageSectionID">staticPageSectionID</param>
        /// <param name="languageID">languageID</param>
        /// <returns>returns list of gallery images</returns>
        public List<SectionGalleryImage> GetGalleryImages(int staticPageSectionID, int languageID)
        {
            // Lists the images of a gallery, looked up by the page-section id.
            List<SectionGalleryImage> lstSectionGalleryImage = dbContext.Database.SqlQuery<SectionGalleryImage>("GetGalleryImages @StaticPageSectionID, @LanguageID",
                                                                                                            new SqlParameter("@StaticPageSectionID", SqlDbType.Int) { Value = staticPageSectionID },
                                                                                                            new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID }).ToList();
            return lstSectionGalleryImage;
        }

        /// <summary>
        /// Gets the list of images of gallery section
        /// </summary>
        /// <param name="sectionGalleryID">sectionGalleryID</param>
        /// <param name="languageID">languageID</param>
        /// <returns>returns list of gallery images</returns>
        public List<SectionGalleryImage> GetGalleryImagesByGalleryID(int sectionGalleryID, int languageID)
        {
            // Same result shape as GetGalleryImages, but looked up by the gallery row id instead
            // of the page-section id.
            List<SectionGalleryImage> lstSectionGalleryImage = dbContext.Database.SqlQuery<SectionGalleryImage>("GetGalleryImagesByGalleryID @SectionGalleryID, @LanguageID",
                                                                                                            new SqlParameter("@SectionGalleryID", SqlDbType.Int) { Value = sectionGalleryID },
                                                                                                            new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID }).ToList();
            return lstSectionGalleryImage;
        }


        /// <summary>
        /// Gets the section of gallery of static page
        /// </summary>
        /// <param name="staticPageID">staticPageID</param>
        /// <param name="staticPageSectionID">staticPageSectionID</param>
        /// <param name="languageID">languageID</param>
        /// <returns>returns gallery section</returns>
        public GallerySectionViewModel GetGallerySection(int staticPageID, int staticPageSectionID, int languageID)
        {
            // Builds the view model used by InsertUpdateGalleryImage, so both of its parts are
            // always non-null when it is returned.
            GallerySectionViewModel gallerySectionViewModel = new GallerySectionViewModel();

            if (staticPageSectionID > 0)
            {
                SectionGallery sectionGallery = GetSectionDetailsByID<SectionGallery>(staticPageSectionID, languageID);
                // A positive id that finds no row falls back to an empty SectionGallery, matching
                // the other section Get methods.
                gallerySectionViewModel.GalleryDetail = sectionGallery == null ? new SectionGallery() : sectionGallery;
            }
            else
            {
                gallerySectionViewModel.GalleryDetail = new SectionGallery();
            }
            // Always a blank image, ready for a new upload; existing images are fetched separately
            // with GetGalleryImages.
            gallerySectionViewModel.GalleryImageDetails = new SectionGalleryImage();
            // Stamped on GalleryDetail because that is the object InsertUpdateGalleryImage reads
            // StaticPageID from.
            gallerySectionViewModel.GalleryDetail.StaticPageID = staticPageID;
            return gallerySectionViewModel;
        }

        /// <summary>
        /// Gets the section of meet our team of static page
        /// </summary>
        /// <param name="staticPageSectionID">staticPageSectionID</param>
        /// <param name="languageID">languageID</param>
        /// <returns>returns meet our team section</returns>
        public SectionMeetOurTeam GetMeetOurTeamSection(int staticPageID, int staticPageSectionID, int languageID)
        {
            // Same fallback pattern as the other section Get methods: an empty object for a
            // non-positive id or a missing row, then StaticPageID is set from the argument.
            SectionMeetOurTeam SectionMeetOurTeam = new SectionMeetOurTeam();
            if (staticPageSectionID > 0)
            {
                SectionMeetOurTeam = GetSectionDetailsByID<SectionMeetOurTeam>(staticPageSectionID, languageID);
            }
            if (SectionMeetOurTeam == null)
            {
                SectionMeetOurTeam = new SectionMeetOurTeam();
            }
            SectionMeetOurTeam.StaticPageID = staticPageID;
            return SectionMeetOurTeam;
        }


        /// <summary>
        /// Insert and update text image left section of static page
        /// </summary>
        /// <param name="textImageLeftSection">textImageLeftSection</param>
        /// <param name="languageID">languageID</param>
        /// <param name="sectionExist">sectionExist</param>
        /// <returns>returns number of effected records</returns>
        public int InsertUpdateTextImageLeftSection(SectionTextImageLeft textImageLeftSection, int languageID, ref int sectionExist)
        {
            // Section writer for text with an image on the left. Image is sent without DBNull
            // coalescing, so it must be set; DisplayButtonsUnder is passed through as an int.
            int returnvalue = 0;
            SqlParameter textImageLeftSectionparam = new SqlParameter();
            textImageLeftSectionparam.ParameterName = "TextImageLeftSectionID";
            textImageLeftSectionparam.SqlDbType = SqlDbType.Int;
            textImageLeftSectionparam.Value = textImageLeftSection.ID;
            textImageLeftSectionparam.Direction = ParameterDirection.InputOutput;

            SqlParameter staticPageSectionparam = new SqlParameter();
            staticPageSectionparam.ParameterName = "StaticPageSectionID";
            staticPageSectionparam.SqlDbType = SqlDbType.Int;
            staticPageSectionparam.Value = textImageLeftSection.StaticPageSectionID;
            staticPageSectionparam.Direction = ParameterDirection.InputOutput;

            SqlParameter IsStaticPageSectionExistParam = new SqlParameter();
            IsStaticPageSectionExistParam.ParameterName = "IsSectionExist";
            IsStaticPageSectionExistParam.SqlDbType = SqlDbType.Int;
            IsStaticPageSectionExistParam.Direction = ParameterDirection.Output;
            try
            {
                // The \t inside the command text is whitespace to SQL Server and separates the
                // arguments just as a space would.
                returnvalue = dbContext.Database.ExecuteSqlCommand("InsertUpdateTextImageLeftSection @TextImageLeftSectionID OUT, " +
                    "@PageSectionTypeID, @StaticPageID, @StaticPageSectionID OUT, " +
                    "@LanguageID, @StaticPageSectionName, @PageSectionURL, " +
                    "@HeadLine, @SubHeadLine, @Description, @Image,\t@ImageAltText, @Button1Text, @Button2Text, @Button1URL, @Button2URL, @Button1OpenInNewWindow, @Button2OpenInNewWindow, @DisplayButtonsUnder, " +
                    "@IsSectionExist OUT",
                textImageLeftSectionparam,
                 new SqlParameter("@PageSectionTypeID", SqlDbType.Int) { Value = textImageLeftSection.SectionTypeID },
                    new SqlParameter("@StaticPageID", SqlDbType.Int) { Value = textImageLeftSection.StaticPageID },
                    staticPageSectionparam,
                    new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID },
                    new SqlParameter("@StaticPageSectionName", SqlDbType.NVarChar, 256) { Value = textImageLeftSection.StaticPageSectionName },
                    new SqlParameter("@PageSectionURL", SqlDbType.VarChar, 256) { Value = (object)textImageLeftSection.PageSectionURL ?? DBNull.Value },
                    new SqlParameter("@HeadLine", SqlDbType.NVarChar, 256) { Value = (object)textImageLeftSection.HeadLine ?? DBNull.Value },
                    new SqlParameter("@SubHeadLine", SqlDbType.NVarChar, 256) { Value = (object)textImageLeftSection.SubHeadLine ?? DBNull.Value },
                    new SqlParameter("@Description", SqlDbType.NVarChar, -1) { Value = (object)textImageLeftSection.Description ?? DBNull.Value },
                     new SqlParameter("@Image", SqlDbType.NVarChar, 256) { Value = textImageLeftSection.Image },
                     new SqlParameter("@ImageAltText", SqlDbType.NVarChar, 256) { Value = (object)textImageLeftSection.ImageAltText ?? DBNull.Value },
                    new SqlParameter("@Button1Text", SqlDbType.NVarChar, 500) { Value = (object)textImageLeftSection.Button1Text ?? DBNull.Value },
                    new SqlParameter("@Button2Text", SqlDbType.NVarChar, 500) { Value = (object)textImageLeftSection.Button2Text ?? DBNull.Value },
                    new SqlParameter("@Button1URL", SqlDbType.NVarChar, 500) { Value = (object)textImageLeftSection.Button1URL ?? DBNull.Value },
                    new SqlParameter("@Button2URL", SqlDbType.NVarChar, 500) { Value = (object)textImageLeftSection.Button2URL ?? DBNull.Value },
                    new SqlParameter("@Button1OpenInNewWindow", SqlDbType.Bit) { Value = textImageLeftSection.Button1OpenInNewWindow },
                    new SqlParameter("@Button2OpenInNewWindow", SqlDbType.Bit) { Value = textImageLeftSection.Button2OpenInNewWindow },
                     new SqlParameter("@DisplayButtonsUnder", SqlDbType.Int) { Value = textImageLeftSection.DisplayButtonsUnder },
                    IsStaticPageSectionExistParam);

                // Flag copied back only when the call and the cast both succeed.
                sectionExist = (int)IsStaticPageSectionExistParam.Value;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in InsertUpdateFullWidthTextSection() method of StaticPageService.cs", ex);
            }
            return returnvalue;
        }

        /// <summary>
        /// Gets the section of text image left of static page
        /// </summary>
        /// <param name="staticPageSectionID">staticPageSectionID</param>
        /// <param name="languageID">languageID</param>
        /// <returns>returns text image left section</returns>
        public SectionTextImageLeft GetTextImageLeftSection(int staticPageID, int staticPageSectionID, int languageID)
        {
            // Empty-object fallback as in the other section Get methods, stamped with
            // staticPageID.
            SectionTextImageLeft SectionTextImageLeft = new SectionTextImageLeft();
            if (staticPageSectionID > 0)
            {
                SectionTextImageLeft = GetSectionDetailsByID<SectionTextImageLeft>(staticPageSectionID, languageID);
            }
            if (SectionTextImageLeft == null)
            {
                SectionTextImageLeft = new SectionTextImageLeft();
            }
            SectionTextImageLeft.StaticPageID = staticPageID;
            return SectionTextImageLeft;
        }

        /// <summary>
        /// Insert and update text image right section of static page
        /// </summary>
        /// <param name="textImageRightSection">textImageRightSection</param>
        /// <param name="languageID">languageID</param>
        /// <param name="sectionExist">sectionExist</param>
        /// <returns>returns number of effected records</returns>
        public int InsertUpdateTextImageRightSection(SectionTextImageRight textImageRightSection, int languageID, ref int sectionExist)
        {
            // Mirror of InsertUpdateTextImageLeftSection. Only the procedure name and the name of
            // the section-id parameter differ; the field list and the rule that Image must be set
            // are the same.
            int returnvalue = 0;
            SqlParameter textImageRightSectionparam = new SqlParameter();
            textImageRightSectionparam.ParameterName = "TextImageRightSectionID";
            textImageRightSectionparam.SqlDbType = SqlDbType.Int;
            textImageRightSectionparam.Value = textImageRightSection.ID;
            textImageRightSectionparam.Direction = ParameterDirection.InputOutput;

            SqlParameter staticPageSectionparam = new SqlParameter();
            staticPageSectionparam.ParameterName = "StaticPageSectionID";
            staticPageSectionparam.SqlDbType = SqlDbType.Int;
            staticPageSectionparam.Value = textImageRightSection.StaticPageSectionID;
            staticPageSectionparam.Direction = ParameterDirection.InputOutput;

            SqlParameter IsStaticPageSectionExistParam = new SqlParameter();
            IsStaticPageSectionExistParam.ParameterName = "IsSectionExist";
            IsStaticPageSectionExistParam.SqlDbType = SqlDbType.Int;
            IsStaticPageSectionExistParam.Direction = ParameterDirection.Output;
            try
            {
                // Returns the server row count, or 0 if the call throws.
                returnvalue = dbContext.Database.ExecuteSqlCommand("InsertUpdateTextImageRightSection @TextImageRightSectionID OUT, " +
                    "@PageSectionTypeID, @StaticPageID, @StaticPageSectionID OUT, " +
                    "@LanguageID, @StaticPageSectionName, @PageSectionURL, " +
                    "@HeadLine, @SubHeadLine, @Description, @Image,\t@ImageAltText, @Button1Text, @Button2Text, @Button1URL, @Button2URL, @Button1OpenInNewWindow, @Button2OpenInNewWindow, @DisplayButtonsUnder, " +
                    "@IsSectionExist OUT",
                textImageRightSectionparam,
                 new SqlParameter("@PageSectionTypeID", SqlDbType.Int) { Value = textImageRightSection.SectionTypeID },
                    new SqlParameter("@StaticPageID", SqlDbType.Int) { Value = textImageRightSection.StaticPageID },
                    staticPageSectionparam,
                    new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID },
                    new SqlParameter("@StaticPageSectionName", SqlDbType.NVarChar, 256) { Value = textImageRightSection.StaticPageSectionName },
                    new SqlParameter("@PageSectionURL", SqlDbType.VarChar, 256) { Value = (object)textImageRightSection.PageSectionURL ?? DBNull.Value },
                    new SqlParameter("@HeadLine", SqlDbType.NVarChar, 256) { Value = (object)textImageRightSection.HeadLine ?? DBNull.Value },
                    new SqlParameter("@SubHeadLine", SqlDbType.NVarChar, 256) { Value = (object)textImageRightSection.SubHeadLine ?? DBNull.Value },
                    new SqlParameter("@Description", SqlDbType.NVarChar, -1) { Value = (object)textImageRightSection.Description ?? DBNull.Value },
                     new SqlParameter("@Image", SqlDbType.NVarChar, 256) { Value = textImageRightSection.Image },
                     new SqlParameter("@ImageAltText", SqlDbType.NVarChar, 256) { Value = (object)textImageRightSection.ImageAltText ?? DBNull.Value },
                    new SqlParameter("@Button1Text", SqlDbType.NVarChar, 500) { Value = (object)textImageRightSection.Button1Text ?? DBNull.Value },
                    new SqlParameter("@Button2Text", SqlDbType.NVarChar, 500) { Value = (object)textImageRightSection.Button2Text ?? DBNull.Value },
                    new SqlParameter("@Button1URL", SqlDbType.NVarChar, 500) { Value = (object)textImageRightSection.Button1URL ?? DBNull.Value },
                    new SqlParameter("@Button2URL", SqlDbType.NVarChar, 500) { Value = (object)textImageRightSection.Button2URL ?? DBNull.Value },
                    new SqlParameter("@Button1OpenInNewWindow", SqlDbType.Bit) { Value = textImageRightSection.Button1OpenInNewWindow },
                    new SqlParameter("@Button2OpenInNewWindow", SqlDbType.Bit) { Value = textImageRightSection.Button2OpenInNewWindow },
                     new SqlParameter("@DisplayButtonsUnder", SqlDbType.Int) { Value = textImageRightSection.DisplayButtonsUnder },
                    IsStaticPageSectionExistParam);

                // sectionExist keeps the caller's value if the flag comes back NULL.
                sectionExist = (int)IsStaticPageSectionExistParam.Value;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in InsertUpdateFullWidthTextSection() method of StaticPageService.cs", ex);
            }
            return returnvalue;
        }

        /// <summary>
        /// Gets the section of text image right of static page
        /// </summary>
        /// <param name="staticPageSectionID">staticPageSectionID</param>
        /// <param name="languageID">languageID</param>
        /// <returns>returns text image right section</returns>
        public SectionTextImageRight GetTextImageRightSection(int staticPageID, int staticPageSectionID, int languageID)
        {
            // Same fallback and page-id stamping as GetTextImageLeftSection.
            SectionTextImageRight SectionTextImageRight = new SectionTextImageRight();
            if (staticPageSectionID > 0)
            {
                SectionTextImageRight = GetSectionDetailsByID<SectionTextImageRight>(staticPageSectionID, languageID);
            }
            if (SectionTextImageRight == null)
            {
                SectionTextImageRight = new SectionTextImageRight();
            }
            SectionTextImageRight.StaticPageID = staticPageID;
            return SectionTextImageRight;
        }


        /// <summary>
        /// Insert and update text Video right section of static page
        /// </summary>
        /// <param name="textVideoRightSection">textVideoRightSection</param>
        /// <param name="languageID">languageID</param>
        /// <param name="sectionExist">sectionExist</param>
        /// <returns>returns number of effected records</returns>
        public int InsertUpdateTextVideoRightSection(SectionTextVideoRight textVideoRightSection, int languageID, ref int sectionExist)
        {
            // Text-and-video section writer. Here VideoURL is nvarchar(500) and sent without
            // coalescing, so it must be set, unlike the optional VideoURL of the full-width video
            // section.
            int returnvalue = 0;
            SqlParameter textVideoRightSectionparam = new SqlParameter();
            textVideoRightSectionparam.ParameterName = "TextVideoRightSectionID";
            textVideoRightSectionparam.SqlDbType = SqlDbType.Int;
            textVideoRightSectionparam.Value = textVideoRightSection.ID;
            textVideoRightSectionparam.Direction = ParameterDirection.InputOutput;

            SqlParameter staticPageSectionparam = new SqlParameter();
            staticPageSectionparam.ParameterName = "StaticPageSectionID";
            staticPageSectionparam.SqlDbType = SqlDbType.Int;
            staticPageSectionparam.Value = textVideoRightSection.StaticPageSectionID;
            staticPageSectionparam.Direction = ParameterDirection.InputOutput;

            SqlParameter IsStaticPageSectionExistParam = new SqlParameter();
            IsStaticPageSectionExistParam.ParameterName = "IsSectionExist";
            IsStaticPageSectionExistParam.SqlDbType = SqlDbType.Int;
            IsStaticPageSectionExistParam.Direction = ParameterDirection.Output;
            try
            {
                // Argument order in the command text must match the procedure's parameter order,
                // because arguments here are passed positionally, not by name.
                returnvalue = dbContext.Database.ExecuteSqlCommand("InsertUpdateTextVideoRightSection @TextVideoRightSectionID OUT, " +
                    "@PageSectionTypeID, @StaticPageID, @StaticPageSectionID OUT, " +
                    "@LanguageID, @StaticPageSectionName, @PageSectionURL, " +
                    "@HeadLine, @SubHeadLine, @Description, " +
                    "@VideoURL, " +
                    "@Button1Text, @Button2Text, @Button1URL, @Button2URL, @Button1OpenInNewWindow, @Button2OpenInNewWindow, @DisplayButtonsUnder, " +
                    "@IsSectionExist OUT",
                textVideoRightSectionparam,
                 new SqlParameter("@PageSectionTypeID", SqlDbType.Int) { Value = textVideoRightSection.SectionTypeID },
                    new SqlParameter("@StaticPageID", SqlDbType.Int) { Value = textVideoRightSection.StaticPageID },
                    staticPageSectionparam,
                    new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID },
                    new SqlParameter("@StaticPageSectionName", SqlDbType.NVarChar, 256) { Value = textVideoRightSection.StaticPageSectionName },
                    new SqlParameter("@PageSectionURL", SqlDbType.VarChar, 256) { Value = (object)textVideoRightSection.PageSectionURL ?? DBNull.Value },
                    new SqlParameter("@HeadLine", SqlDbType.NVarChar, 256) { Value = (object)textVideoRightSection.HeadLine ?? DBNull.Value },
                    new SqlParameter("@SubHeadLine", SqlDbType.NVarChar, 256) { Value = (object)textVideoRightSection.SubHeadLine ?? DBNull.Value },
                    new SqlParameter("@Description", SqlDbType.NVarChar, -1) { Value = (object)textVideoRightSection.Description ?? DBNull.Value },
                     new SqlParameter("@VideoURL", SqlDbType.NVarChar, 500) { Value = textVideoRightSection.VideoURL },
                    new SqlParameter("@Button1Text", SqlDbType.NVarChar, 500) { Value = (object)textVideoRightSection.Button1Text ?? DBNull.Value },
                    new SqlParameter("@Button2Text", SqlDbType.NVarChar, 500) { Value = (object)textVideoRightSection.Button2Text ?? DBNull.Value },
                    new SqlParameter("@Button1URL", SqlDbType.NVarChar, 500) { Value = (object)textVideoRightSection.Button1URL ?? DBNull.Value },
                    new SqlParameter("@Button2URL", SqlDbType.NVarChar, 500) { Value = (object)textVideoRightSection.Button2URL ?? DBNull.Value },
                    new SqlParameter("@Button1OpenInNewWindow", SqlDbType.Bit) { Value = textVideoRightSection.Button1OpenInNewWindow },
                    new SqlParameter("@Button2OpenInNewWindow", SqlDbType.Bit) { Value = textVideoRightSection.Button2OpenInNewWindow },
                     new SqlParameter("@DisplayButtonsUnder", SqlDbType.Int) { Value = textVideoRightSection.DisplayButtonsUnder },
                    IsStaticPageSectionExistParam);

                // Copied back only on success; any exception is logged and the previous value
                // stays.
                sectionExist = (int)IsStaticPageSectionExistParam.Value;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in InsertUpdateTextVideoRightSection() method of StaticPageService.cs", ex);
            }
            return returnvalue;
        }

        /// <summary>
        /// Gets the section of text video right of static page
        /// </summary>
        /// <param name="staticPageSectionID">staticPageSectionID</param>
        /// <param name="languageID">languageID</param>
        /// <returns>returns text video right section</returns>
        public SectionTextVideoRight GetTextVideoRightSection(int staticPageID, int staticPageSectionID, int languageID)
        {
            // Blank object when no section is found; staticPageID is always applied.
            SectionTextVideoRight SectionTextVideoRight = new SectionTextVideoRight();
            if (staticPageSectionID > 0)
            {
                SectionTextVideoRight = GetSectionDetailsByID<SectionTextVideoRight>(staticPageSectionID, languageID);
            }
            if (SectionTextVideoRight == null)
            {
                SectionTextVideoRight = new SectionTextVideoRight();
            }
            SectionTextVideoRight.StaticPageID = staticPageID;
            return SectionTextVideoRight;
        }


        /// <summary>
        /// Insert and update text Video left section of static page
        /// </summary>
        /// <param name="textVideoLeftSection">textVideoLeftSection</param>
        /// <param name="languageID">languageID</param>
        /// <param name="sectionExist">sectionExist</param>
        /// <returns>returns number of effected records</returns>
        public int InsertUpdateTextVideoLeftSection(SectionTextVideoLeft textVideoLeftSection, int languageID, ref int sectionExist)
        {
            // Mirror of InsertUpdateTextVideoRightSection with its own procedure and section-id
            // parameter name; VideoURL is likewise required.
            int returnvalue = 0;
            SqlParameter textVideoLeftSectionparam = new SqlParameter();
            textVideoLeftSectionparam.ParameterName = "TextVideoLeftSectionID";
            textVideoLeftSectionparam.SqlDbType = SqlDbType.Int;
            textVideoLeftSectionparam.Value = textVideoLeftSection.ID;
            textVideoLeftSectionparam.Direction = ParameterDirection.InputOutput;

            SqlParameter staticPageSectionparam = new SqlParameter();
            staticPageSectionparam.ParameterName = "StaticPageSectionID";
            staticPageSectionparam.SqlDbType = SqlDbType.Int;
            staticPageSectionparam.Value = textVideoLeftSection.StaticPageSectionID;
            staticPageSectionparam.Direction = ParameterDirection.InputOutput;

            SqlParameter IsStaticPageSectionExistParam = new SqlParameter();
            IsStaticPageSectionExistParam.ParameterName = "IsSectionExist";
            IsStaticPageSectionExistParam.SqlDbType = SqlDbType.Int;
            IsStaticPageSectionExistParam.Direction = ParameterDirection.Output;
            try
            {
                // Any exception is logged below and the method returns 0.
                returnvalue = dbContext.Database.ExecuteSqlCommand("InsertUpdateTextVideoLeftSection @TextVideoLeftSectionID OUT, " +
                    "@PageSectionTypeID, @StaticPageID, @StaticPageSectionID OUT, " +
                    "@LanguageID, @StaticPageSectionName, @PageSectionURL, " +
                    "@HeadLine, @SubHeadLine, @Description, " +
                    "@VideoURL, " +
                    "@Button1Text, @Button2Text, @Button1URL, @Button2URL, @Button1OpenInNewWindow, @Button2OpenInNewWindow, @DisplayButtonsUnder, " +
                    "@IsSectionExist OUT",
                textVideoLeftSectionparam,
                 new SqlParameter("@PageSectionTypeID", SqlDbType.Int) { Value = textVideoLeftSection.SectionTypeID },
                    new SqlParameter("@StaticPageID", SqlDbType.Int) { Value = textVideoLeftSection.StaticPageID },
                    staticPageSectionparam,
                    new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID },
                    new SqlParameter("@StaticPageSectionName", SqlDbType.NVarChar, 256) { Value = textVideoLeftSection.StaticPageSectionName },
                    new SqlParameter("@PageSectionURL", SqlDbType.VarChar, 256) { Value = (object)textVideoLeftSection.PageSectionURL ?? DBNull.Value },
                    new SqlParameter("@HeadLine", SqlDbType.NVarChar, 256) { Value = (object)textVideoLeftSection.HeadLine ?? DBNull.Value },
                    new SqlParameter("@SubHeadLine", SqlDbType.NVarChar, 256) { Value = (object)textVideoLeftSection.SubHeadLine ?? DBNull.Value },
                    new SqlParameter("@Description", SqlDbType.NVarChar, -1) { Value = (object)textVideoLeftSection.Description ?? DBNull.Value },
                     new SqlParameter("@VideoURL", SqlDbType.NVarChar, 500) { Value = textVideoLeftSection.VideoURL },
                    new SqlParameter("@Button1Text", SqlDbType.NVarChar, 500) { Value = (object)textVideoLeftSection.Button1Text ?? DBNull.Value },
                    new SqlParameter("@Button2Text", SqlDbType.NVarChar, 500) { Value = (object)textVideoLeftSection.Button2Text ?? DBNull.Value },
                    new SqlParameter("@Button1URL", SqlDbType.NVarChar, 500) { Value = (object)textVideoLeftSection.Button1URL ?? DBNull.Value },
                    new SqlParameter("@Button2URL", SqlDbType.NVarChar, 500) { Value = (object)textVideoLeftSection.Button2URL ?? DBNull.Value },
                    new SqlParameter("@Button1OpenInNewWindow", SqlDbType.Bit) { Value = textVideoLeftSection.Button1OpenInNewWindow },
                    new SqlParameter("@Button2OpenInNewWindow", SqlDbType.Bit) { Value = textVideoLeftSection.Button2OpenInNewWindow },
                     new SqlParameter("@DisplayButtonsUnder", SqlDbType.Int) { Value = textVideoLeftSection.DisplayButtonsUnder },
                    IsStaticPageSectionExistParam);

                // Same IsSectionExist handling as the other section writers.
                sectionExist = (int)IsStaticPageSectionExistParam.Value;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in InsertUpdateTextVideoLeftSection() method of StaticPageService.cs", ex);
            }
            return returnvalue;
        }

        /// <summary>
        /// Gets the section of text video left of static page
        /// </summary>
        /// <param name="staticPageSectionID">staticPageSectionID</param>
        /// <param name="languageID">languageID</param>
        /// <returns>returns text video left section</returns>
        public SectionTextVideoLeft GetTextVideoLeftSection(int staticPageID, int staticPageSectionID, int languageID)
        {
            // Same fallback pattern; the returned object always has StaticPageID set.
            SectionTextVideoLeft SectionTextVideoLeft = new SectionTextVideoLeft();
            if (staticPageSectionID > 0)
            {
                SectionTextVideoLeft = GetSectionDetailsByID<SectionTextVideoLeft>(staticPageSectionID, languageID);
            }
            if (SectionTextVideoLeft == null)
            {
                SectionTextVideoLeft = new SectionTextVideoLeft();
            }
            SectionTextVideoLeft.StaticPageID = staticPageID;
            return SectionTextVideoLeft;
        }

        /// <summary>
        /// GetStaticPageDetailsByName
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        public StaticPage GetStaticPageDetailsByName(string Name, int languageID = 1)
        {
            // Looks a page up by its Name for one language, with languageID defaulting to 1 when
            // omitted. The procedure name is schema-qualified, and a missing page returns null
            // rather than throwing.
            StaticPage objStaticPage = dbContext.Database.SqlQuery<StaticPage>("[dbo].GetStaticPageDetailsByName @Name, @LanguageID",
                 new SqlParameter("@Name", SqlDbType.NVarChar, 255) { Value = Name },
                 new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languageID }).FirstOrDefault();

            return objStaticPage;
        }

        /// <summary>
        /// GetServicesStaticPagesList
        /// </summary>
        /// <param name="languateID"></param>
        /// <returns></returns>
        public List<StaticPage> GetServicesStaticPagesList(int languateID)
        {
            // Pre-seeded empty list so that a logged failure still returns a non-null list.
            List<StaticPage> lstStaticPages = new List<StaticPage>();
            try
            {
                // Replaces the empty list with the query result when the call succeeds.
                lstStaticPages = dbContext.Database.SqlQuery<StaticPage>("GetServicesStaticPagesList @LanguageID",
                                            new SqlParameter("@LanguageID", SqlDbType.Int) { Value = languateID }).ToList();
            }
            catch(Exception ex)
            {
                // Unlike most reads in this class, errors here are logged and swallowed, so
                // callers simply get an empty list.
                SystemMessaging.WriteToLog("Error in GetServicesStaticPagesList() method of StaticPageServices.cs", ex);
            }
            // The fallback guarantees callers never receive null from this method.
            return lstStaticPages ?? new List<StaticPage>();
        }


        ///SectionGalleryImage
        public List<SectionGalleryImage> GetGalleryImagesByPageSectionId(int pageSectionID, int languageID)
        {
            // The empty list is overwritten by the query result below, and errors from the query
            // propagate to the caller.
            List<SectionGalleryImage> lstGalleryImages = new List<SectionGalleryImage>();
            // The parameter is spelled @pageSectionID in lower camel case; command text and
            // SqlParameter use the same spelling, so binding is consistent.
            lstGalleryImages = dbContext.Database.SqlQuery<SectionGalleryImage>("GetGalleryImagesByPageSectionId @pageSectionID, @LanguageID", 
                                                                                 new SqlParameter("@pageSectionID", SqlDbType.Int) { Value=pageSectionID},
                                                                                 new SqlParameter("@LanguageID",SqlDbType.Int) { Value=languageID}).ToList();
            return lstGalleryImages;
        }
    }
}
