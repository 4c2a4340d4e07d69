/*
 * Models one collected item entity as text plus datatype, mask and status, shaped for
 * XmlSerializer: the text becomes the element content and the enums become attribute strings
 * through StringEnum. The abstract base defaults to string, unmasked and exists. Subclasses set
 * their datatype in the constructor, and the integer and boolean forms add typed views that read
 * and write the same shared text. The XmlInclude lists let the serializer accept derived types
 * where a base type is declared.
 */
using pelsaTro.Common;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Oval5.Items
{

    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
    [XmlInclude(typeof(Oval5.Items.EntityItemProtocolType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemRegistryTypeType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemRegistryHiveType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemAddrTypeType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemInterfaceTypeType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemNamingContextType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemFileTypeType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemAuditType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemAdstypeType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemStringType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemAnyType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemIntType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemFloatType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemBoolType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemBinaryType))]
    abstract public class EntityItemBaseType
    {
        /// <summary>
        /// Only dataTypeText reaches XML, and this field backs both it and the ignored datatype
        /// property.
        /// </summary>
        private OvalEnum.Datatype datatypeField;
        private bool maskField;
        private OvalEnum.SCStatus statusField;
        /// <summary>
        /// Protected so the typed subclasses can parse and format the shared text directly.
        /// </summary>
        protected string valueField;
        public EntityItemBaseType()
        {
            datatypeField = OvalEnum.Datatype.STRING_TYPE;
            maskField = false;
            statusField = OvalEnum.SCStatus.EXISTS_STATUS;
        }
        /// <summary>
        /// Chains to the default constructor first, so the defaults are in place before Value is
        /// stored.
        /// </summary>
        public EntityItemBaseType(String value) : this()
        {
            this.Value = value;
        }
        [XmlIgnore()]
        public OvalEnum.Datatype datatype
        {
            get
            {
                return this.datatypeField;
            }
            set
            {
                this.datatypeField = value;
            }
        }

        /// <summary>
        /// With DefaultValue "string", XmlSerializer leaves the attribute out for string items, and
        /// reading such XML keeps the constructor's default.
        /// </summary>
        [XmlAttribute("datatype"), DefaultValue("string")]
        public string dataTypeText
        {
            get
            {
                return StringEnum.GetStringValue(datatypeField);
            }
            set
            {
                datatypeField = (OvalEnum.Datatype)StringEnum.Parse(typeof(OvalEnum.Datatype), value, true);
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue(false)]
        public bool mask
        {
            get
            {
                return this.maskField;
            }
            set
            {
                this.maskField = value;
            }
        }
        
        /// <summary>
        /// A status of 0, which no SCStatus member has, returns null, so the attribute is omitted;
        /// "exists" is also omitted because it is the declared default.
        /// </summary>
        [XmlAttribute("status")]
        [DefaultValue("exists")]
        public string ovalstatus
        {
            get
            {
                if (statusField == 0)
                {
                    return null;
                }
                return StringEnum.GetStringValue(statusField);
            } 
            set
            {
                statusField = (OvalEnum.SCStatus)StringEnum.Parse(typeof(OvalEnum.SCStatus), value, true);
            }
        }

        
        [XmlIgnore()]
        public OvalEnum.SCStatus status
        {
            get
            {
                return statusField;
            }
            set
            {
                statusField = value;
            }
        }

        /// <summary>
        /// The element's text content is the only serialized copy of the value; the typed views
        /// below derive from it.
        /// </summary>
        [XmlText()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
    
    
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
    [XmlInclude(typeof(Oval5.Items.EntityItemProtocolType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemRegistryTypeType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemRegistryHiveType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemAddrTypeType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemInterfaceTypeType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemNamingContextType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemFileTypeType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemAuditType))]
    [XmlInclude(typeof(Oval5.Items.EntityItemAdstypeType))]

    public class EntityItemStringType : EntityItemBaseType
    {
        public EntityItemStringType()
        {
        }
        public EntityItemStringType(String value) : base(value)
        {
        }
    }

    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
    public class EntityItemIntType : EntityItemBaseType
    {
        /// <summary>
        /// Only a scratch copy, because the getter reparses valueField on every read.
        /// </summary>
        private int intValue;
         public EntityItemIntType()
        {
            datatype = OvalEnum.Datatype.INTEGER_TYPE;
        }
        /// <summary>
        /// The base default constructor runs first and sets string, which this constructor then
        /// overrides with integer before storing the value.
        /// </summary>
        public EntityItemIntType(int value)
        {
            datatype = OvalEnum.Datatype.INTEGER_TYPE;
            this.IntValue = value;
        }
        /// <summary>
        /// Reads parse the text each time, and null or non-integer text yields 0 because TryParse
        /// sets its out value to 0 on failure. Writes store the decimal text, so 42 gives "42".
        /// </summary>
        [XmlIgnore()]
        public int IntValue
        {
            get
            {
                int.TryParse(valueField, out intValue);
                return intValue;
            }
            set
            {
                intValue = value;
                valueField = intValue.ToString();
            }
        }
    }

    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
    public class EntityItemFloatType : EntityItemBaseType
    {
        /// <summary>
        /// Has no typed accessor; the value stays as text, and only the datatype changes.
        /// </summary>
        public EntityItemFloatType()
        {
            datatype = OvalEnum.Datatype.FLOAT_TYPE;
        }
    }

    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
    public class EntityItemBoolType : EntityItemBaseType
    {
        private bool boolValue;

        public EntityItemBoolType()
        {
            datatype = OvalEnum.Datatype.BOOLEAN_TYPE;
        }

        public EntityItemBoolType(bool value)
        {
            datatype = OvalEnum.Datatype.BOOLEAN_TYPE;
            this.BoolValue = value;
        }

        /// <summary>
        /// Reads true when the text is "true" in any case or equals "1"; anything else, null
        /// included, reads false. Writes store "1" or "0", never "true".
        /// </summary>
        [XmlIgnore()]
        public bool BoolValue
        {
            get
            {
                boolValue = string.Compare(valueField, "true", true) == 0 ||
                    string.Compare(valueField, "1", StringComparison.CurrentCulture) == 0;
                return boolValue;
            }
            set
            {
                boolValue = value;
                if (boolValue)
                {
                    valueField = "1";
                }
                else
                {
                    valueField = "0";
                }
            }
        }
    }

    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
    public class EntityItemBinaryType : EntityItemBaseType
    {
        public EntityItemBinaryType()
        {
            datatype = OvalEnum.Datatype.BINARY_TYPE;
        }
    }

    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
    public class EntityItemAnyType : EntityItemBaseType
    {
        /// <summary>
        /// Adds nothing, so it keeps the base default datatype of string.
        /// </summary>
        public EntityItemAnyType()
        {
        }
    }
}
