/*
 * An empty class with no members in the Engine namespace.
 */
namespace Engine
{
    class UnusedHelper
    {
    }
}
