/*
 * One video library entry: title, description and link, with bool enable and deleted flags.
 */
namespace ZENTEVEL.BE.Models
{
    public class VideoLibrary
    {
        public string Description { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsEnable { get; set; }
        public string Link { get; set; }
        public string Title { get; set; }
        public int VideoLibraryID { get; set; }
    }
}
