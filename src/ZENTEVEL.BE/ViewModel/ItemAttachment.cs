/*
 * One file attached to an item: its name, its path and the item's APMOBJECTID.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class ItemAttachment
    {
        public string APMOBJECTID { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
    }
}
