/*
 * Holds the parts of an IOS version as separate item entities: major and minor version, release
 * and rebuild as integers, train identifier, subrebuild and mainline rebuild as strings, and the
 * whole version string in its own IOS version type. The class only stores these values and does no
 * parsing itself.
 */
using System;

using Oval5.Items;
using OvalEnum = Oval5.OvalEnum;


namespace Oval5.specifics.ios {
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#ios")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#ios", IsNullable = false)]
    public class version55_item : ItemEntity {
        /// <summary>
        /// Each backing field is null until set, so an item may carry any subset of these parts.
        /// </summary>
        private EntityItemIntType m_major_version;
        private EntityItemIntType m_minor_version;
        private EntityItemIntType m_release;
        private EntityItemStringType m_train_identfier;
		private EntityItemIntType m_rebuild;
        private EntityItemStringType m_subrebuild;
        private EntityItemStringType m_mainline_rebuild;
        private EntityItemIOSVersionType m_version_string;

        /// <summary>
        /// Parameterless constructor needed by XmlSerializer.
        /// </summary>
        public version55_item() {
        }

        /// <summary>
        /// Forwards id, value, datatype, the object-entity flag and status to ItemEntity; no
        /// version part is set here.
        /// </summary>
        public version55_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status) {
        }

        public EntityItemIntType major_version {
            get { return this.m_major_version; }
            set { this.m_major_version = value; }
        }

        public EntityItemIntType minor_version {
            get { return this.m_minor_version; }
            set { this.m_minor_version = value; }
        }
        public EntityItemIntType release {
            get { return this.m_release; }
            set { this.m_release = value; }
        }
        public EntityItemStringType train_identifier {
            get { return this.m_train_identfier; }
            set { this.m_train_identfier = value; }
        }
        public EntityItemIntType rebuild {
            get { return this.m_rebuild; }
            set { this.m_rebuild = value; }
        }
        public EntityItemStringType subrebuild {
            get { return this.m_subrebuild; }
            set { this.m_subrebuild = value; }
        }
        public EntityItemStringType mainline_rebuild {
            get { return this.m_mainline_rebuild; }
            set { this.m_mainline_rebuild = value; }
        }
        /// <summary>
        /// Typed as EntityItemIOSVersionType rather than a plain string, unlike the other string
        /// parts.
        /// </summary>
        public EntityItemIOSVersionType version_string {
            get { return this.m_version_string; }
            set { this.m_version_string = value; }
        }
    }
}
