/*
 * Marks components that transform their children's values; adds no members.
 */
namespace Oval5.variables.LocalVariable.ComponentGroupTypes
{
    public abstract class FunctionGroup : ComponentGroup
    {
    }
}
