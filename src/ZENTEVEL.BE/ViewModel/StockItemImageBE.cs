/*
 * One image name for a stock item, keyed by APMOBJECTID, with an active flag.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class StockItemImageBE
    {
        public string APMOBJECTID { get; set; }
        public string ImageName { get; set; }
        public bool IsActive { get; set; }
    }
}
