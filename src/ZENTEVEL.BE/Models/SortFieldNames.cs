/*
 * Wraps one sort field name in a single Name property.
 */
namespace ZENTEVEL.BE.Models
{
    public class SortFieldNames
    {
        public string Name { get; set; }
    }
}
