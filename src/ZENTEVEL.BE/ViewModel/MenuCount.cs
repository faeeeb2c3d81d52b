/*
 * Pairs a menu name with a count.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class MenuCount
    {
        public string MenuName { get; set; }
        public int Count { get; set; }
    }
}
