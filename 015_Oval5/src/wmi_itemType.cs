/*
 * Holds one WMI query result as a collected item: the namespace and WQL that produced it, plus the
 * returned values.
 */
using System;
using System.Xml.Serialization;
using pelsaTro.Common;
using Oval5.Items;

namespace Oval5 {
    #region wmi_item
    [Serializable()]
    [XmlType()]
    public class wmi_itemType : ItemEntity {

        /// <summary>
        /// XmlSerializer requires a parameterless constructor, but this one throws, so items must
        /// be built through the five-argument constructor.
        /// </summary>
        public wmi_itemType() {
            throw new NotImplementedException("This is only here to satisfy XML serialization requirement.");
        }

        public wmi_itemType(int id, string value,OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status):base(id,value,datatype,isObjectEntity,status){}

        [XmlElement("namespace")]
        public EntityItemStringType wmi_namespace { get; set; }

        public EntityItemStringType wql { get; set; }

        [XmlElement("result")]
        public EntityItemAnyType[] result { get; set; }
    }
    #endregion
}
