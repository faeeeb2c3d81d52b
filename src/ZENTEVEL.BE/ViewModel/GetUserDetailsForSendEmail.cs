/*
 * Holds an email address and a user name as two settable strings.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class GetUserDetailsForSendEmail
    {
        public string Email { get; set; }
        public string UserName { get; set; }
    }
}
