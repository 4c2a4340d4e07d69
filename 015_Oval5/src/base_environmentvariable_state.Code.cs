/*
 * Declares an empty base_environmentvariable_state class inside the nested environmentvariable
 * namespace.
 */
using Oval5.Items;

namespace Oval5
{
    namespace specifics.independent.environmentvariable
    {
        class base_environmentvariable_state
        {
        }
    }
}
