/*
 * Holds six string entities that describe one installed package, mapped to the XML namespace named
 * in the attributes so the serializer can fill matching elements into the properties. The
 * properties pass straight through to their backing fields with no checks, so an entity that is
 * never set reads back as null, and both constructors only forward to ItemEntity.
 */
using System;
using System.Xml.Serialization;
using global::Common.Target;
using Oval5.Items;
using pelsaTro.Common;

namespace Oval5
{
	/// <summary>
	/// This is an OVAL5 system item that holds enough information to compare against
	/// a OVAL ITEM for a Solaris system.
	/// </summary>
    [Serializable()]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris", IsNullable = false)]
    [System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris")]
    public class package_item : ItemEntity
    {
        /// <summary>
        /// Backing fields for the public properties; each stays null until code or the XML
        /// serializer assigns it.
        /// </summary>
        private EntityItemStringType m_pkginst;
        private EntityItemStringType m_name;
        private EntityItemStringType m_category;
        private EntityItemStringType m_version;
        private EntityItemStringType m_vendor;
        private EntityItemStringType m_description;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances while reading.
        /// </summary>
        public package_item()
            : base()
        {
        }

        /// <summary>
        /// Forwards every argument to the base class and sets none of the package fields.
        /// </summary>
        public package_item(int id, string value, OvalEnum.Datatype datatype,
                                   bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        {

        }

        public EntityItemStringType pkginst
        {
            get { return m_pkginst; }
            set { m_pkginst = value; }
        }
        public EntityItemStringType name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public EntityItemStringType category
        {
            get { return m_category; }
            set { m_category = value; }
        }
        public EntityItemStringType version
        {
            get { return m_version; }
            set { m_version = value; }
        }
        public EntityItemStringType vendor
        {
            get { return m_vendor; }
            set { m_vendor = value; }
        }
        public EntityItemStringType description
        {
            get { return m_description; }
            set { m_description = value; }
        }
    }
}
