/*
 * Holds a contact's ID, names, email and company, a subset of ContactViewModel's fields.
 */
namespace ZENTEVEL.BE.Models
{
    public class Contact
    {
        public int ContactID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Company { get; set; }
    }
}
