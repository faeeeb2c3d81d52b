/*
 * Wraps one attachment's file name for a sell-your-equipment request.
 */
namespace ZENTEVEL.BE
{
    public class SellYourEquipmentAttachement
    {
        public string AttachmentName { get; set; }
    }
}
