namespace Oval5.specifics.unix.gconf
{
    using System;
    using System.Xml.Serialization;
    using Oval5;
    using Oval5.Items;

    /// <summary>
    /// One GConf entry collected by gconf_object.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
    [System.Xml.Serialization.XmlRootAttribute("gconf_item", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix", IsNullable = false)]
    [Serializable]
    public class gconf_item : ItemEntity
    {
        public EntityItemStringType key { get; set; }
        public EntityItemStringType source { get; set; }
        public EntityItemStringType type { get; set; }
        public EntityItemBoolType is_writable { get; set; }
        public EntityItemStringType mod_user { get; set; }
        public EntityItemIntType mod_time { get; set; }
        public EntityItemBoolType is_default { get; set; }

        [XmlElement("value")]
        public EntityItemAnySimpleType[] value { get; set; }
    }
}
