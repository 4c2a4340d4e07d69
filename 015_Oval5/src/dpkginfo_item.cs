/*
 * Holds one installed package as collected from a Linux target: its name, architecture, epoch,
 * version, release and combined epoch-version-release string, each wrapped in an item entity type.
 * The XML attributes place the class in the Linux system-characteristics namespace. The collector
 * in dpkginfo_object fills all six properties, and dpkginfo_state reads them back in Compare.
 */
using System;
using System.Xml.Serialization;
using global::Common.Target;
using Oval5.Items;

namespace Oval5
{
    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux", IsNullable = false)]
    public class dpkginfo_item : ItemEntity
    {
        private EntityItemStringType m_arch;
        /// <summary>
        /// The collector stores "(none)" here rather than null when the package version has no
        /// epoch.
        /// </summary>
        private EntityItemAnySimpleType m_epoch;
        /// <summary>
        /// When built by the collector this always carries an epoch prefix, e.g. "0:2.4-3" for a
        /// version reported as "2.4-3".
        /// </summary>
        private EntityItemEVRStringType m_evr;
        private EntityItemStringType m_name;
        /// <summary>
        /// The collector stores "(none)" here when the version has no hyphen-separated release.
        /// </summary>
        private EntityItemAnySimpleType m_release;
        private EntityItemAnySimpleType m_version;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to rebuild the object from XML.
        /// </summary>
        public dpkginfo_item() { }
        /// <summary>
        /// Passes every argument to ItemEntity unchanged; the collector passes an empty value and
        /// NOT_COLLECTED_STATUS, then sets the status itself.
        /// </summary>
        public dpkginfo_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status) : 
            base(id, value, datatype, isObjectEntity, status) { }

        public EntityItemStringType arch
        {
            get
            {
                return this.m_arch;
            }
            set
            {
                this.m_arch = value;
            }
        }

        public EntityItemAnySimpleType epoch
        {
            get
            {
                return this.m_epoch;
            }
            set
            {
                this.m_epoch = value;
            }
        }

        public EntityItemEVRStringType evr
        {
            get
            {
                return this.m_evr;
            }
            set
            {
                this.m_evr = value;
            }
        }

        public EntityItemStringType name
        {
            get
            {
                return this.m_name;
            }
            set
            {
                this.m_name = value;
            }
        }

        public EntityItemAnySimpleType release
        {
            get
            {
                return this.m_release;
            }
            set
            {
                this.m_release = value;
            }
        }

        public EntityItemAnySimpleType version
        {
            get
            {
                return this.m_version;
            }
            set
            {
                this.m_version = value;
            }
        }
    }
}
