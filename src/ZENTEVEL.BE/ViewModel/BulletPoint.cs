/*
 * One bullet point's ID and text, tied to an item by APMOBJECTID.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class BulletPoint
    {
        public string APMOBJECTID { get; set; }
        public int BulletID { get; set; }
        public string Detail { get; set; }
    }
}
