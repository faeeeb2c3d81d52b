/*
 * Declares an empty public business-logic class with no members.
 */
using ZENTEVEL.BE;

namespace ZENTEVEL.BLL
{
    public class LanguageBLL
    {
    }
}
