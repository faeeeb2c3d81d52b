/*
 * Pairs an APMOBJECTTYPEID with its name, and ItemDetails holds a list of these.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class APMOBJECTTYPE
    {
        public int APMOBJECTTYPEID { get; set; }
        public string Name { get; set; }
    }
}
