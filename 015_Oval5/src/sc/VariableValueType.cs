/*
 * Records the value a variable had during collection: the variable_id attribute names the variable
 * and the value becomes the element's text, in the system-characteristics namespace.
 */
using System.Xml.Serialization;

namespace Oval5.variables
{
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
    public class VariableValueType
    {
        private string valueField;
        private string variable_idField;

        [XmlAttribute]
        public string variable_id
        {
            get { return this.variable_idField; }
            set { this.variable_idField = value; }
        }

        [XmlText]
        public string Value
        {
            get { return this.valueField; }
            set { this.valueField = value; }
        }
    }
}
