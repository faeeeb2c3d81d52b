/*
 * Holds a salesman's user Guid, name and email.
 */
using System;

namespace ZENTEVEL.BE.Models
{
    public class Salesman
    {
        public Guid UserID { get; set; }
        public string SalesmanName { get; set; }
        public string Email { get; set; }
    }
}
