/*
 * Holds an account's ID, name and website URL, with Guid IDs of who created and last updated it
 * and the source strings.
 */
using System;

namespace ZENTEVEL.BE
{
    public class AccountBE
    {
        public int AccountID { get; set; }
        public Guid CreatedBy { get; set; }
        public string CreatedFrom { get; set; }
        public string LastChangedSource { get; set; }
        public string Name { get; set; }
        public Guid UpdatedBy { get; set; }
        public string WebSiteURL { get; set; }
    }
}
