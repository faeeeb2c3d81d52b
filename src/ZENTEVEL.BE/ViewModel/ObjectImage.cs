/*
 * One image name for an item, with a nullable image ID.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class ObjectImage
    {
        public string APMOBJECTID { get; set; }
        public string ImageName { get; set; }
        public int? ObjectImageID { get; set; }
    }
}
