/*
 * Pairs a CRM status ID with its display name.
 */
namespace ZENTEVEL.BE
{
    public class CRMStatusBE
    {
        public int CRMStatusID { get; set; }
        public string CRMStatusName { get; set; }
    }
}
