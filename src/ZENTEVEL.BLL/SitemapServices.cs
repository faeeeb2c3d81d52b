/*
 * Builds sitemap XML fragments as text, where each public method returns its own StringBuilder of
 * <url> entries with loc, lastmod, changefreq and priority. The entries come either from fixed
 * paths or from rows fetched through UtilityBLL or StaticPageService for the default language.
 * Every loc is built by appending a path to the "SiteURL" config value. No method writes an
 * enclosing root element, so the caller concatenates the fragments and wraps them; the image:image
 * elements also need their namespace prefix declared there. On any exception the error is logged
 * and whatever was appended so far is returned, so a fragment can be partial.
 */
using ZENTEVEL.BE.Models;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.Utilities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace ZENTEVEL.BLL
{
    public class SitemapServices
    {
        /// <summary>
        /// Emits three fixed entries, for the site root, food-equipment and
        /// sell-your-food-equipment/, all at priority 1.
        /// </summary>
        public StringBuilder DefaultURL()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                string url = string.Empty;
                sb.Append("<url>");
                sb.AppendLine();

                // SiteURL is concatenated directly with the path segments below, so it must end
                // with a slash for them to form separate path segments.
                url = Utility.GetWebConfigVar("SiteURL");
                sb.Append("<loc>" + url + "</loc>");
                // lastmod is the generation date in yyyy-MM-dd, not a content change date, so
                // every entry reports itself as modified on the day the sitemap is built.
                sb.Append("<lastmod>" + DateTime.Now.ToString("yyyy-MM-dd") + "</lastmod>");
                sb.AppendLine();
                sb.Append("<changefreq>weekly</changefreq>");
                sb.AppendLine();
                // The int 1 is concatenated as the text "1"; the later methods write their
                // priorities as literal strings.
                sb.Append("<priority>" + 1 + "</priority>");
                sb.AppendLine();
                sb.Append("</url>");
                sb.AppendLine();
                sb.Append("<url>");
                sb.AppendLine();
                url = Utility.GetWebConfigVar("SiteURL") + "food-equipment";
                sb.Append("<loc>" + url + "</loc>");
                sb.AppendLine();
                sb.Append("<lastmod>" + DateTime.Now.ToString("yyyy-MM-dd") + "</lastmod>");
                sb.AppendLine();
                sb.Append("<changefreq>weekly</changefreq>");
                sb.AppendLine();
                sb.Append("<priority>" + 1 + "</priority>");
                sb.AppendLine();
                sb.Append("</url>");
                sb.AppendLine();
               
                sb.Append("<url>");
                sb.AppendLine();
                // This path keeps a trailing slash, unlike food-equipment above.
                url = Utility.GetWebConfigVar("SiteURL") + "sell-your-food-equipment/";
                sb.Append("<loc>" + url + "</loc>");
                sb.AppendLine();
                sb.Append("<lastmod>" + DateTime.Now.ToString("yyyy-MM-dd") + "</lastmod>");
                sb.AppendLine();
                sb.Append("<changefreq>weekly</changefreq>");
                sb.AppendLine();
                sb.Append("<priority>" + 1 + "</priority>");
                sb.AppendLine();
                sb.Append("</url>");
                sb.AppendLine();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in DefaultURL() method of Sitemapservices.cs", ex);
            }
            return sb;
        }

        /// <summary>
        /// Writes one entry per category at food-equipment/{slug}, with priority 0.9.
        /// </summary>
        public StringBuilder Categories()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                string url = string.Empty;
                string name = string.Empty;
                UtilityBLL objutilityBLL = new UtilityBLL();
                List<Categories> lstCategory = objutilityBLL.GetCategories(Utility.DefaultLanguateID());
                foreach (Categories item in lstCategory)
                {
                    string nameCategory = System.Text.RegularExpressions.Regex.Replace(item.Name, @"[^a-zA-Z]+", "-").Trim(new char[] { '-' });
                    url = string.Empty;
                    name = string.Empty;
                    sb.Append("<url>");
                    sb.AppendLine();
                    url = Utility.GetWebConfigVar("SiteURL") + "food-equipment/";
                    // After slugging, only letters and hyphens remain, so HtmlEncode leaves the
                    // text unchanged here.
                    name = System.Web.HttpUtility.HtmlEncode(nameCategory);
                    sb.Append("<loc>" + url + name.ToLower() + "</loc>");
                    sb.AppendLine();
                    sb.Append("<lastmod>" + DateTime.Now.ToString("yyyy-MM-dd") + "</lastmod>");
                    sb.AppendLine();
                    sb.Append("<changefreq>weekly</changefreq>");
                    sb.AppendLine();
                    sb.Append("<priority>0.9</priority>");
                    sb.AppendLine();
                    sb.Append("</url>");
                    sb.AppendLine();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in Categories() method of Sitemapservices.cs", ex);
            }
            return sb;
        }

        /// <summary>
        /// Writes one entry per category/subcategory row at
        /// food-equipment/{category}/{subcategory}, with priority 0.85. Both parts are slugged as
        /// in Categories.
        /// </summary>
        public StringBuilder CategorySubCategory()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                string url = string.Empty;
                string name = string.Empty;
                UtilityBLL objutilityBLL = new UtilityBLL();
                List<SubCategoryViewModel> lstCategory = objutilityBLL.GetCatgroyAndRelatedSubcategoryList(Utility.DefaultLanguateID());
                foreach (SubCategoryViewModel item in lstCategory)
                {
                    string nameCategory = System.Text.RegularExpressions.Regex.Replace(item.CategoryName, @"[^a-zA-Z]+", "-").Trim(new char[] { '-' });
                    string nameSubCategory = System.Text.RegularExpressions.Regex.Replace(item.SubCategoryName, @"[^a-zA-Z]+", "-").Trim(new char[] { '-' });
                    sb.Append("<url>");
                    sb.AppendLine();
                    url = string.Empty;
                    url = Utility.GetWebConfigVar("SiteURL") + "food-equipment/";
                    nameCategory = System.Web.HttpUtility.HtmlEncode(nameCategory);
                    nameSubCategory = System.Web.HttpUtility.HtmlEncode(nameSubCategory);
                    sb.Append("<loc>" + url + nameCategory.ToLower() + "/" + nameSubCategory.ToLower() + "</loc>");
                    sb.AppendLine();
                    sb.Append("<lastmod>" + DateTime.Now.ToString("yyyy-MM-dd") + "</lastmod>");
                    sb.AppendLine();
                    sb.Append("<changefreq>weekly</changefreq>");
                    sb.AppendLine();
                    sb.Append("<priority>0.85</priority>");
                    sb.AppendLine();
                    sb.Append("</url>");
                    sb.AppendLine();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in CategorySubCategory() method of Sitemapservices.cs", ex);
            }
            return sb;
        }
        /// <summary>
        /// Writes one entry per product row at
        /// food-equipment/{category}/{subcategory}/{APMOBJECTID}, with priority 0.8.
        /// </summary>
        public StringBuilder ProductLandingPages()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                string url = string.Empty;
                string name = string.Empty;
                UtilityBLL objutilityBLL = new UtilityBLL();
                List<ItemDetails> lstCategory = objutilityBLL.GetCatgroySubcategoryProductList(Utility.DefaultLanguateID());
                foreach (ItemDetails item in lstCategory)
                {
                    string productid = item.APMOBJECTID;
                    string nameProduct = System.Text.RegularExpressions.Regex.Replace(item.APMObjectTitle, @"[^a-zA-Z]+", "-").Trim(new char[] { '-' });
                    string nameSubCategory = System.Text.RegularExpressions.Regex.Replace(item.SubCategoryName, @"[^a-zA-Z]+", "-").Trim(new char[] { '-' });
                    string nameCategory = System.Text.RegularExpressions.Regex.Replace(item.CategoryName, @"[^a-zA-Z]+", "-").Trim(new char[] { '-' });
                    sb.Append("<url>");
                    sb.AppendLine();
                    url = string.Empty;
                    url = Utility.GetWebConfigVar("SiteURL") + "food-equipment/";
                    nameCategory = System.Web.HttpUtility.HtmlEncode(nameCategory);
                    nameSubCategory = System.Web.HttpUtility.HtmlEncode(nameSubCategory);
                    // The product id is appended as-is, without the slugging, lowercasing or
                    // encoding applied to the two category segments.
                    sb.Append("<loc>" + url + nameCategory.ToLower() + "/" + nameSubCategory.ToLower() + "/" + productid + "</loc>");
                    sb.AppendLine();
                    sb.Append("<lastmod>" + DateTime.Now.ToString("yyyy-MM-dd") + "</lastmod>");
                    sb.AppendLine();
                    sb.Append("<changefreq>weekly</changefreq>");
                    sb.AppendLine();
                    sb.Append("<priority>0.8</priority>");
                    sb.AppendLine();
                    sb.Append("</url>");
                    sb.AppendLine();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in ProductLandingPages() method of Sitemapservices.cs", ex);
            }
            return sb;
        }
        /// <summary>
        /// Writes one entry per static page returned for the default language. Each page is placed
        /// under food-equipment/{slug} with priority 0.75, using the same slug rule as the
        /// categories.
        /// </summary>
        public StringBuilder StaticPages()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                StaticPageService objStaticPageService = new StaticPageService();
                string url = string.Empty;
                string name = string.Empty;
                List<StaticPage> listStaticPages = objStaticPageService.GetStaticPageList(Utility.DefaultLanguateID(),true);
                foreach (StaticPage item in listStaticPages)
                {
                    string nameCategory = System.Text.RegularExpressions.Regex.Replace(item.Name, @"[^a-zA-Z]+", "-").Trim(new char[] { '-' });
                    sb.Append("<url>");
                    sb.AppendLine();
                    url = string.Empty;
                    name = string.Empty;
                    url = Utility.GetWebConfigVar("SiteURL") + "food-equipment/";
                    name = System.Web.HttpUtility.HtmlEncode(nameCategory);
                    sb.Append("<loc>" + url + name.ToLower() + "</loc>");
                    sb.AppendLine();
                    sb.Append("<lastmod>" + DateTime.Now.ToString("yyyy-MM-dd") + "</lastmod>");
                    sb.AppendLine();
                    sb.Append("<changefreq>weekly</changefreq>");
                    sb.AppendLine();
                    sb.Append("<priority>0.75</priority>");
                    sb.AppendLine();
                    sb.Append("</url>");
                    sb.AppendLine();
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in StaticPages() method of Sitemapservices.cs", ex);
            }
            return sb;
        }

        /// <summary>
        /// Unlike the other methods, this one takes the language explicitly. Each item with an
        /// image produces its own &lt;url&gt; whose loc is the site root, so many entries share the
        /// same loc, each holding a single image. The UtilityBLL is created before the try, so an
        /// exception from its constructor reaches the caller instead of being logged.
        /// </summary>
        public StringBuilder GenerateSiteMapImageTags(int LanguageID)
        {
            StringBuilder sb = new StringBuilder();
            string productImagesSiteUrl = string.Empty;
            UtilityBLL objUtilityBLL = new UtilityBLL();
            try
            {
                List<ItemDetails> lstCategory = objUtilityBLL.GenerateSiteMapImageTags(LanguageID);
                foreach (var item in lstCategory)
                {
                    // Items with a null or empty ItemImage are skipped and produce no entry at
                    // all.
                    if (item.ItemImage != null && item.ItemImage != "")
                    {
                        productImagesSiteUrl = string.Empty;

                        // The image URL is SiteURL, then the "itemimg" config value, then the
                        // item's image file name; for example, a SiteURL ending in "/" followed by
                        // an itemimg value ending in "/" and then "a.jpg".
                        productImagesSiteUrl = Utility.GetWebConfigVar("SiteURL") + Utility.GetWebConfigVar("itemimg");
                        sb.Append("<url>");
                        sb.AppendLine();
                        sb.Append("<loc>" + Utility.GetWebConfigVar("SiteURL") + "</loc>");
                        sb.AppendLine();
                        sb.Append("<priority>1</priority>");
                        sb.AppendLine();
                        sb.Append("<image:image>");
                        sb.AppendLine();
                        sb.Append("<image:loc>" + productImagesSiteUrl + item.ItemImage + "</image:loc>");
                        sb.AppendLine();
                        sb.Append("<image:title>" + Utility.FormatTextForURLRewrite(item.APMObjectTitle) + "</image:title>");
                        sb.AppendLine();
                        sb.Append("<image:caption>" + Utility.FormatTextForURLRewrite(item.APMObjectTitle) + "</image:caption>");
                        sb.AppendLine();
                        sb.Append("</image:image>");
                        sb.AppendLine();
                        sb.Append("</url>");
                        sb.AppendLine();
                    }
                }

            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GenerateSiteMapImageTags() method of Sitemapservices.cs", ex);
            }
            return sb;
        }

    }
}
