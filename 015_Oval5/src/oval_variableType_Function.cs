using System.Xml.Serialization;

namespace Oval5
{
    public class FunctionGroup : ComponentGroup
    {
    }

    public class BeginFunctionType : FunctionGroup
    {
        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public override string GetVariableValue(pelsaTro.Common.Target t)
        {
            return "";
        }
    }

    public class ConcatFunctionType : FunctionGroup
    {
        /// <summary>
        /// Joins component values in order; for components yielding "HK" and "LM" the result is
        /// "HKLM". No components give an empty string.
        /// </summary>
        public override string GetVariableValue(pelsaTro.Common.Target t)
        {
            string val = "";
            foreach (local_variableType lv in lvComponents)
            {
                // A component yielding an empty string adds nothing, so failed lookups merge
                // silently into the result.
                val += lv.GetVariableValue(t);
            }
            return val;
        }
    }

    public class EndFunctionType : FunctionGroup
    {
        public override string GetVariableValue(pelsaTro.Common.Target t)
        {
            return "";
        }
    }

    public class EscapeRegexFunctionType : FunctionGroup
    {
        public override string GetVariableValue(pelsaTro.Common.Target t)
        {
            return "";
        }
    }

    public class SplitFunctionType : FunctionGroup
    {
        public override string GetVariableValue(pelsaTro.Common.Target t)
        {
            return "";
        }
    }

    public class SubstringFunctionType : FunctionGroup
    {
        public override string GetVariableValue(pelsaTro.Common.Target t)
        {
            return "";
        }
    }
}
