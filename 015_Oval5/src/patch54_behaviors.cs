/*
 * Holds the behaviors element of a patch54 object. Its single supersedence flag, stored as an XML
 * attribute, makes patch54_object also return older versions of the patch and the patches it
 * obsoletes.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
namespace Oval5 {
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
    [System.SerializableAttribute()]
    public class patch54_behaviors {
        /// <remarks/>
        public patch54_behaviors()
            : base() {
            // Starts false to agree with the DefaultValue below, so XmlSerializer omits the
            // attribute when it is false.
            this.m_supersedence = false;
        }

        private bool m_supersedence;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValue(false)]
        public bool supersedence {
            get {
                return this.m_supersedence;
            }
            set {
                this.m_supersedence = value;
            }
        }
    }
}
