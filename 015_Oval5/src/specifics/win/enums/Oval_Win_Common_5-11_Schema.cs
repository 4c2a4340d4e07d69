namespace Oval5.specifics.win.enums
{
	#region using

    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

	#endregion using

    /// <summary>
    /// <para>The ItemsChoiceType3 enumeration is a simple type derived from the
    /// xs:anySimpleType simple type that allows choices of filter, object_reference
    /// and set.</para>
    /// </summary>
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5", IncludeInSchema = false)]
    [SerializableAttribute()]
    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    public enum ItemsChoiceType3
    {
        /// <remarks/>
        filter,

        /// <remarks/>
        object_reference,

        /// <remarks/>
        set,
    }

    /// <summary>
    /// <para>The ItemsChoiceType4 enumeration is a simple type derived from the
    /// xs:anySimpleType simple type that allows choices of behaviors, hive,
    /// key, set, and trustee_sid.</para>
    /// </summary>
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows", IncludeInSchema = false)]
    [SerializableAttribute()]
    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    public enum ItemsChoiceType4
    {
        /// <remarks/>
        behaviors,

        /// <remarks/>
        hive,

        /// <remarks/>
        key,

        /// <remarks/>
        trustee_sid,

        /// <remarks/>
        [XmlEnum("http://oval.mitre.org/XMLSchema/oval-definitions-5:set")]
        set,
    }
}
