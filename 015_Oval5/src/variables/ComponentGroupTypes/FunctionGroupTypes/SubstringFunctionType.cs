/*
 * Takes a substring of each child value from a one-based start and a length, clamping both to the
 * string so no value is out of range. GetVariableValue returns an empty string.
 */
using System.Xml.Serialization;
using Oval5.variables.LocalVariable.ComponentGroupTypes;

namespace Oval5.variables.ComponentGroupTypes.FunctionGroupTypes
{
    public class SubstringFunctionType : FunctionGroup
    {
        int _substring_start;
        int _substring_length;

        #region XML Properties
        [XmlAttribute(DataType = "int")]
        public int substring_start { get { return _substring_start; } set { _substring_start = value; } }
        [XmlAttribute(DataType = "int")]
        public int substring_length { get { return _substring_length; } set { _substring_length = value; } }
        #endregion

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
                    // The one-based start becomes a zero-based index clamped to 0..Length. A start
                    // of 0 or 1 both mean index 0, and a start past the end yields an empty
                    // string.
                    int start = System.Math.Min(System.Math.Max(_substring_start - 1, 0), i.Length);
                    // A negative length takes the rest of the string; any other length is capped
                    // at the characters left. On "abcdef", start 3 with length 2 gives "cd", and
                    // start 3 with length -1 gives "cdef".
                    returns.Values.Add(i.Substring(start, _substring_length < 0 ? i.Length - start : System.Math.Min(_substring_length, i.Length - start)));
                }
            }
            return returns;
        }
    }
}
