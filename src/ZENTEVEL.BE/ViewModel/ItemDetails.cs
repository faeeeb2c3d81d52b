/*
 * Carries one equipment item with the lists shown alongside it. The item fields cover its
 * APMOBJECTID, title and description, maker, model and serial number, sizes, asking price,
 * location, stock and quantity, purchase data, SEO texts, video URL and audit users.
 */
using System;
using System.Collections.Generic;

namespace ZENTEVEL.BE.ViewModel
{
    public class ItemDetails
    {
        /// <summary>
        /// Only lstSpecifications, objBulletPoint and objEquipmentInternalComment are created here.
        /// Every other list, such as lstCategories or _countries, starts null, so code must fill or
        /// check it before looping over it.
        /// </summary>
        public ItemDetails()
        {
            lstSpecifications = new List<Specification>();
            objBulletPoint = new BulletPoint();
            objEquipmentInternalComment = new EquipmentInternalComment();
        }

        public string ADDRESS { get; set; }
        public string APMOBJECTDESCRIPTION { get; set; }
        public string APMOBJECTID { get; set; }
        /// <summary>
        /// The nullable IDs and sizes can be null for an item without them, while ItemID, INSTOCK
        /// and Filter default to 0.
        /// </summary>
        public int? APMOBJECTTYPEID { get; set; }
        public int? APMOBJSTAGE { get; set; }
        public string APMObjectTitle { get; set; }
        public Guid AddedBy { get; set; }
        public string CITY { get; set; }
        public int? CategoryID { get; set; }
        public string CategoryName { get; set; }
        public int? CountryID { get; set; }
        public int Filter { get; set; }
        public int INSTOCK { get; set; }
        public int ItemID { get; set; }
        public string ItemImage { get; set; }
        public int LanguageID { get; set; }
        public string MetaDescription { get; set; }
        public string MetaKeyWord { get; set; }
        public string MetaTitle { get; set; }
        public decimal? NFAARONASKINGPRICE { get; set; }
        public int? NFHEIGHT { get; set; }
        public int? NFLENGTH { get; set; }
        public string NFMANUFACTURER { get; set; }
        public string NFMFRSERIALNUMBER { get; set; }
        public string NFMODEL { get; set; }
        public int? NFWIDTH { get; set; }
        public string NFZPSORTFIELD1 { get; set; }
        public string NFZPSORTFIELD2 { get; set; }
        public string NFZPSORTFIELD3 { get; set; }
        /// <summary>
        /// PurchaseDate is not nullable, so an unset date holds DateTime.MinValue.
        /// </summary>
        public DateTime PurchaseDate { get; set; }
        public string PurchasedFrom { get; set; }
        public int? Quantity { get; set; }
        public int? StateID { get; set; }
        public int? SubCategoryID { get; set; }
        public string SubCategoryName { get; set; }
        public Guid UpdatedBy { get; set; }
        public string VIDEOURL { get; set; }
        public string YardLocation { get; set; }
        public string ZIPCODE { get; set; }
        /// <summary>
        /// The lists below hold lookup choices (countries, states, types, categories, subcategories
        /// and statuses) and the item's own images, bullets, attachments, comments and
        /// specifications.
        /// </summary>
        public List<ZENTEVEL.BE.Country> _countries { get; set; }
        public List<ZENTEVEL.BE.State> _states { get; set; }
        public List<APMOBJECTTYPE> lstAPMOBJECTTYPE { get; set; }
        public List<BulletPoint> lstBulletPoint { get; set; }
        public List<Categories> lstCategories { get; set; }
        public List<EquipmentInternalComment> lstInternalComment { get; set; }
        public List<ItemAttachment> lstItemAttachment { get; set; }
        public List<ObjectImage> lstObjectImages { get; set; }
        public List<ObjectStatus> lstObjectStatus { get; set; }
        public List<Specification> lstSpecifications { get; set; }
        public List<SubCategories> lstSubCategories { get; set; }
        public BulletPoint objBulletPoint { get; set; }
        public EquipmentInternalComment objEquipmentInternalComment { get; set; }
    }
}
