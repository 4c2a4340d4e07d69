/*
 * Maps the target-facts element of a test result: a list of facts, each with a name, a type
 * attribute backed by the valType enum, and text content.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using pelsaTro.Common;

namespace xccdf
{
    public class target_factsType
    {
        /// <summary>
        /// Starts empty, so a target-facts element with no facts still has a list to iterate.
        /// </summary>
        private List<factsType> _fact = new List<factsType>();

        [XmlElement("fact", typeof(factsType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<factsType> fact
        {
            get
            {
                return this._fact;
            }
            set
            {
                this._fact = value;
            }
        }
    }

    public class factsType
    {
        protected string _name;
        protected XCCDFEnum.valType _valtype;
        protected string _text;

        [XmlAttribute("name", DataType = "string")]
        public string name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        [XmlAttribute(AttributeName = "type", DataType = "string")]
        public string valtype
        {
            get
            {
                // An unknown type becomes null so XmlSerializer omits the attribute; other members
                // are written as their StringEnum string.
                return (_valtype == XCCDFEnum.valType.UNKNOWN_TYPE) ? null : StringEnum.GetStringValue(_valtype);
            }
            set
            {
                _valtype = (XCCDFEnum.valType)StringEnum.Parse(typeof(XCCDFEnum.valType), value, true);
            }
        }


        [XmlText()]
        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }
    }
}
