/*
 * Covers helpers that run without the database: the customer quote link, the customer details
 * text, the sitemap's fixed entries and item image resizing. The site URL in the expected links
 * comes from settings rather than from data.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.BLL;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Jobs that need no database: quote links, customer texts, the sitemap's fixed entries and item image resizing
    /// </summary>
    public class NoDatabaseTests
    {
        [Fact]
        public void CustomerQuoteLinkIsBuiltFromSettingsAndFormattedText()
        {
            // The email is trimmed, and the space in the quote number becomes a hyphen in the
            // path.
            string link = QuoteBLL.GetCustomerQuoteLink(" jane.doe@example.com ", "ZT 123456");

            Assert.Equal("http://localhost/quote-lookup/jane.doe@example.com/ZT-123456", link);
        }

        [Fact]
        public void CustomerDetailsTextIsEncodedAndLeavesOutEmptyParts()
        {
            ContactViewModel contact = new ContactViewModel
            {
                FirstName = "Ann",
                LastName = "O'Neil",
                Company = "Pizza & Co",
                City = "Austin",
                State = "TX",
                ZipCode = "78701",
                Email = "ann@example.com"
            };

            string text = QuoteBLL.GetCustomerDetailsText(contact);

            // The text is HTML-encoded (' becomes &#39;, & becomes &amp;), and its parts are
            // joined with <br>. City, state and zip form one line as City, ST - zip, and fields
            // left unset add no empty lines.
            Assert.Equal("Ann O&#39;Neil<br>Pizza &amp; Co<br>Austin, TX - 78701<br>ann@example.com", text);
            // Null gives an empty string.
            Assert.Equal(string.Empty, QuoteBLL.GetCustomerDetailsText(null));
        }

        [Fact]
        public void SitemapDefaultURLHasThreeEntriesUnderTheSiteURL()
        {
            string xml = new SitemapServices().DefaultURL().ToString();

            MatchCollection locations = Regex.Matches(xml, "<loc>(.*?)</loc>");
            // Exactly three fixed entries: the home page, the equipment listing and the sell page,
            // all under the site URL.
            Assert.Equal(3, Regex.Matches(xml, "<url>").Count);
            Assert.Equal("http://localhost/", locations[0].Groups[1].Value);
            Assert.Equal("http://localhost/food-equipment", locations[1].Groups[1].Value);
            Assert.Equal("http://localhost/sell-your-food-equipment/", locations[2].Groups[1].Value);
        }

        [Fact]
        public void ItemImageIsResizedWithItsThumbnailIntoTheFolderGiven()
        {
            string folder = Path.Combine(Path.GetTempPath(), "zentevel-tests", "resize");
            Directory.CreateDirectory(folder);
            string original = Path.Combine(Path.GetTempPath(), "zentevel-tests", "original.jpg");
            using (Bitmap image = new Bitmap(1200, 600))
            {
                image.Save(original, ImageFormat.Jpeg);
            }

            // A 1200x600 source becomes 640x320, with the width brought to 640 and the height
            // scaled by the same factor. The thumbnail is 160x80, and its name puts _thumb before
            // the extension.
            bool resized = new ItemImageServices().ResizeAndSaveItemimg("A100_1.jpg", original, folder);

            Assert.True(resized);
            using (Image main = Image.FromFile(Path.Combine(folder, "A100_1.jpg")))
            using (Image thumb = Image.FromFile(Path.Combine(folder, "A100_1_thumb.jpg")))
            {
                Assert.Equal(new Size(640, 320), main.Size);
                Assert.Equal(new Size(160, 80), thumb.Size);
            }
        }
    }
}
