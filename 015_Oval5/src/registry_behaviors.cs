/*
 * Declares registry_behaviors as behaviortype with nothing added or changed.
 */
namespace Oval5
{
    public class registry_behaviors : behaviortype
    {
    }
}
