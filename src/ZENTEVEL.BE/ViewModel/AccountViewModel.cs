/*
 * An empty class that declares no members and carries no data.
 */
namespace ZENTEVEL.BE.ViewModel
{
    public class AccountViewModel
    {

    }
}
