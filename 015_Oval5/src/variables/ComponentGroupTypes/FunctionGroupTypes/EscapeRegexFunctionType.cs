/*
 * Escapes regular-expression metacharacters in every value produced by the child components and
 * flattens all children into one list; GetVariableValue returns an empty string.
 */
using System.Xml.Serialization;
using Oval5.variables.LocalVariable.ComponentGroupTypes;
using System.Text.RegularExpressions;

namespace Oval5.variables.ComponentGroupTypes.FunctionGroupTypes
{
    public class EscapeRegexFunctionType : FunctionGroup
    {
        public override string GetVariableValue(global::Common.Target.Target t)
        {
            return "";
        }

        public override ComponentValue ComputeValue(global::Common.Target.Target t)
        {
            ComponentValue returns = new ComponentValue();
            ComponentValue val;
            foreach (ComponentGroup component in this.lvComponents)
            {
                val = component.ComputeValue(t);
                foreach (string i in val.Values)
                {
                    // Regex.Escape turns "a.b*" into "a\.b\*", so the value matches literally when
                    // it is later used as a pattern.
                    returns.Values.Add(Regex.Escape(i));
                }
            }
            return returns;
        }
    }
}
