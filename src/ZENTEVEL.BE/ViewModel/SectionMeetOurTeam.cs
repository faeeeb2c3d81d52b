/*
 * Names a meet-our-team section on a static page.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class SectionMeetOurTeam
    {
        public int StaticPageID { get; set; }
        public string StaticPageSectionName { get; set; }
    }
}
