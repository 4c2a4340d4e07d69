/*
 * Holds one collected user account with its name, enabled flag and the names of the groups it
 * belongs to.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Oval5.Items;

namespace Oval5
{
    /// <summary>
    /// Summary description for user_itemType.
    /// </summary>

    [Serializable]
    [XmlType]
    public class user_itemType : ItemEntity
    {
        public user_itemType()
        {
            throw new NotImplementedException("This is only here to satisfy XML serialization requirement.");
        }

        public user_itemType(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        {
            // The group list starts empty so the collector can append names; each entry is written
            // as its own group element.
            this.group = new List<EntityItemStringType>();
        }

        public EntityItemStringType user { get; set; }
        public EntityItemBoolType enabled { get; set; }
        [XmlElement("group")]
        public List<EntityItemStringType> group { get; set; }
    }
}
