/*
 * Pairs an object status ID with its name.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class ObjectStatus
    {
        public int ObjectStatusID { get; set; }
        public string Name { get; set; }
    }
}
