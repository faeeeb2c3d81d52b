/*
 * Turns a batch of posted image files into stored item pictures. Each selected file named like
 * object_suffix.ext is looked up as a stock item, saved to an upload folder, resized into a main
 * image and a thumbnail, recorded in the database if new, and then removed from the upload folder.
 * UploadItemimg drives the loop and relies on four helpers: GetImageInfoFromFile parses names,
 * ResizeAndSaveItemimg writes the two sized copies, AddItemImage inserts the record, and
 * DeleteFile cleans up. All database work goes through the one context created per service
 * instance. Results come back as a single HTML string of error and success lines rather than as
 * exceptions.
 */
using ZENTEVEL.BE.ViewModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using Responsive.VelsaTo.Utilities;
using ZENTEVEL.Utilities;
using System.Data.Entity;
using ZENTEVEL.DAL;
using System.IO;
namespace ZENTEVEL.BLL
{
    /// <summary>
    /// ItemImageServices to handle all the item Imgs functioalities
    /// </summary>
    public class ItemImageServices
    {
        #region Variable declearation
        /// <summary>
        /// Created once per service instance and shared by every query and command in the class.
        /// </summary>
        ZENTEVELEntities dbContext;
        #endregion

        #region constructor
        public ItemImageServices()
        {
            dbContext = new ZENTEVELEntities();
        }
        #endregion


