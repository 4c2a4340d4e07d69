/*
 * Represents a variable whose value is fixed by the XML value element. It is flagged resolved on
 * construction. Its overrides return an empty string, a null operator and an empty list, and none
 * of them reads value.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Oval5.variables
{
    public class constant_variableType : oval_variableType
    {
        private string _value;

        #region XML Properties
        [XmlElement("value", typeof(string),
            Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public string value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
        #endregion

        public constant_variableType()
        {
            // Setting the flag here covers every instance, including those built by XmlSerializer,
            // which calls this parameterless constructor.
            resolved = true;
        }

        public override string GetVariableValue(global::Common.Target.Target t)
        {
            return "";
        }
        public override string GetVariableOperator(global::Common.Target.Target t)
        {
            return null;
        }

        public override List<VariableValueType> GetVariableValues(global::Common.Target.Target t)
        {
            return new List<VariableValueType>();
        }
    }
}
