/*
 * Holds a country's ID, name and display order, as Program prints them.
 */
namespace ZENTEVEL.BE
{
    public class Country
    {
        public int CountryID { get; set; }
        public string CountryName { get; set; }
        public int DisplayOrder { get; set; }
    }
}
