/*
 * Holds one RPM package entry as collected from a Linux system, serialized in the
 * system-characteristics namespace. Each property is a plain get/set over a private field with no
 * validation or conversion.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using Oval5.Items;

namespace Oval5 {
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux", IsNullable = false)]
    public class rpminfo_item : ItemEntity {

	    /// <summary>
	    /// Public parameterless constructor that XmlSerializer needs to create the item during
	    /// deserialization.
	    /// </summary>
	    public rpminfo_item() { }
	    /// <summary>
	    /// Forwards id, value, datatype, the object-entity flag and status to ItemEntity; this
	    /// constructor's own body assigns none of the package entities below.
	    /// </summary>
	    public rpminfo_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
	    : base(id, value, datatype, isObjectEntity, status) { }
        
        private EntityItemStringType archField;

        /// <summary>
        /// Epoch, release and version are held as any-simple-type entities, evr has its own EVR
        /// string entity type, and arch, name and signature_keyid are plain string entities.
        /// </summary>
        private EntityItemAnySimpleType epochField;

        private EntityItemEVRStringType evrField;

        private EntityItemStringType nameField;

        private EntityItemAnySimpleType releaseField;

        private EntityItemAnySimpleType versionField;

        private EntityItemStringType signature_keyidField;
        
        public EntityItemStringType arch {
            get {
                return this.archField;
            }
            set {
                this.archField = value;
            }
        }

        public EntityItemAnySimpleType epoch {
            get {
                return this.epochField;
            }
            set {
                this.epochField = value;
            }
        }

        /// <summary>
        /// evr is typed separately from the epoch, release and version entities, so setting one
        /// does not fill the others.
        /// </summary>
        public EntityItemEVRStringType evr {
            get {
                return this.evrField;
            }
            set {
                this.evrField = value;
            }
        }

        public EntityItemStringType name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        public EntityItemAnySimpleType release {
            get {
                return this.releaseField;
            }
            set {
                this.releaseField = value;
            }
        }

        public EntityItemAnySimpleType version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

        public EntityItemStringType signature_keyid {
            get {
                return this.signature_keyidField;
            }
            set {
                this.signature_keyidField = value;
            }
        }

    }
}
