/*
 * An XML-serializable record of the producing tool's name and version, the schema version and a
 * timestamp, each written as an element in the common namespace. The properties store values as
 * given, with no checks.
 */
using System;
using System.Xml.Serialization;

namespace Oval5
{
    
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class GeneratorType {
        
        private string _product_name;
        
        private string _product_version;
        
        /// <summary>
        /// Kept as a decimal, so a value read as 5.10 keeps its scale and is written back as 5.10.
        /// </summary>
        private decimal _schema_version;

        /// <summary>
        /// Stays at DateTime's default value if never set, and that value is serialized like any
        /// other.
        /// </summary>
        private System.DateTime _timestamp;
        
        [System.Xml.Serialization.XmlElementAttribute("product_name", typeof(string), Namespace="http://oval.mitre.org/XMLSchema/oval-common-5")]
        public string product_name {
            get {
                return this._product_name;
            }
            set {
                this._product_name = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("product_version", typeof(string), Namespace="http://oval.mitre.org/XMLSchema/oval-common-5")]
        public string product_version {
            get {
                return this._product_version;
            }
            set {
                this._product_version = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("schema_version", typeof(decimal), Namespace="http://oval.mitre.org/XMLSchema/oval-common-5")]
        public decimal schema_version {
            get {
                return this._schema_version;
            }
            set {
                this._schema_version = value;
            }
        }
        

        [XmlElement("timestamp", typeof(DateTime), Namespace = "http://oval.mitre.org/XMLSchema/oval-common-5")]
        public System.DateTime timestamp
        {
            get
            {
                return this._timestamp;
            }
            set
            {
                this._timestamp = value;
            }
        }
    }
}
