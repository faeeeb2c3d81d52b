/*
 * Runs the bulk image upload inside the site host, where images are matched to items by a file
 * name made of the stock number, an underscore and a number. The upload returns an HTML report.
 * The test checks the report's message for each kind of rejected file. It then uploads the good
 * file again and checks that only one image record exists, and that the image and its thumbnail
 * sit in the item folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Web;
using Xunit;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.BLL;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Bulk upload of item images named after the items' stock numbers
    /// </summary>
    public class ItemImageServicesTests
    {
        [Fact]
        public void BulkImagesAreMatchedToItemsRecordedOnceAndReported()
        {
            TestHost.RunInSite(BulkImagesInSite);
        }

        private static void BulkImagesInSite()
        {
            int categoryID = TestData.AddCategory(TestData.Unique("Freezers"));
            string stock = ProductManagementTests.Stock();
            TestData.AddItem(stock, categoryID, TestData.AddSubCategory(categoryID, "Chest freezers"), "Freezer");
            string itemFolder = Path.Combine(TestHost.SiteRoot, "Content/img/Item");
            // The trailing slash matters: the bulk folder is joined to a file name by plain
            // concatenation in the last check.
            string bulkFolder = Path.Combine(itemFolder, "OriginalImages") + "/";
            string image = (stock + "_1.jpg").ToLower();
            byte[] jpeg = ProductManagementTests.Jpeg();
            List<HttpPostedFileBase> files = new List<HttpPostedFileBase>
            {
                new PostedFile(stock + "_1.jpg", jpeg), new PostedFile("X" + stock + "_1.jpg", jpeg),
                new PostedFile("freezer.jpg", jpeg), new PostedFile(stock + "_2.txt", jpeg), new PostedFile(stock + "_3.jpg", jpeg),
                new PostedFile(stock + "_4.jpg.bak", jpeg)
            };
            // Only files named in this list are processed. The _3.jpg file is posted but not
            // listed, so the report does not mention it.
            string list = stock + "_1.jpg,X" + stock + "_1.jpg,freezer.jpg," + stock + "_2.txt," + stock + "_4.jpg.bak";
            ItemImageServices services = new ItemImageServices();

            string first = services.UploadItemimg(files, bulkFolder, itemFolder, list);
            // Uploading the same image again still reports success, but the checks show it adds no
            // second record.
            string again = services.UploadItemimg(files.GetRange(0, 1), bulkFolder, itemFolder, list);
            List<ObjectImage> recorded = new ProductManagement().GetItemImages(stock);

            Assert.Contains("<b>1</b> img uploaded successfully.", first);
            // File names appear lowercased in the report.
            Assert.Contains("Item information not found for the image: <b>x" + stock.ToLower() + "_1.jpg</b>", first);
            Assert.Contains("Incorrect file name format of the image: <b>freezer.jpg</b>", first);
            Assert.Contains("In correct file extension for file: <b>" + (stock + "_2.txt").ToLower() + "</b>", first);
            Assert.Contains("In correct file extension for file: <b>" + (stock + "_4.jpg.bak").ToLower() + "</b>", first);
            Assert.DoesNotContain("_3.jpg", first);
            Assert.Equal("<br/><span class=\"success-text\"><b>1</b> img uploaded successfully.</span>", again);
            Assert.Single(recorded);
            Assert.Equal(image, recorded[0].ImageName);
            Assert.True(File.Exists(Path.Combine(itemFolder, image)));
            // The thumbnail name puts _thumb before the extension: stock_1.jpg becomes
            // stock_1_thumb.jpg.
            Assert.True(File.Exists(Path.Combine(itemFolder, image.Replace(".", "_thumb."))));
            // After processing, the image is no longer in the bulk folder.
            Assert.False(File.Exists(bulkFolder + image));
        }
    }
}
