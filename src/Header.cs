/*
 * Declares an empty internal class named Header with no members.
 */
namespace UIDrawingLibCS
{
    class Header
    {
    }
}
