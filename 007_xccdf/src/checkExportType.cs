namespace xccdf
{
    // This is the main class of this script. It contains all possible
    // elements and/or attributes of the checkExport type.
    
    public class checkExportType
    {
        #region !!! attribute fields !!!

        // Begin class attribute information

        protected string _export_name;
        /// <summary>
        /// The key written into the target's variable dictionary. A repeated name overwrites the
        /// earlier entry.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("export-name", DataType = "string")]
        public string export_name
        {
            get { return this._export_name; }
            set { this._export_name = value; }
        }

        protected string _value_id;
        /// <summary>
        /// Looked up in XCCDF_Cache. An unknown id, or a value item with no entries, exports
        /// nothing.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("value-id", DataType = "string")]
        public string value_id
        {
            get { return this._value_id; }
            set { this._value_id = value; }
        }

        // End class attribute information

        #endregion
    }
}
