namespace xccdf
{
    // This is the main class of this script. It contains all possible
    // elements and/or attributes of the checkContentRef type.
    
    public class checkContentRefType
    {
        #region !!! attribute fields !!!

        // Begin class attribute information

        protected string _href;
        /// <summary>
        /// ruleType resolves this against the benchmark's folder. It also writes a bare results
        /// file name here for each result.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("href", DataType = "string")]
        public string href
        {
            get { return this._href; }
            set { this._href = value; }
        }

        protected string _name;
        /// <summary>
        /// The definition to evaluate inside the referenced document. ruleType passes it to
        /// process_definition.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("name", DataType = "string")]
        public string name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        // End class attribute information

        #endregion
    }
}
