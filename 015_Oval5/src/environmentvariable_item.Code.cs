/*
 * Defines the serializable item for an environment variable with no process id, carrying only a
 * name and a value entity. The target's collector supplies these items; environmentvariable_object
 * filters them by name, and environmentvariable_state matches them by name and value.
 */
using System;

using Oval5.Items;

namespace Oval5
{
    [Serializable, System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent", IsNullable = false), System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent")]
    public class environmentvariable_item : ItemEntity
    {
        public environmentvariable_item()
            : base()
        {

        }
        /// <summary>
        /// Forwards every argument to ItemEntity; name and value stay null until set through their
        /// properties.
        /// </summary>
        public environmentvariable_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        {

        }

        private Oval5.Items.EntityItemStringType nameField;

        private Oval5.Items.EntityItemAnySimpleType valueField;

        /// <remarks/>
        public Oval5.Items.EntityItemStringType name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public Oval5.Items.EntityItemAnySimpleType value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

   
}
