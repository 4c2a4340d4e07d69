namespace xccdf
{
    // This is the main class of this script. It contains all possible
    // elements and/or attributes of the HrefString type.
    
    public class HrefStringType
    {
        #region !!! attribute fields !!!

        // Begin class attribute information

        protected string _href;
        /// <summary>
        /// Serialized as an unqualified href attribute. A null value leaves the attribute out when
        /// writing.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("href", DataType = "string")]
        public string href
        {
            get { return this._href; }
            set { this._href = value; }
        }

        // End class attribute information

        #endregion

        #region !!! field declarations !!!

        // Begin class 'references' and 'values' declaration(s)

        protected string _text;
        /// <summary>
        /// XmlText maps the element's character content here. An element with no text reads back as
        /// null.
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
