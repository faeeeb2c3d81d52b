/*
 * Holds a submenu's ID, name and URL, tied to its parent menu through ParentMenuID.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class UserSubMenu
    {
        public int MenuID { get; set; }
        public int ParentMenuID { get; set; }
        public string MenuName { get; set; }
        public string MenuURL { get; set; }
    }
}
