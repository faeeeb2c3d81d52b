/*
 * Search criteria by category and subcategory, together with APMOBJECTTYPEID and APMOBJSTAGE
 * values.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class WebCatCategorySearch
    {
        public int APMOBJECTTYPEID { get; set; }
        public int APMOBJSTAGE { get; set; }
        public int CategoryID { get; set; }
        public int SubCategoryID { get; set; }
    }
}
