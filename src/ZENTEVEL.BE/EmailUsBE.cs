/*
 * Holds one email-us message: the sender's name, email and comments, its status and contact ID,
 * and a user Guid that may be null.
 */
using System;

namespace ZENTEVEL.BE
{
    public class EmailUsBE
    {
        public int EmailUsID { get; set; }
        public int ContactID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Comments { get; set; }
        public int Status { get; set; }
        public Guid? UserID { get; set; }
    }
}
