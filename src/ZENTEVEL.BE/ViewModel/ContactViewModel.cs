/*
 * Holds one contact's full details: names, title, company, addresses, phones, emails, country and
 * state, along with account, audit and sell-your-equipment fields. Contact.GetContactDetails fills
 * it through Database.SqlQuery, which maps result columns to properties by name, so renaming a
 * property stops that column from loading.
 */
using System;

namespace ZENTEVEL.BE.ViewModel
{
    public class ContactViewModel
    {
        public int AccountID { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        /// <summary>
        /// AskingPrice is a plain decimal here, unlike the decimal? in SellYourEquipmentBE, so it
        /// cannot hold null.
        /// </summary>
        public decimal AskingPrice { get; set; }
        public string City { get; set; }
        public string Comments { get; set; }
        public string Company { get; set; }
        public int ContactID { get; set; }
        public int ContactID_Return { get; set; }
        public string Country { get; set; }
        public int CountryID { get; set; }
        public Guid CreatedBy { get; set; }
        public string CreatedFrom { get; set; }
        public string Email { get; set; }
        public int ErrorNo { get; set; }
        public string Fax { get; set; }
        public string FirstName { get; set; }
        public int IsActive { get; set; }
        public string LastChangedSource { get; set; }
        public string LastName { get; set; }
        public string Mobile { get; set; }
        public string Phone { get; set; }
        public string Phone2 { get; set; }
        public string ProjectLocation { get; set; }
        public string Salutation { get; set; }
        public string SecEmail { get; set; }
        public int SellYourEquipmentID { get; set; }
        public string State { get; set; }
        public string Title { get; set; }
        public Guid UpdatedBy { get; set; }
        public string WebsiteURL { get; set; }
        public string ZipCode { get; set; }
    }
}
