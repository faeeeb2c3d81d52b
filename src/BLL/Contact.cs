using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.DAL;
using ZENTEVEL.Utilities;

namespace ZENTEVEL.BLL
{
    public class Contact
    {
        #region Private Member Variables
        private ZENTEVELEntities dbContext;
        #endregion

        #region Public Properties
        public ContactViewModel contact { get; set; }

        /// <summary>
        /// ID of the contact; a query that returns contacts as Contact fills it from the ContactID column
        /// </summary>
        public int ContactID
        {
            get { return contact.ContactID; }
            set { contact.ContactID = value; }
        }
        #endregion

        #region Constructor
        public Contact()
        {
            dbContext = new ZENTEVELEntities();
            contact = new ContactViewModel();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// This method gets the details of the contact whose ID is in contact.ContactID
        /// </summary>
        public void GetContactDetails()
        {
            try
            {
                contact = dbContext.Database.SqlQuery<ContactViewModel>("GetContactDetails @ContactID",
                    new SqlParameter("@ContactID", SqlDbType.Int) { Value = contact.ContactID }).FirstOrDefault();
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetContactDetails() method of Contact.cs", ex);
            }
        }

        /// <summary>
        /// This method returns the customer details text of a contact used in emails
        /// </summary>
        public static string GetCustomerDetailsText(int ContactID)
        {
            Contact objContact = new Contact();
            objContact.contact.ContactID = ContactID;
            objContact.GetContactDetails();
            return QuoteBLL.GetCustomerDetailsText(objContact.contact);
        }
        #endregion
    }
}
