/*
 * One gallery image with its ID, image, name and alt text.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class SectionGalleryImage
    {
        public int ID { get; set; }
        public string Image { get; set; }
        public string ImageAltText { get; set; }
        public string ImageName { get; set; }
    }
}
