/*
 * Holds one reference entry of a definition's metadata as three string attributes that the
 * serializer reads and writes unchanged; Metadata collects these into its reference array.
 */
using System.Xml.Serialization;

namespace Oval5
{
    public class ReferenceType
    {
        /// <summary>
        /// Protected so a derived class can read or set the raw values; a null field leaves its
        /// attribute out of the written XML.
        /// </summary>
        protected string _source;
        protected string _ref_id;
        protected string _ref_url;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "string")]
        public string source
        {
            get
            {
                return this._source;
            }
            set
            {
                this._source = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "string")]
        public string ref_id
        {
            get
            {
                return this._ref_id;
            }
            set
            {
                this._ref_id = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "string")]
        public string ref_url
        {
            get
            {
                return this._ref_url;
            }
            set
            {
                this._ref_url = value;
            }
        }
    } 
}
