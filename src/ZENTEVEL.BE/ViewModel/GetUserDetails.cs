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
    }
}
