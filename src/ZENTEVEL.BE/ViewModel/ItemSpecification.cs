/*
 * A specification's ID, name and an int type code.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class ItemSpecification
    {
        public int ItemSpecificationID { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
    }
}
