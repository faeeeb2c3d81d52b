/*
 * Handles information requests for website items. A static helper looks up a product's details and
 * adds it to the session's request-info list unless it is already there. An instance method
 * records a request-info row for a contact through a stored procedure and opens its own
 * short-lived context to do so. The class-level context is created in the constructor and released
 * in Dispose.
 */
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.DAL;
using System;
using System.Data.SqlClient;
using System.Data;
using ZENTEVEL.Utilities;
using ZENTEVEL.BE;

namespace ZENTEVEL.BLL
{
    public class RequestInfoServices : IDisposable
    {
        private ZENTEVELEntities _dbEntities;
        public RequestInfoServices()
        {
            this._dbEntities = new ZENTEVELEntities();
        }


        /// <summary>
        /// Returns true only when the item is found and newly added. Otherwise it reports through
        /// the ref strings: itemsNotAvailable gets the ID when the lookup returns null, and
        /// itemsAlreadyExists gets it for a duplicate.
        /// </summary>
        public static bool AddSelectedWebsiteItemsForInfo(string APMObjectIDs, int SubCategoryIDs, int CategoryIDs, ref string itemsNotAvailable, ref string itemsAlreadyExists,
             ItemDetails item)
        {
            bool AddSelected = false;

            try
            { 
                    ProductServices objProductB = new ProductServices();
                    // The lookup always uses the default language.
                    ItemDetails detailitem = objProductB.GetProductDetails(Utility.DefaultLanguateID(),
                                                                            SubCategoryIDs,
                                                                            CategoryIDs, APMObjectIDs);

                    if (detailitem != null)
                    {
                        // Duplicates are detected by the APMOBJECTID of the item that was looked
                        // up.
                        if (!SessionValues.IsItemExistsInWebsiteRequestInfo(detailitem.APMOBJECTID))
                        {
                        SessionValues.SetRequestInfoItem(detailitem);
                            AddSelected = true;
                        }
                        else
                        {
                        AddSelected = false;
                        itemsAlreadyExists = APMObjectIDs;
                        }
                    }
                    else
                    {
                        itemsNotAvailable = APMObjectIDs;
                    }
            }
            catch (Exception ex)
            {
                // On an exception the method returns false, and the ref strings may remain
                // unchanged.
                SystemMessaging.WriteToLog("Error in AddSelectedItems() method of QuoteBLL.cs page.", ex);
            }
            return AddSelected;
        }

        public void InsertRequestInfo(ContactViewModel model,string APMOBJECTID)
        {
            try
            {
                using (ZENTEVELEntities ctx = new ZENTEVELEntities())
                {
                    // A null comment is sent as DBNull. The declared sizes of 100 and 510 limit
                    // how much text is sent.
                    ctx.Database.ExecuteSqlCommand("InsertRequestInfo @APMOBJECTID,@Comments,@ContactID",
                    new SqlParameter("@APMOBJECTID", SqlDbType.NVarChar, 100) { Value = APMOBJECTID },
                    new SqlParameter("@Comments", SqlDbType.NVarChar, 510) { Value = (object)model.Comments ?? DBNull.Value },
                    new SqlParameter("@ContactID", SqlDbType.Int) { Value = model.ContactID });


                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in InsertRequestInfo() method of Contact.cs", ex);
                // The exception is rethrown so the caller learns the request was not stored.
                throw;
            }
        }


        public void Dispose()
        {
            if (this._dbEntities != null)
            {
                _dbEntities.Dispose();
            }
        }

    }
}
