/*
 * Holds a salesman's name and image for a contact.
 */
namespace ZENTEVEL.BE.Models
{
    public class SalesManDetailsForContact
    {
        public string Image { get; set; }
        public string SalesmanName { get; set; }
    }
}
