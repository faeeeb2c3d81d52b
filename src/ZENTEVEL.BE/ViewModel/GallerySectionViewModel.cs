/*
 * Pairs a gallery section with one gallery image, and the constructor creates both so neither
 * starts null.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class GallerySectionViewModel
    {
        public GallerySectionViewModel()
        {
            GalleryDetail = new SectionGallery();
            GalleryImageDetails = new SectionGalleryImage();
        }

        public SectionGallery GalleryDetail { get; set; }
        public SectionGalleryImage GalleryImageDetails { get; set; }
    }
}
