/*
 * Holds the values gathered for one Windows service as an XML-serializable item in the
 * system-characteristics namespace, built on ItemEntity. Every property is a plain get and set
 * over its backing field with no checks or conversion, so any entity stays null until a caller
 * assigns it. Most entities hold a single value. Service type, accepted controls and dependencies
 * hold arrays. Their properties carry XmlElementAttribute, so XmlSerializer writes each array
 * member as its own repeated element directly under the item, with no wrapping element.
 */
using System;
using pelsaTro.Common;
using System.Xml.Serialization;
using Oval5.Items;

namespace Oval5 {
    /// <summary>
    /// Defines all of the attributes for a service item
    /// </summary>
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows", IsNullable = false)]
	public class service_item : ItemEntity
    {

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the item when it reads
        /// XML, so removing this breaks deserialization.
        /// </summary>
        public service_item() { }

        /// <summary>
        /// Hands every argument unchanged to the ItemEntity constructor. This class stores nothing
        /// extra from them, and all entity fields start null.
        /// </summary>
        public service_item(int id, String value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status) :
            base(id, value, datatype, isObjectEntity, status)
        { }

        private Items.EntityItemStringType service_nameField;

        private Items.EntityItemStringType display_nameField;

        private Items.EntityItemStringType descriptionField;


        /// <summary>
        /// Holds zero or more service type entities. Each one is serialized as a separate
        /// service_type element under the item.
        /// </summary>
        private Items.EntityItemServiceTypeType[] service_typeField;

        private Items.EntityItemServiceStartTypeType start_typeField;

        private Items.EntityItemServiceCurrentStateType current_stateField;

        /// <summary>
        /// Array for the same reason as service_typeField. Each entry becomes its own
        /// controls_accepted element.
        /// </summary>
        private Items.EntityItemServiceControlsAcceptedType[] controls_acceptedField;

        private Items.EntityItemStringType start_nameField;

        private Items.EntityItemStringType pathField;

        /// <summary>
        /// Typed as an integer entity, unlike the string entities around it, so its value
        /// serializes with the integer datatype.
        /// </summary>
        private Items.EntityItemIntType pidField;

        private Items.EntityItemBoolType service_flagField;

        private Items.EntityItemStringType[] dependenciesField;

        /// <remarks/>
        public Items.EntityItemStringType service_name {
            get {
                return this.service_nameField;
            }
            set {
                this.service_nameField = value;
            }
        }

        /// <remarks/>
        public Items.EntityItemStringType display_name {
            get {
                return this.display_nameField;
            }
            set {
                this.display_nameField = value;
            }
        }

        /// <remarks/>
        public Items.EntityItemStringType description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("service_type")]
        public Items.EntityItemServiceTypeType[] service_type {
            // The array is returned as stored, not copied, so a caller that changes its entries
            // changes this item. A null array produces no service_type elements.
            get {
                return this.service_typeField;
            }
            set {
                this.service_typeField = value;
            }
        }

        /// <remarks/>
        public Items.EntityItemServiceStartTypeType start_type {
            get {
                return this.start_typeField;
            }
            set {
                this.start_typeField = value;
            }
        }

        /// <remarks/>
        public Items.EntityItemServiceCurrentStateType current_state {
            get {
                return this.current_stateField;
            }
            set {
                this.current_stateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("controls_accepted")]
        public Items.EntityItemServiceControlsAcceptedType[] controls_accepted {
            // Works like service_type. A null or empty array writes no controls_accepted elements.
            get {
                return this.controls_acceptedField;
            }
            set {
                this.controls_acceptedField = value;
            }
        }

        /// <remarks/>
        public Items.EntityItemStringType start_name {
            get {
                return this.start_nameField;
            }
            set {
                this.start_nameField = value;
            }
        }

        /// <remarks/>
        public Items.EntityItemStringType path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
            }
        }

        /// <remarks/>
        public Items.EntityItemIntType pid {
            get {
                return this.pidField;
            }
            set {
                this.pidField = value;
            }
        }

        /// <remarks/>
        public Items.EntityItemBoolType service_flag {
            get {
                return this.service_flagField;
            }
            set {
                this.service_flagField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dependencies")]
        public Items.EntityItemStringType[] dependencies {
            // Works like service_type. Each dependency string is written as its own dependencies
            // element, in array order.
            get {
                return this.dependenciesField;
            }
            set {
                this.dependenciesField = value;
            }
        }
    }
}
