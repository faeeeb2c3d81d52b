/*
 * Builds test data through the library's own admin methods rather than raw SQL: categories,
 * subcategories, items and users, each returning the ID that later steps need. A test chains them
 * in order, category then subcategory then item, passing each returned ID to the next call. Names
 * are made distinct per run, so lookups by name or stock number find only the row a test just
 * made.
 */
using System;
using System.Linq;
using ZENTEVEL.BE;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.BLL;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Data the tests make through the library's own admin jobs
    /// </summary>
    public static class TestData
    {
        /// <summary>
        /// A name no earlier run has used
        /// </summary>
        public static string Unique(string name)
        {
            // Guid format "N" is 32 hex digits with no hyphens; the first 10 are kept, so "Oven
            // tour" becomes something like "Oven tour 3f2a9c01bd".
            return name + " " + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>
        /// The value returned by AddUpdateCategoryDetails is passed straight back, and callers use
        /// it as the new CategoryID.
        /// </summary>
        public static int AddCategory(string name)
        {
            CategorySubCategoryManagement management = new CategorySubCategoryManagement();
            // Every text field is derived from the given name, so a category made from a unique
            // name carries that name throughout.
            management.modelCategory.objCategoryBE = new CategoryBE
            {
                LanguageID = 1,
                Name = name,
                DisplayName = name + " display",
                Description = "About " + name,
                SEOTitle = name + " title",
                SEOMetaKeyWords = "used, " + name,
                SEOMetaDescription = "Used " + name
            };
            return management.AddUpdateCategoryDetails();
        }

        public static int AddSubCategory(int categoryID, string name)
        {
            CategorySubCategoryManagement management = new CategorySubCategoryManagement();
            management.modelSubCategory.objSubCategoryBE = new SubCategoryBE
            {
                CategoryID = categoryID,
                LanguageID = 1,
                Name = name,
                DisplayName = name + " display",
                Description = "About " + name,
                SortField1 = "NFMANUFACTURER",
                SortField2 = "NFMODEL",
                SortField3 = "NFAARONASKINGPRICE"
            };
            // The call's return value is not used; the new ID is read from the same model object
            // after the save.
            management.AddUpdateSubCategoryDetails();
            return management.modelSubCategory.objSubCategoryBE.SubCategoryID;
        }

        /// <summary>
        /// Adds an active, in-stock item with the given stock number and returns its ItemID
        /// </summary>
        public static int AddItem(string stockNumber, int categoryID, int subCategoryID, string title, decimal price = 1500m, int stage = 1)
        {
            // The stock number feeds the model and serial fields too, so each item's details can
            // be told apart by it.
            ProductManagement management = new ProductManagement();
            management.objItemDetails = new ItemDetails
            {
                LanguageID = 1,
                APMOBJECTID = stockNumber,
                APMObjectTitle = title,
                APMOBJECTDESCRIPTION = "Used " + title + " in good condition",
                NFAARONASKINGPRICE = price,
                APMOBJSTAGE = stage,
                APMOBJECTTYPEID = 1,
                CategoryID = categoryID,
                SubCategoryID = subCategoryID,
                Quantity = 1,
                NFMANUFACTURER = "Hobart",
                NFMODEL = "M-" + stockNumber,
                NFMFRSERIALNUMBER = "SN" + stockNumber,
                CountryID = 1,
                StateID = 43,
                CITY = "Austin",
                PurchaseDate = DateTime.Today,
                INSTOCK = 1
            };
            // As with subcategories, the ItemID is read back from objItemDetails after the save.
            management.AddUpdateItemDetails();
            return management.objItemDetails.ItemID;
        }

        /// <summary>
        /// Adds a user through User.AddUpdateUser and returns its ID
        /// </summary>
        public static Guid AddUser(string userName, string firstName = "Sam", bool isActiveSalesman = true)
        {
            // The new ID is not taken from this call; it is found below by listing every user and
            // matching the name.
            new User().AddUpdateUser(new UserBE
            {
                UserName = userName,
                Password = "secret",
                Email = userName + "@zentevel.test",
                FirstName = firstName,
                LastName = "Seller",
                PhoneNo = "555-0100",
                IsActiveSalesman = isActiveSalesman
            });
            User user = new User();
            user.GetUsers();
            // Single throws when no user, or more than one, has this name, so callers pass a name
            // made unique with a GUID.
            return user.UserList.Single(u => u.UserName == userName).UserId;
        }
    }
}
