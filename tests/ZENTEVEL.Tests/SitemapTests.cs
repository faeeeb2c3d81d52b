/*
 * Builds a category with two subcategories, an item at stage 0 and one at stage 3, an image for
 * each item, and an enabled and a disabled static page. It then renders each sitemap section to
 * text and counts exact <loc> entries. Stage-3 items and disabled pages must be absent, and
 * language-2 image tags contain nothing of the active item. The UtilityBLL lists that feed the
 * sitemap are checked the same way.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.BLL;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Sitemap entries for categories, subcategories, items, static pages and item images (made through the item admin). The sitemap runs in the
    /// site: on Mono, HttpUtility.HtmlEncode outside ASP.NET switches the process to the web configuration system,
    /// which has none of the test settings or connection strings.
    /// </summary>
    public class SitemapTests
    {
        /// <summary>
        /// Each run of non-letters becomes one hyphen, the ends are trimmed and the result is
        /// lowercased: "Dine &amp; Grill" becomes dine-grill. Digits are dropped too, which is why
        /// stock numbers go into URLs as they are.
        /// </summary>
        private static string Slug(string name)
        {
            return Regex.Replace(name, "[^a-zA-Z]+", "-").Trim('-').ToLower();
        }

        private static int Count(string text, string part)
        {
            // Counts non-overlapping occurrences: "a|b|" split on "|" gives three pieces, so 2.
            // Text without the part gives one piece, so 0.
            return text.Split(new[] { part }, StringSplitOptions.None).Length - 1;
        }

        [Fact]
        public void SitemapHasOneEntryPerActiveRecord()
        {
            TestHost.RunInSite(SitemapHasOneEntryPerActiveRecordInSite);
        }

        private static void SitemapHasOneEntryPerActiveRecordInSite()
        {
            string category = TestData.Unique("Kettles"), sub = TestData.Unique("Steam"), emptySub = TestData.Unique("Gas");
            // These are raw 12-character stock numbers, used in URLs as they are, not through
            // Slug.
            string active = Guid.NewGuid().ToString("N").Substring(0, 12), sold = Guid.NewGuid().ToString("N").Substring(0, 12);
            string page = TestData.Unique("Financing"), hiddenPage = TestData.Unique("Hidden");
            int categoryID = TestData.AddCategory(category);
            int subID = TestData.AddSubCategory(categoryID, sub);
            // This subcategory gets no items, yet must still have its own sitemap entry.
            TestData.AddSubCategory(categoryID, emptySub);
            TestData.AddItem(active, categoryID, subID, "Steam kettle 40 gal");
            // Stage 3 keeps this item, and its image, out of the product and image sections.
            TestData.AddItem(sold, categoryID, subID, "Sold kettle", stage: 3);
            ProductManagement images = new ProductManagement();
            images.AddItemImageDetails(new ObjectImage { APMOBJECTID = active, ImageName = active + "-a.jpg" });
            images.AddItemImageDetails(new ObjectImage { APMOBJECTID = sold, ImageName = sold + "-a.jpg" });
            StaticPageServiceTests.AddPage(page);
            StaticPageServiceTests.AddPage(hiddenPage, isEnable: false);
            SitemapServices sitemap = new SitemapServices();
            UtilityBLL utility = new UtilityBLL();
            // Every category URL shares this prefix; subcategory and product URLs append /sub-slug
            // and /stock-number.
            string url = "<loc>http://localhost/food-equipment/" + Slug(category);

            string categories = sitemap.Categories().ToString();
            string subCategories = sitemap.CategorySubCategory().ToString();
            string products = sitemap.ProductLandingPages().ToString();
            string pages = sitemap.StaticPages().ToString();
            string imageTags = sitemap.GenerateSiteMapImageTags(1).ToString();
            // Language 2 must produce no tag for the active item's image.
            string otherLanguageTags = sitemap.GenerateSiteMapImageTags(2).ToString();

            Assert.Equal(1, Count(categories, url + "</loc>"));
            Assert.Equal(1, Count(subCategories, url + "/" + Slug(sub) + "</loc>"));
            Assert.Equal(1, Count(subCategories, url + "/" + Slug(emptySub) + "</loc>"));
            Assert.Equal(1, Count(products, url + "/" + Slug(sub) + "/" + active + "</loc>"));
            Assert.Equal(0, Count(products, sold));
            Assert.Equal(1, Count(pages, "<loc>http://localhost/food-equipment/" + Slug(page) + "</loc>"));
            Assert.Equal(0, Count(pages, Slug(hiddenPage)));
            Assert.Equal(1, Count(imageTags, "<image:loc>http://localhost/Content/img/Item/" + active + "-a.jpg</image:loc>"));
            Assert.Equal(0, Count(imageTags, sold));
            Assert.Equal(0, Count(otherLanguageTags, active));
            // The image title keeps case and digits and joins words with hyphens, so it is not
            // made with Slug.
            Assert.Contains("<image:title>Steam-kettle-40-gal</image:title>", imageTags);

            // Both subcategories appear, in the order they were added, including the one with no
            // items.
            Assert.Equal(new[] { sub, emptySub }, utility.GetCatgroyAndRelatedSubcategoryList(1).Where(s => s.CategoryName == category).Select(s => s.SubCategoryName));
            Assert.Equal(new[] { active }, utility.GetCatgroySubcategoryProductList(1).Where(i => i.CategoryID == categoryID).Select(i => i.APMOBJECTID));
            Assert.Equal(new[] { active + "-a.jpg" }, utility.GenerateSiteMapImages(1).Where(i => i.APMOBJECTID == active).Select(i => i.ItemImage));
        }
    }
}
