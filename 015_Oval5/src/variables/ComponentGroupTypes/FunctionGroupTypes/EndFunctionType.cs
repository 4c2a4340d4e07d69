/*
 * Makes every value from the child components end with the configured character string, appending
 * it only where it is missing. Values from all children are flattened in order, and
 * GetVariableValue always returns an empty string.
 */
using System;
using System.Xml.Serialization;
using Oval5.variables.LocalVariable.ComponentGroupTypes;

namespace Oval5.variables.ComponentGroupTypes.FunctionGroupTypes
{
    public class EndFunctionType: FunctionGroup
    {
        string _character;

        #region XML Properties
        [XmlAttribute(DataType = "string")]
        public string character { get { return _character; } set { _character = value; } }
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
                    // With character ";", "a;" stays as it is and "a" becomes "a;".
                    // EndsWith(string) compares using the current culture.
                    if (i.EndsWith(character))
                    {
                        returns.Values.Add(i);
                    }
                    else
                    {
                        returns.Values.Add(i + character);
                    }
                }
            }
            return returns;
        }
    }
}
