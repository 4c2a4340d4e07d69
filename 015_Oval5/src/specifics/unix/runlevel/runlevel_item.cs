/*
 * Carries one service's runlevel settings as a serializable system-characteristics item: the
 * service name, the runlevel, and start and kill booleans, each behind a property with a backing
 * field.
 */
using System;
using System.Xml.Serialization;

using Oval5.Items;

namespace Oval5.specifics.unix.runlevel
{
	/// <remarks/>
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
    [XmlRootAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix", IsNullable=false)]
	public class runlevel_item : ItemEntity
	{
		/// <summary>
		/// Service name and runlevel are string entities, so a runlevel is kept as text rather than
		/// as a number.
		/// </summary>
		private EntityItemStringType service_nameField; 
		private EntityItemStringType runlevelField;
		/// <summary>
		/// start and kill are separate boolean entities, and neither constructor assigns any of
		/// these fields, so they keep their defaults until set.
		/// </summary>
		private EntityItemBoolType startField;
		private EntityItemBoolType killField;

        /// <remarks/>
        public runlevel_item()
        {
        }

        /// <remarks/>
        public runlevel_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        {
        }

        /// <remarks/>
        public EntityItemStringType service_name
        {
            get
            {
                return this.service_nameField;
            }
            set
            {
                this.service_nameField = value;
            }
        }

        /// <remarks/>
        public EntityItemStringType runlevel
        {
            get
            {
                return this.runlevelField;
            }
            set
            {
                this.runlevelField = value;
            }
        }

        /// <remarks/>
        public EntityItemBoolType start
        {
            get
            {
                return this.startField;
            }
            set
            {
                this.startField = value;
            }
        }

        /// <remarks/>
        public EntityItemBoolType kill
        {
            get
            {
                return this.killField;
            }
            set
            {
                this.killField = value;
            }
        }
	}
}
