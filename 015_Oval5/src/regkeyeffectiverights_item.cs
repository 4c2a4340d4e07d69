using System;
using System.Xml.Serialization;
using Oval5.Items;

namespace Oval5
{
    /// <summary>
    /// The effective rights of one trustee on a registry key (regkeyeffectiverights(53)_object).
    /// </summary>
    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows", IsNullable = false)]
    public class regkeyeffectiverights_item : ItemEntity
    {
        public regkeyeffectiverights_item() { }
        public regkeyeffectiverights_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status) { }

        public EntityItemRegistryHiveType hive { get; set; }
        public EntityItemStringType key { get; set; }
        public EntityItemStringType trustee_sid { get; set; }
        public EntityItemStringType trustee_name { get; set; }
        public EntityItemBoolType standard_delete { get; set; }
        public EntityItemBoolType standard_read_control { get; set; }
        public EntityItemBoolType standard_write_dac { get; set; }
        public EntityItemBoolType standard_write_owner { get; set; }
        public EntityItemBoolType standard_synchronize { get; set; }
        public EntityItemBoolType access_system_security { get; set; }
        public EntityItemBoolType generic_read { get; set; }
        public EntityItemBoolType generic_write { get; set; }
        public EntityItemBoolType generic_execute { get; set; }
        public EntityItemBoolType generic_all { get; set; }
        public EntityItemBoolType key_query_value { get; set; }
        public EntityItemBoolType key_set_value { get; set; }
        public EntityItemBoolType key_create_sub_key { get; set; }
        public EntityItemBoolType key_enumerate_sub_keys { get; set; }
        public EntityItemBoolType key_notify { get; set; }
        public EntityItemBoolType key_create_link { get; set; }
        public EntityItemBoolType key_wow64_64key { get; set; }
        public EntityItemBoolType key_wow64_32key { get; set; }
        public EntityItemBoolType key_wow64_res { get; set; }
    }
}
