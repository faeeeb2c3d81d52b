/*
 * A sell-your-equipment message: name, subject, body, CC and BCC addresses and the Guid of its
 * user.
 */
using System;

namespace ZENTEVEL.BE
{
    public class SellYourEquipmentMessage
    {
        public string BCCEmail { get; set; }
        public string CCEmail { get; set; }
        public string Message { get; set; }
        public string Name { get; set; }
        public int SellYourEquipmentMessageID { get; set; }
        public string Subject { get; set; }
        public Guid UserID { get; set; }
    }
}
