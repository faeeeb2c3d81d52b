/*
 * Holds a top-level menu's ID, its name, and whether it is selected.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class UserParentMenu
    {
        public int MenuID { get; set; }
        public string MenuName { get; set; }
        public bool IsSelected { get; set; }
    }
}
