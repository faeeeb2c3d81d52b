/*
 * Tests the item admin class ProductManagement, which keeps the item being worked on in
 * objItemDetails. Callers set fields or a child object on it, call a method and read results back
 * from lists on the same object. Items, categories and users are created through TestData with
 * unique names and stock numbers. Tests that write files or need a logged-in user run their bodies
 * through TestHost.RunInSite. Files are posted as in-memory PostedFile objects, and a
 * comma-separated list of names decides which of them are kept.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Web;
using Xunit;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.BLL;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Item admin: details, specification values, bullets, internal comments, images, attachments and counts
    /// </summary>
    public class ProductManagementTests
    {
        /// <summary>
        /// Item images live here; the site root comes from TestHost, so files land in the test
        /// site's tree.
        /// </summary>
        private static readonly string ItemFolder = Path.Combine(TestHost.SiteRoot, "Content/img/Item");

        internal static string Stock()
        {
            // A stock number of S plus nine hex digits from a new GUID, ten characters in all, so
            // each call gives a fresh value.
            return "S" + Guid.NewGuid().ToString("N").Substring(0, 9);
        }

        internal static byte[] Jpeg()
        {
            // A blank 800x600 image encoded as JPEG in memory; being wider than 640, it makes the
            // upload resize it, as the image test checks.
            using (Bitmap bitmap = new Bitmap(800, 600))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Loads an item by ID into a fresh ProductManagement. GetItemDetails reads
        /// objItemDetails.ItemID and fills that same object, including its lookup lists.
        /// </summary>
        private static ItemDetails GetItem(int itemID)
        {
            ProductManagement management = new ProductManagement();
            management.objItemDetails.ItemID = itemID;
            management.GetItemDetails();
            return management.objItemDetails;
        }

        [Fact]
        public void ItemIsAddedUpdatedCountedAndReadBackWithItsLists()
        {
            int categoryID = TestData.AddCategory(TestData.Unique("Ovens"));
            int subCategoryID = TestData.AddSubCategory(categoryID, TestData.Unique("Deck ovens"));
            string stock = Stock();
            ProductManagement management = new ProductManagement();
            // Read before the item exists. The item is first saved with stage 2, so the count
            // should not move until its stage becomes 1.
            int activeBefore = management.GetActiveItemCount();
            management.objItemDetails = new ItemDetails
            {
                LanguageID = 1, APMOBJECTID = stock, APMObjectTitle = "Deck oven",
                NFAARONASKINGPRICE = 900m, APMOBJSTAGE = 2, APMOBJECTTYPEID = 2, CategoryID = categoryID,
                SubCategoryID = subCategoryID, NFMANUFACTURER = "Blodgett", CountryID = 2, StateID = 57, CITY = "Toronto",
                PurchaseDate = new DateTime(2020, 5, 1), INSTOCK = 1
            };
            // On insert the new ID is written to objItemDetails.ItemID; the second call, with that
            // ID set, updates the same row.
            int added = management.AddUpdateItemDetails();
            int itemID = management.objItemDetails.ItemID;
            // Stage 2 is not counted as active.
            int activeWhileOnHold = management.GetActiveItemCount();
            // Stage 1 makes the item count as active, giving activeBefore + 1 after the update.
            management.objItemDetails.APMOBJSTAGE = 1;
            management.objItemDetails.APMObjectTitle = "Deck oven, gas";
            management.objItemDetails.NFAARONASKINGPRICE = 1200m;
            int updated = management.AddUpdateItemDetails();
            // Read through a new instance so the checks see stored values, not the object that was
            // saved.
            ItemDetails item = GetItem(itemID);

            Assert.Equal(1, added);
            Assert.True(itemID > 0);
            Assert.Equal(1, updated);
            Assert.Equal("Deck oven, gas", item.APMObjectTitle);
            Assert.Equal(1200m, item.NFAARONASKINGPRICE);
            Assert.Equal(1, item.APMOBJSTAGE);
            Assert.Equal(activeBefore, activeWhileOnHold);
            Assert.Equal(activeBefore + 1, management.GetActiveItemCount());
            Assert.Equal("Blodgett", item.NFMANUFACTURER);
            Assert.Equal("Toronto", item.CITY);
            Assert.Equal(new DateTime(2020, 5, 1), item.PurchaseDate);
            Assert.Contains(item.lstCategories, c => c.CategoryID == categoryID);
            // Only subcategories of the item's category are listed, here the single one added.
            Assert.Equal(new[] { subCategoryID }, item.lstSubCategories.Select(s => s.SubCategoryID));
            Assert.Equal("United States", item._countries[0].CountryName);
            // The states are those of CountryID 2, the item's country, which has ten.
            Assert.Equal(10, item._states.Count);
            Assert.Equal(new[] { "Active", "On Hold", "Sold", "Inactive" }, item.lstObjectStatus.Select(s => s.Name));
            Assert.Equal(new[] { 1, 2, 3 }, item.lstAPMOBJECTTYPE.Select(t => t.APMOBJECTTYPEID));
        }

        [Fact]
        public void ItemWithItsOptionalFieldsLeftEmptyIsSaved()
        {
            int categoryID = TestData.AddCategory(TestData.Unique("Ovens"));
            string stock = Stock();
            ProductManagement management = new ProductManagement();
            management.objItemDetails = new ItemDetails
            {
                LanguageID = 1, APMOBJECTID = stock, APMObjectTitle = "Convection oven", APMOBJSTAGE = 1, APMOBJECTTYPEID = 1,
                CategoryID = categoryID, SubCategoryID = TestData.AddSubCategory(categoryID, "Convection"), CountryID = 1,
                PurchaseDate = DateTime.Today, INSTOCK = 1
            };

            int added = management.AddUpdateItemDetails();
            ItemDetails item = GetItem(management.objItemDetails.ItemID);

            Assert.Equal(1, added);
            Assert.Equal(stock, item.APMOBJECTID);
            // Fields not set are read back as null.
            Assert.Null(item.NFMANUFACTURER);
            Assert.Null(item.CITY);
        }

        [Fact]
        public void ItemSpecificationValuesAreStoredShownAndDeleted()
        {
            int categoryID = TestData.AddCategory(TestData.Unique("Kettles"));
            string stock = Stock();
            int itemID = TestData.AddItem(stock, categoryID, TestData.AddSubCategory(categoryID, "Steam kettles"), "Kettle");
            ItemSpecificationService specifications = new ItemSpecificationService();
            // One ref value is reused for every setup call; its result is not checked here.
            int exists = 0;
            ItemSpecification voltage = new ItemSpecification { Name = TestData.Unique("Voltage"), Type = 1 };
            ItemSpecification fuel = new ItemSpecification { Name = TestData.Unique("Fuel"), Type = 2 };
            specifications.AddUpdateItemSpecification(voltage, ref exists);
            specifications.AddUpdateItemSpecification(fuel, ref exists);
            specifications.AddUpdateItemSpecificationOption(new ItemSpecificationOption { ItemSpecificationID = fuel.ItemSpecificationID, OptionName = "Natural gas" }, ref exists);
            int gasID = specifications.GetItemSpecificationOptionList(fuel.ItemSpecificationID).Single(o => o.OptionName == "Natural gas").ItemSpecificationOptionID;
            // Linking the specifications to the item's category is what makes them appear in the
            // item's specification list.
            specifications.AssignItemSpecificationToCategory(categoryID, voltage.ItemSpecificationID);
            specifications.AssignItemSpecificationToCategory(categoryID, fuel.ItemSpecificationID);
            ProductManagement management = new ProductManagement();

            // Values are stored by stock number: a textbox keeps its Value, a dropdown its
            // OptionID. The dropdown's empty Value comes back as the option's name.
            management.AssignItemInventoryToSpecification(new List<Specification>
            {
                new Specification { ID = voltage.ItemSpecificationID, Value = "208V" },
                new Specification { ID = fuel.ItemSpecificationID, OptionID = gasID, Value = "" }
            }, stock);
            // Read before the values are deleted, so item keeps them for the checks.
            ItemDetails item = GetItem(itemID);
            management.DeleteAssignedItemSpecifications(stock);
            // The item read earlier, with its category, is put back so that
            // LoadSpecificationByCategory lists the category's specifications, now without values.
            management.objItemDetails = item;

            Specification voltageValue = item.lstSpecifications.Single(s => s.ID == voltage.ItemSpecificationID);
            Specification fuelValue = item.lstSpecifications.Single(s => s.ID == fuel.ItemSpecificationID);
            Assert.Equal("Textbox", voltageValue.ControlType);
            Assert.Equal("208V", voltageValue.Value);
            Assert.Equal("Dropdown", fuelValue.ControlType);
            Assert.Equal(gasID, fuelValue.OptionID);
            Assert.Equal("Natural gas", fuelValue.Value);
            Assert.Equal(new[] { "Natural gas" }, fuelValue.Options.Select(o => o.OptionName));
            Assert.All(management.LoadSpecificationByCategory(), s => Assert.Null(s.Value));
        }

        [Fact]
        public void BulletsAndInternalCommentsOfTheLoggedInUserAreKept()
        {
            // The user's first name feeds the UserName checked on each comment. RunInSite runs the
            // body with this user ID and "admin".
            Guid userID = TestData.AddUser(TestData.Unique("clerk").Replace(" ", ""), "Casey");
            TestHost.RunInSite(BulletsAndInternalCommentsInSite, userID, "admin");
        }

        private static void BulletsAndInternalCommentsInSite()
        {
            int categoryID = TestData.AddCategory(TestData.Unique("Sinks"));
            string stock = Stock();
            TestData.AddItem(stock, categoryID, TestData.AddSubCategory(categoryID, "Bar sinks"), "Sink");
            ProductManagement management = new ProductManagement();
            ItemDetails item = management.objItemDetails;
            // A bullet with no ID is added; a bullet taken from lstBulletPoint carries its ID and
            // is updated in place.
            item.objBulletPoint = new BulletPoint { APMOBJECTID = stock, Detail = "Stainless" };
            management.AddUpdateBulletPoint();
            item.objBulletPoint = new BulletPoint { APMOBJECTID = stock, Detail = "Three bowls" };
            management.AddUpdateBulletPoint();
            // Fills item.lstBulletPoint, replacing the list on the same item object.
            management.GetAllBulletPoint();
            item.objBulletPoint = item.lstBulletPoint[0];
            item.objBulletPoint.Detail = "Stainless steel";
            management.AddUpdateBulletPoint();
            item.objBulletPoint = item.lstBulletPoint[1];
            // DeleteBulletPoint removes whichever bullet is currently set in objBulletPoint.
            management.DeleteBulletPoint();
            management.GetAllBulletPoint();
            Assert.Equal(new[] { "Stainless steel" }, item.lstBulletPoint.Select(b => b.Detail));
            Assert.Equal(stock, item.lstBulletPoint[0].APMOBJECTID);

            item.objEquipmentInternalComment = new EquipmentInternalComment { APMOBJECTID = stock, Comment = "Dent on the side" };
            management.AddUpdateInternalComment();
            item.objEquipmentInternalComment = new EquipmentInternalComment { APMOBJECTID = stock, Comment = "Sold soon" };
            management.AddUpdateInternalComment();
            // comments keeps this list. The later GetInternalComments replaces
            // item.lstInternalComment, so comments still holds both entries for the count of 2.
            management.GetInternalComments();
            List<EquipmentInternalComment> comments = item.lstInternalComment;
            item.objEquipmentInternalComment = comments.Single(c => c.Comment == "Dent on the side");
            item.objEquipmentInternalComment.Comment = "Small dent";
            management.AddUpdateInternalComment();
            item.objEquipmentInternalComment = comments.Single(c => c.Comment == "Sold soon");
            management.DeleteInternalComment();
            management.GetInternalComments();

            Assert.Equal(2, comments.Count);
            // Each comment records the logged-in user, shown by full name.
            Assert.All(comments, c => Assert.Equal("Casey Seller", c.UserName));
            Assert.Equal(new[] { "Small dent" }, item.lstInternalComment.Select(c => c.Comment));
        }

        [Fact]
        public void ItemImagesAreUploadedListedOrderedMadeDefaultAndDeleted()
        {
            TestHost.RunInSite(ItemImagesInSite);
        }

        private static void ItemImagesInSite()
        {
            int categoryID = TestData.AddCategory(TestData.Unique("Mixers"));
            int subCategoryID = TestData.AddSubCategory(categoryID, "Spiral mixers");
            string stock = Stock();
            TestData.AddItem(stock, categoryID, subCategoryID, "Mixer");
            ProductManagement management = new ProductManagement();
            byte[] jpeg = Jpeg();

            // Only posted files named in the list are processed, so skipped.jpg is ignored.
            // spec.pdf, though listed, gets no image record. Saved names are the stock number, a
            // hyphen and the file name.
            management.UploadItemImages(stock, new List<HttpPostedFileBase>
            {
                new PostedFile("front.jpg", jpeg), new PostedFile("side.jpg", jpeg), new PostedFile("skipped.jpg", jpeg), new PostedFile("spec.pdf", jpeg)
            }, "front.jpg,side.jpg,spec.pdf", ItemFolder);
            List<ObjectImage> images = management.GetItemImages(stock);
            ObjectImage side = images[1];
            // Making side the default changes the ItemImage that product details report for the
            // item.
            management.UpdateDefaultImage(side.ObjectImageID, stock);
            string defaultImage = new ProductServices().GetProductDetails(1, categoryID, subCategoryID, stock).ItemImage;
            // Each entry is position$ObjectImageID; position 1 goes to side, so it leads the
            // sorted list.
            management.SortImageOrder(new[] { "1$" + side.ObjectImageID, "2$" + images[0].ObjectImageID });
            List<ObjectImage> sorted = management.GetItemImages(stock);
            // Deleting by ID and name removes both the record and the image file.
            management.DeleteObjectImage(side.ObjectImageID, side.ImageName);

            Assert.Equal(new[] { stock + "-front.jpg", stock + "-side.jpg" }, images.Select(i => i.ImageName));
            // The original is kept under OriginalImages, while the 640-wide copy and its thumbnail
            // sit in the item folder.
            Assert.True(File.Exists(Path.Combine(ItemFolder, "OriginalImages", stock + "-front.jpg")));
            Assert.True(File.Exists(Path.Combine(ItemFolder, stock + "-side_thumb.jpg")));
            using (Image resized = Image.FromFile(Path.Combine(ItemFolder, stock + "-front.jpg")))
            {
                Assert.Equal(640, resized.Width);
            }
            Assert.False(File.Exists(Path.Combine(ItemFolder, stock + "-skipped.jpg")));
            Assert.Equal(stock + "-side.jpg", defaultImage);
            Assert.Equal(new[] { stock + "-side.jpg", stock + "-front.jpg" }, sorted.Select(i => i.ImageName));
            Assert.Equal(new[] { stock + "-front.jpg" }, management.GetItemImages(stock).Select(i => i.ImageName));
            Assert.False(File.Exists(Path.Combine(ItemFolder, stock + "-side.jpg")));
        }

        [Fact]
        public void ItemAttachmentsAreUploadedListedAndDeleted()
        {
            TestHost.RunInSite(ItemAttachmentsInSite);
        }

        private static void ItemAttachmentsInSite()
        {
            int categoryID = TestData.AddCategory(TestData.Unique("Dishwashers"));
            string stock = Stock();
            int itemID = TestData.AddItem(stock, categoryID, TestData.AddSubCategory(categoryID, "Door type"), "Dishwasher");
            ProductManagement management = new ProductManagement();
            string folder = Path.Combine(TestHost.SiteRoot, "Content/Attachments");

            // Three files are posted but only the two named in the list are saved, each under
            // stock-name; other.pdf never reaches the folder.
            management.UploadItemAttachments(stock, new List<HttpPostedFileBase>
            {
                new PostedFile("manual.pdf", new byte[] { 1 }), new PostedFile("wiring.pdf", new byte[] { 2 }), new PostedFile("other.pdf", new byte[] { 3 })
            }, "manual.pdf,wiring.pdf");
            // Read after the upload and before the delete, so both attachments are in its list.
            ItemDetails item = GetItem(itemID);
            management.DeleteAttachment(stock, stock + "-wiring.pdf");

            Assert.Equal(new[] { stock + "-manual.pdf", stock + "-wiring.pdf" }, item.lstItemAttachment.Select(a => a.FileName));
            // FilePath is a full file path under the site root, which File.Exists can check.
            Assert.EndsWith("/Content/Attachments/" + stock + "-manual.pdf", item.lstItemAttachment[0].FilePath);
            Assert.True(File.Exists(item.lstItemAttachment[0].FilePath));
            Assert.False(File.Exists(Path.Combine(folder, stock + "-other.pdf")));
            // The item has no images, so this list is empty rather than null.
            Assert.Empty(item.lstObjectImages);
            Assert.Equal(new[] { stock + "-manual.pdf" }, management.GetItemAttachment(stock).Select(a => a.FileName));
            Assert.False(File.Exists(Path.Combine(folder, stock + "-wiring.pdf")));
        }
    }
}
