/*
 * Concatenates the values of the child components in order, producing every combination when
 * children hold several values. GetVariableValue joins the single-string values of all children.
 * ComputeValue recurses through processComponents, which builds the suffix set from the tail first
 * and then puts each value of the current component in front of it.
 */
using System.Xml.Serialization;
using Oval5.variables.LocalVariable.ComponentGroupTypes;
using static Oval5.OvalEnum;
using System.Collections.Generic;
using Oval5.Utility;

namespace Oval5.variables.ComponentGroupTypes.FunctionGroupTypes
{
    public class ConcatFunctionType : FunctionGroup
    {
        public override string GetVariableValue(global::Common.Target.Target t)
        {
            string returns = "";
            foreach (ComponentGroup element in this.lvComponents)
            {
                returns += element.GetVariableValue(t);
            }
            return returns;
        }

        public override ComponentValue ComputeValue(global::Common.Target.Target t)
        {
            return processComponents(0, t);
        }

        /// <summary>
        /// Requires at least one child, since with an empty list the base case index Count-1 is
        /// never reached. Children {"a","b"} and {"1","2"} give "a1","a2","b1","b2"; the last child
        /// is evaluated first.
        /// </summary>
        private ComponentValue processComponents(int index, global::Common.Target.Target t)
        {
            ComponentValue returns;
            if (index == (this.lvComponents.Count - 1))
            {
                returns = this.lvComponents[index].ComputeValue(t);
                return returns;
            }
            else
            {
                ComponentValue val1 = processComponents(index + 1, t);
                ComponentValue val2 = this.lvComponents[index].ComputeValue(t);
                List<Flag> flags = new List<Flag>();
                flags.Add(val1.eFlag);
                flags.Add(val2.eFlag);
                ComponentValue combinedVal = new ComponentValue();
                // The combined flag merges this component's flag with that of the already combined
                // tail.
                combinedVal.eFlag = Utility.Utility.CombineFlags(flags);
                foreach (string val2Str in val2.Values)
                {
                    foreach (string val1Str in val1.Values)
                    {
                        combinedVal.Values.Add(val2Str + val1Str);
                    }
                }
                return combinedVal;
            }

        }
    }
}
