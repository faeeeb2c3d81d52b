/*
 * Holds one staff member's profile: name, designation, email, image, description, the three SEO
 * texts and an int active flag. StaffProfileViewModel extends it with page fields.
 */
namespace ZENTEVEL.BE.Models
{
    public class StaffProfile
    {
        public string Description { get; set; }
        public string Designation { get; set; }
        public string Email { get; set; }
        public string Image { get; set; }
        public int IsActive { get; set; }
        public string Name { get; set; }
        public string SEOMetaDescription { get; set; }
        public string SEOMetaKeyWords { get; set; }
        public string SEOTitle { get; set; }
        public int StaffProfileID { get; set; }
    }
}
