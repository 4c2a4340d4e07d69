/*
 * Maps a complex-check element: a negate flag, an operator, and lists of plain and nested complex
 * checks. Because of the nesting, checks can form a tree of any depth.
 */
namespace xccdf
{
    using pelsaTro.Common;
    using System.Collections.Generic;

    // This is the main class of this script. It contains all possible
    // elements and/or attributes of the complexCheck type.
    
    public class complexCheckType
    {
        #region !!! attribute fields !!!

        // Begin class attribute information

        protected bool _negate;
        [System.Xml.Serialization.XmlAttribute("negate", DataType = "boolean")]
        public bool negate
        {
            get { return this._negate; }
            set { this._negate = value; }
        }

        /// <summary>
        /// The operator is stored as an enum and exposed to XmlSerializer as a string through
        /// myoperation, converted by StringEnum in both directions.
        /// </summary>
        protected XCCDFEnum.Operation _operation;
        [System.Xml.Serialization.XmlAttribute(AttributeName = "operator", DataType = "string")]
        public string myoperation
        {
            get
            {
                // OR yields null, and XmlSerializer writes no attribute for a null string, so OR
                // is left implicit in the output.
                if (_operation == XCCDFEnum.Operation.OR)
                { return null; }
                return _operation.GetStringValue();
            }
            // What happens with a string that matches no enum value is decided by
            // StringEnum.Parse, not here.
            set { this._operation = (XCCDFEnum.Operation)StringEnum.Parse(typeof(XCCDFEnum.Operation), value, true); }
        }

        // End class attribute information

        #endregion

        #region !!! field declarations !!!

        // Begin class 'references' and 'values' declaration(s)

        private System.Collections.Generic.List<checkType> _check = new System.Collections.Generic.List<checkType>();
        [System.Xml.Serialization.XmlElement("check", typeof(checkType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<checkType> check
        {
            get { return _check; }
            set { this._check = value; }
        }

        private System.Collections.Generic.List<complexCheckType> _complex_check = new System.Collections.Generic.List<complexCheckType>();
        /// <summary>
        /// A complexCheckType can hold further complexCheckType children, each read and written
        /// through this same class.
        /// </summary>
        [System.Xml.Serialization.XmlElement("complex-check", typeof(complexCheckType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<complexCheckType> complex_check
        {
            get { return _complex_check; }
            set { this._complex_check = value; }
        }

        // End class declarations

        #endregion
    }
}
