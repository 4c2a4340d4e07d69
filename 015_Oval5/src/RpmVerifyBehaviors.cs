using System;
using System.Xml.Serialization;

namespace Oval5
{
    /// <summary>
    /// The behaviors element of the rpmverify object; the object keeps it as an entity.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
    public class RpmVerifyBehaviors : EntityObjectStringType
    {
    }
}
