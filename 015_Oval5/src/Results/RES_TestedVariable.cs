/*
 * Pairs a variable id attribute with the variable's value, written as the element's text.
 */
using System;
using System.Xml.Serialization;

namespace Oval5.Results
{
    [Serializable]
    [XmlType]
    public class RES_TestedVariable
    {
        [XmlAttribute("variable_id", DataType = "string")]
        public string Id { get; set; }

        [XmlText]
        public string Value { get; set; }
    }
}