        /// <summary>
        /// method to upload the item images into specified folder according to category and item folder
        /// </summary>
        /// <param name="ItemImages">Posted image files</param>
        /// <param name="ItemImagesBulkUploadPath">Folder where the uploaded files are saved first</param>
        /// <param name="NewFilePath">Folder where the resized images are saved</param>
        /// <param name="AttachmentToBeUploaded">Comma separated names of the files to be uploaded</param>
        /// <returns>Result messages as HTML</returns>
        public string UploadItemimg(List<HttpPostedFileBase> ItemImages, string ItemImagesBulkUploadPath,
            string NewFilePath, string AttachmentToBeUploaded)
        {
            // Holds the lowercased name of the file in progress, so the catch block below can name
            // the file that was being handled when an exception stopped the loop.
            string logMessage = "";
            string ItemImagesName = string.Empty;
            string ObjectID = string.Empty;
            string ItemImagesFileName = null;
            string NewItemImagesName = null;
            string ObjectabsolutePath = null;
            string ItemImagesErrorFileName = "";
            // One record object is reused for every new image; each insert overwrites its three
            // fields before calling AddItemImage.
            StockItemImageBE objStockItemImageBE = new StockItemImageBE();
            // Counts files whose resize succeeded, whether the image was new or replaced an
            // existing one.
            int ReplacedCount = 0;
            try
            {
                // Any exception inside the loop jumps to the catch below. Files after the failing
                // one are not processed, and the failing file's upload copy is not deleted.
                foreach (var item in ItemImages)
                {
                    // Only files named in the comma-separated list are handled. The match is an
                    // exact, case-sensitive comparison with the posted name before lowercasing, so
                    // "Photo_1.JPG" does not match "photo_1.jpg". Null entries and unlisted files
                    // are skipped silently, with no message.
                    if (item != null && Array.Exists(AttachmentToBeUploaded.Split(','),
                        s => s.Equals(item.FileName)))
                    {
                        ItemImagesName = Path.GetFileName(item.FileName);
                        ItemImagesName = ItemImagesName.ToLower();
                        logMessage = ItemImagesName;

                        // The extension is taken from the lowercased name, so ".JPG" is checked as
                        // ".jpg".
                        if (Constants.ImageExtensions.Contains(Path.GetExtension(ItemImagesName)))
                        {
                            string[] images = null;
                            // For "abc_1.jpg" this yields ["abc", "1"], and exactly two parts is
                            // the accepted format. "abc.jpg" (one part) or "a_b_c.jpg" (three
                            // parts) fall to the incorrect-format message.
                            images = GetImageInfoFromFile(logMessage);
                            if (images.Count() == 2)
                            {
                                List<ItemDetails> itemList = new List<ItemDetails>();
                                // The part before the underscore is sent as the object ID to find
                                // the stock item. The ID used afterwards is the APMOBJECTID from
                                // the first returned row, not the file-name part.
                                itemList = dbContext.Database.SqlQuery<ItemDetails>("GetStockItemDetails @ObjectID", new SqlParameter("@ObjectID", SqlDbType.NVarChar, 20) { Value = images[0] }).ToList();
                               
                                if (itemList != null && itemList.Count > 0)
                                {
                                    var item1  = itemList.FirstOrDefault();
                                    ObjectID = item1.APMOBJECTID; 
                                    ItemImagesFileName = logMessage;
                                    bool blnAddImage = false;
                                    //Check for this item File already exist or not 
                                    List<int> ids = dbContext.Database.SqlQuery<int>("GetItemImageDetailsByImageName @APMOBJECTID,@ImageName",
                                new SqlParameter("@APMOBJECTID", SqlDbType.NVarChar, 100) { Value = ObjectID }
                                , new SqlParameter("@ImageName", SqlDbType.NVarChar, 255) { Value = ItemImagesFileName }
                                ).ToList();


                                    // An empty result means no record exists for this object and
                                    // image name, so one is inserted after a successful resize.
                                    // Otherwise the files are overwritten but no row is added.
                                    if (ids.Count <= 0)
                                    {
                                        //save in  table if not exist...
                                        blnAddImage = true;
                                    }


                                    //Replace if image already exist......
                                    NewItemImagesName = ItemImagesBulkUploadPath + "/" + ItemImagesName;
                                    ObjectabsolutePath = NewFilePath;
                                    // The posted file is written to the upload folder first
                                    // because the resize step reads it from that path.
                                    item.SaveAs(NewItemImagesName);
                                    //Resize the original image
                                    if (ResizeAndSaveItemimg(ItemImagesFileName, NewItemImagesName, ObjectabsolutePath))
                                    {

                                        // AddItemImage rethrows on failure, which ends the whole
                                        // loop through the catch below even though the resized
                                        // files were already written.
                                        if (blnAddImage)
                                        {
                                            //add in DB if not in DB .. as images are independent
                                            objStockItemImageBE.APMOBJECTID = ObjectID;
                                            objStockItemImageBE.ImageName = ItemImagesFileName;
                                            objStockItemImageBE.IsActive = true;
                                            AddItemImage(objStockItemImageBE);
                                        }

                                        ReplacedCount = ReplacedCount + 1;

                                    }
                                    else
                                    {
                                        ItemImagesErrorFileName = ItemImagesErrorFileName + "<br/>" + "<span class=\"error-text\">Error uploading Item Image: <b>" + logMessage + "</b></span>";
                                    }
                                }
                                else
                                {

                                    ItemImagesErrorFileName = ItemImagesErrorFileName + "<br/>" + "<span class=\"error-text\">Item information not found for the image: <b>" + logMessage + "</b></span>";
                                }

                            }
                            else
                            {
                                ItemImagesErrorFileName = ItemImagesErrorFileName + "<br/>" + "<span class=\"error-text\">Incorrect file name format of the image: <b>" + logMessage + "</b></span>";

                            }

                        }
                        else
                        {
                            ItemImagesErrorFileName = ItemImagesErrorFileName + "<br/>" + "<span class=\"error-text\">In correct file extension for file: <b>" + logMessage + "</b></span>";
                        }

                        // Runs for every listed file whatever its outcome, unless an exception
                        // interrupted the loop; the name passed is the lowercased one.
                        DeleteFile(ItemImagesName, ItemImagesBulkUploadPath);
                    }
                }

            }
            catch (Exception exc)
            {
                SystemMessaging.WriteToLog("Error in AddItemImage() method of Item Image Service. ", exc);
                ItemImagesErrorFileName = ItemImagesErrorFileName + "<br/>" + "<span class=\"error-text\">Error uploading Item Image: <b>" + logMessage + "</b></span>";
            }

            // The success line is appended after all error lines. If no listed file was handled,
            // the method returns an empty string.
            if (ReplacedCount > 0)
            {
                ItemImagesErrorFileName = ItemImagesErrorFileName + "<br/>" + "<span class=\"success-text\"><b>" + Convert.ToString(ReplacedCount) + "</b> img uploaded successfully.</span>";
            }

            // Each entry starts with "<br/>". One failure and two successes give
            // "<br/>…error…<br/>…2 img uploaded successfully…".
            return ItemImagesErrorFileName;
        }

        /// <summary>
        /// Function to save the item image record in the database
        /// </summary>
        /// <param name="objStockItemImageBE">Item image details to be saved</param>

        private void AddItemImage(StockItemImageBE objStockItemImageBE)
        {
            try
            {
                dbContext.Database.ExecuteSqlCommand("AddStockItemImage @APMOBJECTID,@ImageName,@IsActive",
                   new SqlParameter("@APMOBJECTID", SqlDbType.NVarChar, 100) { Value = objStockItemImageBE.APMOBJECTID },
                    new SqlParameter("@ImageName", SqlDbType.VarChar, 200) { Value = objStockItemImageBE.ImageName },
                   new SqlParameter("@IsActive", SqlDbType.Bit) { Value = objStockItemImageBE.IsActive }

                    );

            }
            catch (Exception exc)
            {
                SystemMessaging.WriteToLog("Error in AddItemImage() method of Item Image Service. ", exc);
                // The exception is logged and then rethrown, so UploadItemimg's catch reports the
                // file and stops the batch.
                throw;
            }
        }

