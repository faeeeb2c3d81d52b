/*
 * Extends ItemSpecification with one option's ID and name.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class ItemSpecificationOption : ItemSpecification
    {
        public int ItemSpecificationOptionID { get; set; }
        public string OptionName { get; set; }
    }
}
