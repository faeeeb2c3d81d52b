/*
 * Links one menu ID to one user Guid under its own row ID.
 */
using System;

namespace ZENTEVEL.BE
{
    public class UserMenuDetail
    {
        public int UserMenuDetailID { get; set; }
        public int MenuID { get; set; }
        public Guid UserID { get; set; }
    }
}
