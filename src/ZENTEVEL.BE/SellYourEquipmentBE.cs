/*
 * One sell-your-equipment request for a contact: its description, time frame and an asking price
 * that may be null.
 */
namespace ZENTEVEL.BE
{
    public class SellYourEquipmentBE
    {
        public string SellTimeFrame { get; set; }
        public decimal? AskingPrice { get; set; }
        public int ContactID { get; set; }
        public string Description { get; set; }
        public int SellYourEquipmentID { get; set; }
    }
}
