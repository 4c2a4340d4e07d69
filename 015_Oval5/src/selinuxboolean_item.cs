/*
 * Holds one collected SELinux boolean as an XML-serializable item in the linux
 * system-characteristics namespace, with a name string and boolean current and pending status
 * entities.
 */
#region Using directives

using System;
using System.Xml.Serialization;
using pelsaTro.Common;
using global::Common.Target;
using Oval5.Items;
#endregion

namespace Oval5
{
    [XmlRoot("selinuxboolean_item", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux", IsNullable = false)]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
    [Serializable]
    public class selinuxboolean_item : ItemEntity
    {

        private EntityItemBoolType current_statusField;

        private EntityItemStringType nameField;

        private EntityItemBoolType pending_statusField;

        /// <summary>
        /// Parameterless constructor for XmlSerializer; it leaves all three entities null.
        /// </summary>
        public selinuxboolean_item()
        {
        }

        /// <summary>
        /// Passes id, value, datatype, the object-entity flag and the collection status straight to
        /// ItemEntity, in the same shape rpminfo_object uses for rpminfo_item with an empty value
        /// and STRING_TYPE.
        /// </summary>
        public selinuxboolean_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status) : 
                base(id, value, datatype, isObjectEntity, status)
        {
        }
        public EntityItemStringType name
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

        public EntityItemBoolType current_status
        {
            get
            {
                return this.current_statusField;
            }
            set
            {
                this.current_statusField = value;
            }
        }

        public EntityItemBoolType pending_status
        {
            get
            {
                return this.pending_statusField;
            }
            set
            {
                this.pending_statusField = value;
            }
        }
    }
}
