/*
 * Adds no members to its string base; only its XML serialization namespace differs.
 */
namespace Oval5
{
    using System.Xml.Serialization;

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#esx")]
    public class EntityStateClassificationType : EntityStateStringType
    {
    }
}
