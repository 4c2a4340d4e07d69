/*
 * Holds a variable's id as an attribute and its value as element text, both as plain strings with
 * no conversion.
 */
using System.Xml.Serialization;
using pelsaTro.Common;

namespace Oval5.sc
{
    public class sc_variable_valueType
    {
        protected string _text;
        private string _variable_id;

        [XmlAttribute(DataType = "string")]
        public string variable_id
        {
            get { return _variable_id; }
            set { _variable_id = value; }
        }
        [XmlText]
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }
    }
}
