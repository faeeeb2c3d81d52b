/*
 * Carries a user's ID, admin and all-menus flags, menu counts, and the parent and sub menu lists
 * used to build that user's menu.
 */
using System;
using System.Collections.Generic;

namespace ZENTEVEL.BE.ViewModel
{
    public class UserMenuBE
    {
        public bool IsAdminUserLoggedIn { get; set; }
        public bool IsAll { get; set; }
        public Guid UserID { get; set; }
        public List<MenuCount> objMenuCount { get; set; }
        public List<UserParentMenu> objParentMenuList { get; set; }
        public List<UserSubMenu> objSubtMenuList { get; set; }
    }
}
