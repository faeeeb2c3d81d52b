/*
 * Holds a user's GUID key, user name, first and last name, and email address.
 */
using System;

namespace ZENTEVEL.BE.ViewModel
{
    public class Users
    {
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
    }
}
