/*
 * Describes, as XmlSerializer-mapped classes, the check structures a rule carries. A check names
 * its system, lists value exports, and holds inline content or references to external content
 * documents. complexCheckType nests checks and further complex checks to any depth, combining them
 * under an operator with optional negation. ruleType.Process reads check_export and
 * check_content_ref from these objects. It also builds new checkType and checkContentRefType
 * instances when it reports results.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using pelsaTro.Common;

namespace xccdf
{
    /// <summary>
    /// Pairs a cached value item's id with the name under which ruleType.Process exports that
    /// value's first text into the target's variable dictionary.
    /// </summary>
    public class checkExportType
    {
        protected string _value_id;
        protected string _export_name;

        [XmlAttribute("value-id", DataType = "string")]
        public string value_id
        {
            get
            {
                return this._value_id;
            }
            set
            {
                this._value_id = value;
            }
        }

        [XmlAttribute("export-name", DataType = "string")]
        public string export_name
        {
            get
            {
                return this._export_name;
            }
            set
            {
                this._export_name = value;
            }
        }
    }
    /// <summary>
    /// Points at an external content document by href and at one definition in it by name;
    /// ruleType.Process resolves href against the directory of the target's document path.
    /// </summary>
    public class checkContentRefType
    {
        protected string _href;
        protected string _name;

        [XmlAttribute("href", DataType = "string")]
        public string href
        {
            get
            {
                return this._href;
            }
            set
            {
                this._href = value;
            }
        }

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
    }
    /// <summary>
    /// Mirrors one check element: attributes for system, selector, id and xml:base, plus lists for
    /// its exports, inline content and content references.
    /// </summary>
    public class checkType
    {
        protected string _system;
        protected string _selector;
        protected string _id;
        protected string _base;

        /// <summary>
        /// With no name given, the attribute takes the property name, so this serializes as system;
        /// the same holds for id below.
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string system
        {
            get
            {
                return this._system;
            }
            set
            {
                this._system = value;
            }
        }

        [XmlAttribute("selector", DataType = "string")]
        public string selector
        {
            get
            {
                return this._selector;
            }
            set
            {
                this._selector = value;
            }
        }

        [XmlAttribute(DataType = "string")]
        public string id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        /// <summary>
        /// The attribute lives in the XML namespace, so it is written with the xml prefix as
        /// xml:base; the property name mybase plays no part in the XML.
        /// </summary>
        [XmlAttribute("base", DataType = "string", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string mybase
        {
            get
            {
                return this._base;
            }
            set
            {
                this._base = value;
            }
        }

        /// <summary>
        /// Each collection starts empty rather than null, so callers can iterate or Add without a
        /// null check; repeated elements of this name become one entry each, in document order.
        /// </summary>
        private List<checkExportType> _check_export = new List<checkExportType>();

        [XmlElement("check-export", typeof(checkExportType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<checkExportType> check_export
        {
            get
            {
                return this._check_export;
            }
            set
            {
                this._check_export = value;
            }
        }

        private List<checkContentType> _check_content = new List<checkContentType>();

        [XmlElement("check-content", typeof(checkContentType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<checkContentType> check_content
        {
            get
            {
                return this._check_content;
            }
            set
            {
                this._check_content = value;
            }
        }

        private List<checkContentRefType> _check_content_ref = new List<checkContentRefType>();

        [XmlElement("check-content-ref", typeof(checkContentRefType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<checkContentRefType> check_content_ref
        {
            get
            {
                return this._check_content_ref;
            }
            set
            {
                this._check_content_ref = value;
            }
        }
    }

    /// <summary>
    /// Keeps each child element of check-content as a raw XmlElement through XmlAnyElement, so
    /// content of any schema survives deserialization unparsed.
    /// </summary>
    public class checkContentType
    {

        private List<XmlElement> _any = new List<XmlElement>();

        [XmlAnyElement()]
        public List<XmlElement> any
        {
            get
            {
                return this._any;
            }
            set
            {
                this._any = value;
            }
        }
    }

    public class complexCheckType
    {
        protected XCCDFEnum.Operation _operation;
        protected bool _negate;

        [XmlAttribute(AttributeName = "operator", DataType = "string")]
        public string myoperation
        {
            get
            {
                // An operation still at UNKNOWN_OP yields null, which makes XmlSerializer leave
                // the operator attribute out; any other value is written as the string StringEnum
                // associates with it.
                return (_operation == XCCDFEnum.Operation.UNKNOWN_OP ) ? null : StringEnum.GetStringValue(_operation);
            }
            set
            {
                _operation = (XCCDFEnum.Operation)StringEnum.Parse(typeof(XCCDFEnum.Operation), value, true);
            }
        }


        [XmlAttribute("negate", DataType = "boolean")]
        public bool negate
        {
            get
            {
                return this._negate;
            }
            set
            {
                this._negate = value;
            }
        }

        private List<checkType> _check = new List<checkType>();

        [XmlElement("check", typeof(checkType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<checkType> check
        {
            get
            {
                return this._check;
            }
            set
            {
                this._check = value;
            }
        }

        private List<complexCheckType> _complex_check = new List<complexCheckType>();

        /// <summary>
        /// A list of its own type lets complex checks nest to any depth, each nested element
        /// becoming its own complexCheckType.
        /// </summary>
        [XmlElement("complex-check", typeof(complexCheckType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<complexCheckType> complex_check
        {
            get
            {
                return this._complex_check;
            }
            set
            {
                this._complex_check = value;
            }
        }
    }
}
