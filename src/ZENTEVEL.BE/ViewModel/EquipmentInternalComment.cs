/*
 * One internal comment on an item, keyed by APMOBJECTID, with its text and the writer's user name.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class EquipmentInternalComment
    {
        public string APMOBJECTID { get; set; }
        public string Comment { get; set; }
        public int EquipmentInternalCommentID { get; set; }
        public string UserName { get; set; }
    }
}
