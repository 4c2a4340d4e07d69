/*
 * Supplies a fixed text value taken from the XML element content. GetVariableValue returns that
 * text, and ComputeValue wraps it as a single value flagged complete.
 */
using System.Xml.Serialization;
using Oval5.variables.LocalVariable.ComponentGroupTypes;
using static Oval5.OvalEnum;

namespace Oval5.variables.ComponentGroupTypes
{
    public class literalComponentType : ComponentGroup
    {
        protected string _text = null;

        #region XML Properties
        [XmlText()]
        public string text { get { return _text; } set { _text = value; } }
        #endregion

        public override string GetVariableValue(global::Common.Target.Target t)
        {
            return text;
        }

        public override ComponentValue ComputeValue(global::Common.Target.Target t)
        {
            ComponentValue result = new ComponentValue();
            result.eFlag = Flag.COMPLETE_FLAG;
            // A missing text is added as a null entry, so the value list always holds exactly one
            // element.
            result.Values.Add(this.text);
            return result;
        }
    }
}
