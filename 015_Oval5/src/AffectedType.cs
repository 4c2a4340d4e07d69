using System.Collections.Generic;
using System.Xml.Serialization;

namespace Oval5
{
    /// <summary>
    /// The family for which the definition is written. (windows, unix, etc.) Value must match the family attribute of the associated system.
    /// </summary>
    public class AffectedType
    {
        /// <summary>
        /// The family for which the definition is written. (windows, unix, etc.) Value must match the family attribute of the associated system.
        /// </summary>
        [XmlIgnore]
        public OvalEnum.Family _family;
        /// <summary>
        /// The enum field is what the code reads; this string form exists only for XML. A zero
        /// _family means unset, and returning null makes XmlSerializer leave the family attribute
        /// out.
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string family
        {
            get
            {
                if (_family == 0)
                    return null;
                else
                    return pelsaTro.Common.StringEnum.GetStringValue(_family);
            }
            set
            {
                _family = (OvalEnum.Family)pelsaTro.Common.StringEnum.Parse(typeof(OvalEnum.Family), value, true);
            }
        }

        /// <summary>
        /// One or many platforms for which an OVAL Definition applies 
        /// </summary>
        private List<string> _platform = null;

        /// <summary>
        /// One or many platforms for which an OVAL Definition applies 
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("platform", typeof(string), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public string[] platform
        {
            get
            {
                if (_platform == null)
                    _platform = new List<string>();

                // ToArray returns a fresh copy, so changing the returned array does not change the
                // stored platforms.
                return _platform.ToArray(); 
            }
            // Assigning appends to the stored list instead of replacing it, so assigning the same
            // array twice stores its entries twice. A null assignment is ignored.
            set
            {
                if ( value != null )
                {
                    if ( _platform == null )
                        _platform = new List<string>();

                    _platform.AddRange(value); 
                }
            }
        }


        /// <summary>
        /// One or many products for which an OVAL Definition applies 
        /// </summary>
        private List<string> _product = null;

        /// <summary>
        /// One or many products for which an OVAL Definition applies 
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("product", typeof(string), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public string[] product
        {
            get
            {
                if (_product == null)
                    _product = new List<string>();

                // Returns a copy; edits to the array are not kept.
                return _product.ToArray();
            }
            // Appends rather than replaces, and ignores null, as platform does.
            set
            {
                if (value != null)
                {
                    if (_product == null)
                        _product = new List<string>();

                    _product.AddRange(value);
                }
            }
        }

    }
}
