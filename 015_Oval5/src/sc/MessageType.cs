/*
 * Carries one message as a level attribute with the message text as element content, in the common
 * schema namespace.
 */
using System.Xml.Serialization;
using System.ComponentModel;

namespace Oval5.sc
{
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-common-5")]
    public class MessageType
    {
        private OvalEnum.MessageLevelEnumeration levelField;
        private string valueField;

        public MessageType()
        {
            this.levelField = OvalEnum.MessageLevelEnumeration.info;
        }

        /// <summary>
        /// The constructor sets the same info level named here, so XmlSerializer omits the
        /// attribute for a message left at the default.
        /// </summary>
        [DefaultValue(OvalEnum.MessageLevelEnumeration.info)]
        [XmlAttribute]
        public OvalEnum.MessageLevelEnumeration level
        {
            get { return this.levelField; }
            set { this.levelField = value; }
        }

        [XmlText]
        public string Value
        {
            get { return this.valueField; }
            set { this.valueField = value; }
        }
    }
}
