/*
 * Describes one object from the collected objects list: identity and flag attributes plus lists of
 * references to items, messages and variable values. The flag is held as an enum and crosses XML
 * as a string through StringEnum. All three lists start empty, so callers can add to them without
 * a null check.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using pelsaTro.Common;
using System.Collections.Generic;
using Oval5.variables;

namespace Oval5.sc
{
    public class sc_collected_object
    {
        private string _comment;
        private OvalEnum.Flag _flag;
        private string _id;
        /// <summary>
        /// Starts at 1, matching the DefaultValue, so the attribute is left out unless a different
        /// instance is set.
        /// </summary>
        private int _variable_instance = 1;
        private int _version;


        [XmlAttribute(DataType = "string")]
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlAttribute(DataType = "string")]
        public string comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        [XmlAttribute(DataType = "int")]
        public int version
        {
            get { return _version; }
            set { _version = value; }
        }

        [DefaultValue(1)]
        [XmlAttribute(DataType = "int")]
        public int variable_instance
        {
            get { return _variable_instance; }
            set { _variable_instance = value; }
        }

        [XmlAttribute]
        public string flag
        {
            // NOT_SET becomes null so XmlSerializer drops the attribute; the setter parses the
            // string back into the enum.
            get { return (_flag == OvalEnum.Flag.NOT_SET ? null : StringEnum.GetStringValue(_flag)); }
            set { _flag = (OvalEnum.Flag)StringEnum.Parse(typeof(OvalEnum.Flag), value, true); }
        }

        private List<MessageType> messageField = new List<MessageType>();

        [XmlElement("reference")]
        public List<ReferenceType> reference
        {
            get { return this.referenceField; }
            set { this.referenceField = value; }
        }

        [XmlElement("message")]
        public List<MessageType> message
        {
            get { return this.messageField; }
            set { this.messageField = value; }
        }

        /// <summary>
        /// Each entry names one item collected for this object through its item_ref attribute.
        /// </summary>
        private List<ReferenceType> referenceField = new List<ReferenceType>();

        [XmlElement("variable_value")]
        public List<VariableValueType> variable_value
        {
            get { return this.variable_valueField; }
            set { this.variable_valueField = value; }
        }

        private List<VariableValueType> variable_valueField = new List<VariableValueType>();
    }
}
