/*
 * An item's specification: a nullable ID and option ID, a text value, a control type and an
 * options list.
 */
using System.Collections.Generic;

namespace ZENTEVEL.BE.ViewModel
{
    public class Specification
    {
        public string ControlType { get; set; }
        public int? ID { get; set; }
        public int? OptionID { get; set; }
        public List<ItemSpecificationOption> Options { get; set; }
        public string Value { get; set; }
    }
}
