/*
 * Adds the staff profile page's ID, title and description to every StaffProfile field.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class StaffProfileViewModel : ZENTEVEL.BE.Models.StaffProfile
    {
        public string StaffProfilePageDescription { get; set; }
        public int StaffProfilePageID { get; set; }
        public string StaffProfilePageTitle { get; set; }
    }
}
