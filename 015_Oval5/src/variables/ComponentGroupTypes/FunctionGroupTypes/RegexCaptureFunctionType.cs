/*
 * Extracts, from each child value, the first capture of the first parenthesised group of the
 * configured pattern, matched case-insensitively. Values that do not match, and patterns without a
 * group, contribute nothing, so the output may hold fewer values than the input. GetVariableValue
 * returns an empty string.
 */
using System.Xml.Serialization;
using Oval5.variables.LocalVariable.ComponentGroupTypes;
using System.Text.RegularExpressions;

namespace Oval5.variables.ComponentGroupTypes.FunctionGroupTypes
{
    public class RegexCaptureFunctionType : FunctionGroup
    {
        string _pattern;

        #region XML Properties
        [XmlAttribute(DataType = "string")]
        public string pattern { get { return _pattern; } set { _pattern = value; } }
        #endregion

        public override string GetVariableValue(global::Common.Target.Target t)
        {
            return "";
        }

        public override ComponentValue ComputeValue(global::Common.Target.Target t)
        {
            ComponentValue returns = new ComponentValue();
            ComponentValue val;
            Regex rx;
            Match ma;
            CaptureCollection cc;
            Capture c;
            foreach (ComponentGroup component in this.lvComponents)
            {
                val = component.ComputeValue(t);
                foreach (string i in val.Values)
                {
                    // The pattern is rebuilt for every value, and an invalid pattern throws
                    // ArgumentException here.
                    rx = new Regex(_pattern, RegexOptions.IgnoreCase);
                    ma = rx.Match(i);
                    if (ma.Success)
                    {
                        // Only the first match is examined: pattern "v(\d+)" on "V12 v34" yields
                        // "12".
                        cc = ma.Groups[1].Captures;
                        if ((cc != null) && (cc.Count > 0))
                        {
                            c = cc[0];
                            returns.Values.Add(c.ToString());
                        }
                    }
                }
            }
            return returns;
        }
    }
}
