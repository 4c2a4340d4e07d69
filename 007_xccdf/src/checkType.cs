/*
 * Describes one check element of an XCCDF rule for XmlSerializer: four attributes and three lists
 * of child elements, each kept in a backing field that its property hands out directly. In
 * ruleType.Process, a check's export list is applied to the target first, and its content
 * references are evaluated after that. Process also builds a new checkType for each rule-result,
 * carrying only the system and one content reference that points at the results file.
 */
namespace xccdf
{
    using System.Collections.Generic;

    // This is the main class of this script. It contains all possible
    // elements and/or attributes of the check type.
    
    public class checkType
    {
        #region !!! attribute fields !!!

        // Begin class attribute information

        protected string _base;
        /// <summary>
        /// Placing the attribute in the XML namespace makes it read and written as xml:base. The
        /// property is named mybase because base is a C# keyword.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("base", DataType = "string", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string mybase
        {
            get { return this._base; }
            set { this._base = value; }
        }

        protected string _id;
        /// <summary>
        /// With no name given, the attribute takes the property's name, id; the same holds for
        /// system below.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(DataType = "string")]
        public string id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        protected string _selector;
        [System.Xml.Serialization.XmlAttribute("selector", DataType = "string")]
        public string selector
        {
            get { return this._selector; }
            set { this._selector = value; }
        }

        protected string _system;
        [System.Xml.Serialization.XmlAttribute(DataType = "string")]
        public string system
        {
            get { return this._system; }
            set { this._system = value; }
        }

        // End class attribute information

        #endregion

        #region !!! field declarations !!!

        // Begin class 'references' and 'values' declaration(s)

        private System.Collections.Generic.List<checkContentType> _check_content = new System.Collections.Generic.List<checkContentType>();
        /// <summary>
        /// The three lists start empty, so code that builds a check, such as the one
        /// ruleType.Process adds to a rule result, can Add to them without creating them first.
        /// </summary>
        [System.Xml.Serialization.XmlElement("check-content", typeof(checkContentType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<checkContentType> check_content
        {
            get { return _check_content; }
            set { this._check_content = value; }
        }

        private System.Collections.Generic.List<checkContentRefType> _check_content_ref = new System.Collections.Generic.List<checkContentRefType>();
        [System.Xml.Serialization.XmlElement("check-content-ref", typeof(checkContentRefType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<checkContentRefType> check_content_ref
        {
            get { return _check_content_ref; }
            set { this._check_content_ref = value; }
        }

        private System.Collections.Generic.List<checkExportType> _check_export = new System.Collections.Generic.List<checkExportType>();
        [System.Xml.Serialization.XmlElement("check-export", typeof(checkExportType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<checkExportType> check_export
        {
            get { return _check_export; }
            set { this._check_export = value; }
        }


        // End class declarations



        #endregion
    }
}
