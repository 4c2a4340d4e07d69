namespace xccdf
{
    using pelsaTro.Common;

    // This is the main class of this script. It contains all possible
    // elements and/or attributes of the facts type.
    
    public class factsType
    {
        #region !!! attribute fields !!!

        // Begin class attribute information

        protected string _name;
        /// <summary>
        /// The fact's name attribute. A null value leaves it out when writing.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("name", DataType = "string")]
        public string name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        protected XCCDFEnum.valType _valtype;

        /// <summary>
        /// Exposed as a string so the attribute carries the enum's string value rather than its
        /// member name.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "type", DataType = "string")]
        public string valtype
        {
            get
            {
                // STRING_VAL returns null, so the type attribute is left out when writing.
                if (_valtype == XCCDFEnum.valType.STRING_VAL)
                { return null; }
                return _valtype.GetStringValue();
            }
            set { this._valtype = (XCCDFEnum.valType)StringEnum.Parse(typeof(XCCDFEnum.valType), value, true); }
        }
        // End class attribute information

        #endregion

        #region !!! field declarations !!!

        // Begin class 'references' and 'values' declaration(s)

        protected string _text;
        /// <summary>
        /// The fact's value, carried as element text.
        /// </summary>
        [System.Xml.Serialization.XmlText]
        public string text
        {
            get { return this._text; }
            set { this._text = value; }
        }

        // End class declarations

        #endregion
    }
}
