/*
 * Holds a user's profile details: names, title, email, phone, email signature, user name and Guid,
 * the salesman and disabled flags, and the last login and logout times as nullable DateTimes.
 */
using System;

namespace ZENTEVEL.BE.ViewModel
{
    public class GetUserDetails
    {
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Phone { get; set; }
        public string Title { get; set; }
        public string EmailSignature { get; set; }
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public bool IsActiveSalesman { get; set; }
        public bool DisableUser { get; set; }
        public DateTime? LastLoginDate { get; set; }
        public DateTime? LastLogoutDate { get; set; }
    }
}
