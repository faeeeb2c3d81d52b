/*
 * Holds the staff profile page's ID, title and description, which StaffProfileViewModel also
 * carries.
 */
namespace ZENTEVEL.BE.Models
{
    public class StaffProfilePage
    {
        public int StaffProfilePageID { get; set; }
        public string StaffProfilePageTitle { get; set; }
        public string StaffProfilePageDescription { get; set; }
    }
}
