namespace Oval5.Common {
    #region using

    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    #endregion using

    /// <summary>
    /// <para>Thes SetOperatorEnumeration type is an enumeration used to represent Set Operators that
    /// can be applied* to a particular OVAL Set via the operation attribute. A
    /// Set Operator must be used to join the collection Sub-Sets held within
    /// the Set.</para>
    /// </summary>
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
    [SerializableAttribute()]
    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    public enum SetOperatorEnumeration
    {

        /// <remarks/>
        COMPLEMENT,

        /// <remarks/>
        INTERSECTION,

        /// <remarks/>
        UNION,
    }
}
