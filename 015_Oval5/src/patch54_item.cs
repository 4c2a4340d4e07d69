/*
 * Carries one collected Solaris patch as a base number and a version number. The two values are
 * serialized under the XML element names base and version in the Solaris system-characteristics
 * namespace.
 */
using System;
using System.Xml.Serialization;

using pelsaTro.Common;
using Oval5.Items;

namespace Oval5 
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris", IsNullable=false)]
    [System.SerializableAttribute()]
    public class patch54_item:ItemEntity
    {
        /// <summary>
        /// Stays null on an item built with the parameterless constructor until assigned; every
        /// item that patch54_object creates sets both base and version.
        /// </summary>
        private EntityItemIntType m_base;

        private EntityItemIntType m_version;

        /// <remarks/>        
        public patch54_item() {}
        
        /// <remarks/>       
        public patch54_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)  {}

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("base")]
        public EntityItemIntType base2
        {
            get {
                return this.m_base;
            }
            set {
                this.m_base = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("version")]
        public EntityItemIntType version2
        {
            get {
                return this.m_version;
            }
            set {
                this.m_version = value;
            }
        }
    }
}
