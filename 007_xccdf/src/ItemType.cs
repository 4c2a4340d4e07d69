/*
 * Holds the attributes and child elements that every XCCDF item shares, so XmlSerializer can map
 * them to and from XML, with each property backed by a field. Setting id also registers the item
 * in the shared XCCDF_Cache.xccdfItem dictionary under that id. That registry is how requires and
 * conflicts lookups, and the extends scan in XccdfDoc.load, find items by reference. List-valued
 * children start as empty lists, so an element that is missing from the XML leaves an empty list
 * rather than null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using pelsaTro.Common;

namespace xccdf
{
    public class ItemType
    {
        /// <summary>
        /// Backing field for id. Only assigning through the property registers the item in the
        /// cache; writing this field directly does not.
        /// </summary>
        protected string _id;
        [XmlAttribute(DataType = "string")]
        public string id
        {
            get
            {
                return _id;
            }
            set
            {
                // The field is updated before the cache check, so an item whose id duplicates a
                // registered one still reports its own id.
                _id = value;
                // Only the first item registered under an id is kept. Later items with the same id
                // are left out, so cache lookups by that id return the earlier item.
                if (!XCCDF_Cache.xccdfItem.ContainsKey(_id))
                {
                    XCCDF_Cache.xccdfItem.Add(_id, this);
                }
            }
        }
        protected string _cluster_id;
        [XmlAttribute("cluster-id", DataType = "string")]
        public string cluster_id
        {
            get
            {
                return _cluster_id;
            }
            set
            {
                _cluster_id = value;
            }
        }
        protected string _extends;
        [XmlAttribute("extends", DataType = "string")]
        public string extends
        {
            get
            {
                return _extends;
            }
            set
            {
                _extends = value;
            }
        }
        /// <summary>
        /// The XML attribute name abstract is a C# keyword, so the attribute name is given
        /// explicitly and the property uses another identifier.
        /// </summary>
        protected bool _abstract;
        [XmlAttribute("abstract", DataType = "boolean")]
        public bool myabstract
        {
            get
            {
                return _abstract;
            }
            set
            {
                _abstract = value;
            }
        }

        protected bool _hidden;
        [XmlAttribute("hidden", DataType = "boolean")]
        public bool hidden
        {
            get
            {
                return _hidden;
            }
            set
            {
                _hidden = value;
            }
        }

        protected bool _prohibitChanges;
        [XmlAttribute("prohibitChanges", DataType = "boolean")]
        public bool prohibitChanges
        {
            get
            {
                return _prohibitChanges;
            }
            set
            {
                _prohibitChanges = value;
            }
        }
        protected string _lang;
        /// <summary>
        /// Bound to the standard XML namespace, so this reads and writes xml:lang rather than an
        /// unqualified lang attribute.
        /// </summary>
        [XmlAttribute(DataType = "string", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string lang
        {
            get
            {
                return _lang;
            }
            set
            {
                _lang = value;
            }
        }
        /// <summary>
        /// Also in the XML namespace, mapping xml:base. The property name differs from the
        /// attribute name given here.
        /// </summary>
        protected string _base;
        [XmlAttribute("base", DataType = "string", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string mybase
        {
            get
            {
                return _base;
            }
            set
            {
                _base = value;
            }
        }
        private List<xccdf.types.statusType> _status = new List<xccdf.types.statusType>();
        [XmlElement("status", typeof(xccdf.types.statusType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.statusType> status
        {
            get
            {
                return this._status;
            }
            set
            {
                this._status = value;
            }
        }

        /// <summary>
        /// A single element, unlike the lists around it, so it stays null when the XML has no
        /// version element.
        /// </summary>
        private xccdf.types.versionType _version;
        [System.Xml.Serialization.XmlElementAttribute("version", typeof(xccdf.types.versionType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public xccdf.types.versionType version
        {
            get
            {
                return this._version;
            }
            set
            {
                this._version = value;
            }
        }

        private List<xccdf.types.textWithSubType> _title = new List<xccdf.types.textWithSubType>();
        [System.Xml.Serialization.XmlElementAttribute("title", typeof(xccdf.types.textWithSubType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.textWithSubType> title
        {
            get
            {
                return this._title;
            }
            set
            {
                this._title = value;
            }
        }

        private List<xccdf.types.htmlTextWithSubType> _description = new List<xccdf.types.htmlTextWithSubType>();
        [System.Xml.Serialization.XmlElementAttribute("description", typeof(xccdf.types.htmlTextWithSubType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.htmlTextWithSubType> description
        {
            get
            {
                return this._description;
            }
            set
            {
                this._description = value;
            }
        }

        private List<xccdf.types.warningType> _warning = new List<xccdf.types.warningType>();
        [System.Xml.Serialization.XmlElementAttribute("warning", typeof(xccdf.types.warningType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.warningType> warning
        {
            get
            {
                return this._warning;
            }
            set
            {
                this._warning = value;
            }
        }

        private List<xccdf.types.textType> _question = new List<xccdf.types.textType>();
        [System.Xml.Serialization.XmlElementAttribute("question", typeof(xccdf.types.textType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.textType> question
        {
            get
            {
                return this._question;
            }
            set
            {
                this._question = value;
            }
        }

        private List<xccdf.types.referenceType> _reference = new List<xccdf.types.referenceType>();
        [System.Xml.Serialization.XmlElementAttribute("reference", typeof(xccdf.types.referenceType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.referenceType> reference
        {
            get
            {
                return this._reference;
            }
            set
            {
                this._reference = value;
            }
        }
        protected string _text;
        /// <summary>
        /// XmlText maps the element's character content, rather than an attribute or a child
        /// element, to this property.
        /// </summary>
        [XmlText]
        public string text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create items while reading
        /// XML.
        /// </summary>
        public ItemType()
        {

        }
    }
}
