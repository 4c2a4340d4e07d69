/*
 * Declares an empty base_environmentvariable_object class in the Oval5 namespace, with no members
 * or behavior.
 */
using pelsaTro.Common;

using Oval5.Behaviors.FileBehaviors;
using Oval5.Items;
using Oval5.specifics.independent.environmentvariable;
using Oval5.specifics.independent;
using Oval5.Utility;

namespace Oval5
{
    using global::Common.Target;
    class base_environmentvariable_object
    {

    }
}
