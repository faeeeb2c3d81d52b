/*
 * Search criteria made of a PurchasedBefore number plus APMOBJECTTYPEID and APMOBJSTAGE values.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class WebCatRecentPurchaseSearch
    {
        public int APMOBJECTTYPEID { get; set; }
        public int APMOBJSTAGE { get; set; }
        public int PurchasedBefore { get; set; }
    }
}
