namespace xccdf
{
    // This is the main class of this script. It contains all possible
    // elements and/or attributes of the score type.
    
    public class scoreType
    {
        #region !!! attribute fields !!!

        // Begin class attribute information

        protected decimal _maximum;
        /// <summary>
        /// Read and written as xs:decimal. A missing attribute reads as 0.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("maximum", DataType = "decimal")]
        public decimal maximum
        {
            get { return this._maximum; }
            set { this._maximum = value; }
        }

        protected string _system;
        [System.Xml.Serialization.XmlAttribute("system", DataType = "string")]
        public string system
        {
            get { return this._system; }
            set { this._system = value; }
        }

        // End class attribute information

        #endregion

        #region !!! field declarations !!!

        // Begin class 'references' and 'values' declaration(s)

        protected decimal _score;
        /// <summary>
        /// The score travels as element text. The invariant culture keeps '.' as the decimal mark,
        /// so 87.5 reads and writes as 87.5 on machines that use a comma. Non-numeric or null text
        /// makes decimal.Parse throw.
        /// </summary>
        [System.Xml.Serialization.XmlText]
        public string score
        {
            get { return this._score.ToString(System.Globalization.CultureInfo.InvariantCulture); }
            set { this._score = decimal.Parse(value, System.Globalization.CultureInfo.InvariantCulture); }
        }

        // End class declarations

        #endregion
    }
}
