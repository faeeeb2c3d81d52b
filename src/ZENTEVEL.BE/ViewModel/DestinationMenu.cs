/*
 * Wraps a single destination menu ID.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class DestinationMenu
    {
        public int DestinationMenuID { get; set; }
    }
}
