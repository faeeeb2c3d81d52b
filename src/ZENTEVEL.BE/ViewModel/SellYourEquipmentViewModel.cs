/*
 * Gathers one sell-your-equipment request with its contact and one message. It also holds lists of
 * requests, messages, responses and attachments, with the attachments split into all, image and
 * other. Alongside these are send options, the combined attachment and customer information
 * strings, and success and error texts.
 */
using System.Collections.Generic;

namespace ZENTEVEL.BE.ViewModel
{
    public class SellYourEquipmentViewModel
    {
        /// <summary>
        /// Only the three single objects are created here. All six lists start null, so callers
        /// must assign them before adding to them or looping over them.
        /// </summary>
        public SellYourEquipmentViewModel()
        {
            objSellYourEquipmentBE = new SellYourEquipmentBE();
            objContact = new ContactViewModel();
            objSellYourEquipmentMessage = new SellYourEquipmentMessage();
        }

        public string AllAttachments { get; set; }
        public string CustomerInformation { get; set; }
        public string ErrorMessage { get; set; }
        public bool IncludeAttachments { get; set; }
        public bool SendSeparateEmail { get; set; }
        public string SetOptyIframe { get; set; }
        public string SuccessMessage { get; set; }
        public List<SellYourEquipmentBE> lstSellYourEquipment { get; set; }
        public List<SellYourEquipmentAttachement> lstSellYourEquipmentAttachement { get; set; }
        public List<SellYourEquipmentAttachement> lstSellYourEquipmentImageAttachement { get; set; }
        public List<SellYourEquipmentMessage> lstSellYourEquipmentMessage { get; set; }
        public List<SellYourEquipmentAttachement> lstSellYourEquipmentOtherAttachement { get; set; }
        public List<SellYourEquipmentResponse> lstSellYourEquipmentResponse { get; set; }
        public ContactViewModel objContact { get; set; }
        public SellYourEquipmentBE objSellYourEquipmentBE { get; set; }
        public SellYourEquipmentMessage objSellYourEquipmentMessage { get; set; }
    }
}
