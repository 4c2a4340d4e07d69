/*
 * Adds nothing to EntityStateStringType except the XML type namespace used when serializing it.
 */
using Oval5;
namespace Oval5 {
    using System.Xml.Serialization;

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#ios")]
    public class EntityStateIOSVersionType : EntityStateStringType {
    }
}
