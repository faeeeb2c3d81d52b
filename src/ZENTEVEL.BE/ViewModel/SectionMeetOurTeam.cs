namespace ZENTEVEL.BE.ViewModel
{
    public class SectionMeetOurTeam
    {
        public int StaticPageID { get; set; }
    }
}
