/*
 * Pairs the full list of parent menus with one user's details.
 */
using System.Collections.Generic;

namespace ZENTEVEL.BE.ViewModel
{
    public class UpdateUserDetails
    {
        public List<UserParentMenu> AllMenuList { get; set; }
        public GetUserDetails objUserDetails { get; set; }
    }
}
