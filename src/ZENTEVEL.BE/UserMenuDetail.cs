using System;

namespace ZENTEVEL.BE
{
    public class UserMenuDetail
    {
        public int MenuID { get; set; }
        public Guid UserID { get; set; }
    }
}
