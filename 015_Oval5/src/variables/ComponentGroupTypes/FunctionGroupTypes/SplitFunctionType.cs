/*
 * Splits each value from the child components on the delimiter string and returns all pieces in
 * one flat list, keeping child and value order. GetVariableValue returns an empty string.
 */
using System;
using System.Xml.Serialization;
using Oval5.variables.LocalVariable.ComponentGroupTypes;

namespace Oval5.variables.ComponentGroupTypes.FunctionGroupTypes
{
    public class SplitFunctionType : FunctionGroup
    {
        string _delimiter;

        #region XML Properties
        [XmlAttribute(DataType = "string")]
        public string delimiter { get { return _delimiter; } set { _delimiter = value; } }
        #endregion

        public override string GetVariableValue(global::Common.Target.Target t)
        {
            return "";
        }

        public override ComponentValue ComputeValue(global::Common.Target.Target t)
        {
            ComponentValue returns = new ComponentValue();
            ComponentValue val;
            string[] parts;
            foreach (ComponentGroup component in this.lvComponents)
            {
                val = component.ComputeValue(t);
                foreach (string str in val.Values)
                {
                    // StringSplitOptions.None keeps empty pieces, so "a,,b" split on "," gives
                    // "a", "" and "b". A value without the delimiter passes through whole.
                    parts = str.Split(new string[] { _delimiter }, StringSplitOptions.None);
                    foreach (string part in parts)
                    {
                        returns.Values.Add(part);
                    }
                }
            }
            return returns;
        }
    }
}
