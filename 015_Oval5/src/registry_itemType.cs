/*
 * Holds one collected registry result: hive, key, value name, value type and a list of values,
 * built by the registry collector with the five-argument constructor.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Oval5.Items;
using pelsaTro.Common.Helper;

namespace Oval5
{
    /// <summary>
    /// Summary description for registry_itemType.
    /// </summary>
    [Serializable]
    [XmlType]
    public class registry_itemType : ItemEntity
    {
        public registry_itemType()
        {
            // The parameterless constructor always throws, so every item must come through the
            // constructor below.
            throw new NotImplementedException("This is only here to satisfy XML serialization requirement.");
        }

        public registry_itemType(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        {
            // Starts the value list empty so collectors can append without a null check; a
            // key-only item keeps it empty.
            this.value = new List<EntityItemAnyType>();
        }

        public EntityItemRegistryHiveType hive { get; set; }
        [XmlElement(IsNullable = true)]
        public EntityItemStringType key { get; set; }
        [XmlElement(IsNullable = true)]
        public EntityItemStringType name { get; set; }
        public EntityItemRegistryTypeType type { get; set; }
        [XmlElement("value")]
        public List<EntityItemAnyType> value { get; set; }
    }
}
