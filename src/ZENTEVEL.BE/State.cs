/*
 * Holds a state's ID, name and display order, as Country does.
 */
namespace ZENTEVEL.BE
{
    public class State
    {
        public int DisplayOrder { get; set; }
        public string Name { get; set; }
        public int StateID { get; set; }
    }
}
