using System.Collections.Generic;
using System.Xml.Serialization;

namespace Oval5
{
    /// <summary>
    /// The title or summary of this OVAL definition
    /// </summary>
    public class Metadata
    {
        /// <summary>
        /// The title or summary of this OVAL definition 
        /// </summary>
        private string _title;

        /// <summary>
        /// The title or summary of this OVAL definition 
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("title", typeof(string), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public string title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        /// <summary>
        /// Longer description defining the vulnerability of configuration represented by this OVAL definition 
        /// </summary>
        private string _description;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("description", typeof(string), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public string description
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

        /// <summary>
        /// Specification of the affected platforms and products to which this OVAL definition applies 
        /// </summary>
        private List<AffectedType> _affected = null;

        /// <summary>
        /// Specification of the affected platforms and products to which this OVAL definition applies 
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("affected", typeof(AffectedType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public AffectedType[] affected
        {
            get
            {
                if (_affected == null)
                    _affected = new List<AffectedType>();

                // Returns a copy of the list, so adding to the array does not add an affected
                // entry.
                return _affected.ToArray();
            }
            // Appends to what is already stored and ignores null; assigning twice leaves duplicate
            // entries.
            set
            {
                if (value != null)
                {
                    if (_affected == null)
                        _affected = new List<AffectedType>();

                    _affected.AddRange(value); 
                }
            }
        }

        /// <summary>
        /// Same pattern as affected: the getter returns a copy, and the setter appends and ignores
        /// null.
        /// </summary>
        private List<ReferenceType> _reference = null;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("reference", typeof(ReferenceType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public ReferenceType[] reference
        {
            get
            {
                if (_reference == null)
                    _reference = new List<ReferenceType>();

                return _reference.ToArray();
            }
            set
            {
                if (value != null)
                {
                    if (_reference == null)
                        _reference = new List<ReferenceType>();

                    _reference.AddRange(value); 
                }
            }
        }

        /// <summary>
        /// XmlAnyElement collects child elements that match no other member, so unrecognised
        /// metadata is kept and written back out on serialization.
        /// </summary>
        private List<System.Xml.XmlElement> _any = null;
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] any
        {
            get
            {
                if (_any == null)
                    _any = new List<System.Xml.XmlElement>();

                return _any.ToArray();
            }
            // Appends rather than replaces, so repeated assignment accumulates elements.
            set
            {
                if (value != null)
                {
                    if (_any == null)
                        _any = new List<System.Xml.XmlElement>();

                    _any.AddRange(value); 
                }
            }
        }
    } 
}
