/*
 * Search criteria made of a StockOrKeyword text plus APMOBJECTTYPEID and APMOBJSTAGE.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class WebCatKeywordSearch
    {
        public int APMOBJECTTYPEID { get; set; }
        public int APMOBJSTAGE { get; set; }
        public string StockOrKeyword { get; set; }
    }
}