        /// <summary>
        /// This method will delete a file
        /// </summary>
        /// <param name="FileNamePath">Name of the file to delete</param>
        /// <param name="ItemImagesBulkUploadPath">Folder of the file</param>
        private void DeleteFile(string FileNamePath, string ItemImagesBulkUploadPath)
        {
            try
            {
                // Folder and name are joined by plain concatenation with no separator added, so
                // the folder value must already end with a separator for the path to reach the
                // saved file.
                FileNamePath = ItemImagesBulkUploadPath + FileNamePath;
                if (File.Exists(FileNamePath))
                {
                    //Delete the file
                    File.Delete(FileNamePath);
                }
            }
            catch (Exception exc)
            {
                // Failures are only logged; a file that cannot be deleted does not change the
                // upload result.
                SystemMessaging.WriteToLog("Error in DeleteFile() method of Item Image Service. ", exc);
            }
        }

        /// <summary>
        /// Function to resize the image and resave into the specified folder
        /// </summary>
        /// <param name="FileNameToBeSave">Name of the image to save</param>
        /// <param name="OriginalFilePath">Path of the original image</param>
        /// <param name="NewFilePath">Folder where the resized image and thumbnail are saved</param>
        /// <returns></returns>
        public bool ResizeAndSaveItemimg(string FileNameToBeSave, string OriginalFilePath, string NewFilePath)
        {
            // Starts true, so when either name is empty nothing is resized and the method still
            // reports success.
            bool resultValue = true;
            string ThumbImagePath = string.Empty;
            string ImagePath = string.Empty;
            try
            {
                // The single & evaluates both checks; both names must be non-empty for any image
                // to be written.
                if (!String.IsNullOrEmpty(FileNameToBeSave) & !String.IsNullOrEmpty(OriginalFilePath))
                {
                    ImagePath = Path.Combine(NewFilePath, FileNameToBeSave);
                    // Inserts "_thumb" before every dot, so "abc_1.jpg" becomes "abc_1_thumb.jpg"
                    // next to the main "abc_1.jpg" in the same folder.
                    ThumbImagePath = Path.Combine(NewFilePath, FileNameToBeSave.Replace(".", "_thumb."));
                    // Main image bounds come from the StockItemMain width and height settings, and
                    // the thumbnail below uses the AssetThumb settings. A failure here sets false,
                    // but the thumbnail is still attempted.
                    if (!ImageResize.ResizeImage(OriginalFilePath, ImagePath, Convert.ToInt32(Utility.GetWebConfigVar("StockItemMainMaxPhotoWidth")), Convert.ToInt32(Utility.GetWebConfigVar("StockItemMainMaxPhotoHeight")), true))
                    {
                        resultValue = false;
                    }

                    if (!ImageResize.ResizeImage(OriginalFilePath, ThumbImagePath, Convert.ToInt32(Utility.GetWebConfigVar("AssetThumbMaxPhotoWidth")), Convert.ToInt32(Utility.GetWebConfigVar("AssetThumbMaxPhotoHeight")), true))
                    {
                        resultValue = false;
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception, including one from converting a configured size to a number, is
                // logged and turns the result into false.
                SystemMessaging.WriteToLog("Error in ResizeAndSaveItemImag() method of Item Image Service. ", exc);
                resultValue = false;
            }
            return resultValue;
        }

        /// <summary>
        /// This method will fetch the ObjectID from whole file name
        /// </summary>
        /// <param name="ImageName">Stores the file name</param>
        /// <returns></returns>
        private string[] GetImageInfoFromFile(string ImageName)
        {
            // Returns null for a null or empty name; otherwise the underscore-separated parts of
            // the text before the first dot.
            string[] ObjectID = null;
            string[] Image = null;
            char[] ImageSeparator = { '.' };
            char[] ObjectSeparator = { '_' };
            if (!String.IsNullOrEmpty(ImageName))
            {
                Image = ImageName.Split(ImageSeparator);
                // Split always returns at least one element, so this check passes for every
                // non-empty name.
                if (Image.Count() > 0)
                {
                    // Only the text before the first dot is used: "abc_1.v2.jpg" gives ["abc",
                    // "1"].
                    ObjectID = Image[0].Split(ObjectSeparator);
                   }
            }
            return ObjectID;
        }
    }

}
