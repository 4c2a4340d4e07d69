/*
 * Maps XCCDF 1.1 document pieces to plain classes that XmlSerializer reads and writes, each
 * property tied to an attribute, an element or the text content in the XCCDF 1.1 namespace.
 * Properties backed by enums keep the enum value in a field and show the XML a string. That string
 * is produced by StringEnum.GetStringValue and read back with StringEnum.Parse. The Invalid member
 * turns into null, so the serializer leaves that node out. List members start as empty lists, so
 * callers can add items without a null check. The only lookup logic is valueType.GetValue, which
 * picks a value entry by its selector.
 */
using pelsaTro.Common;
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace xccdf
{
    /// <summary>
    /// Holds a time, an authority, an optional remark and a pair of result values, before and
    /// after. Each is mapped to its own attribute or child element.
    /// </summary>
    public class overrideType
    {
        /// <summary>
        /// DateTime has no Specified companion here, so the time attribute is always written; an
        /// instance whose time was never set writes DateTime.MinValue.
        /// </summary>
        protected System.DateTime _time;
        protected string _authority;
        private xccdf.types.textType _remark;
        /// <summary>
        /// Both results stay enums inside the object and become text only at the old_result and
        /// new_result properties, which are the members the serializer sees.
        /// </summary>
        protected xccdf.XCCDFEnum.resultEnum _old_result;
        protected xccdf.XCCDFEnum.resultEnum _new_result;

        [System.Xml.Serialization.XmlAttribute("time", DataType = "dateTime")]
        public System.DateTime time
        {
            get
            {
                return this._time;
            }
            set
            {
                this._time = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("authority", DataType = "string")]
        public string authority
        {
            get
            {
                return this._authority;
            }
            set
            {
                this._authority = value;
            }
        }

        /// <summary>
        /// The remark is a textType, so besides its text it can carry xml:lang and override
        /// attributes.
        /// </summary>
        [System.Xml.Serialization.XmlElement("remark", typeof(xccdf.types.textType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public xccdf.types.textType remark
        {
            get
            {
                return this._remark;
            }
            set
            {
                this._remark = value;
            }
        }

        /// <summary>
        /// The element is mapped as a string, not as the enum, so that both reading and writing
        /// pass through the StringEnum conversion below.
        /// </summary>
        [XmlElement("old-result", typeof(string), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public string old_result
        {
            get
            {

                // Invalid stands for no value: returning null makes the serializer omit the
                // old-result element instead of writing an empty one.
                if (this._old_result == XCCDFEnum.resultEnum.Invalid) return null;
                return (StringEnum.GetStringValue(this._old_result));
            }
            // The element text goes through StringEnum.Parse, and whatever that returns is cast to
            // resultEnum and stored.
            set { this._old_result = (XCCDFEnum.resultEnum)StringEnum.Parse(typeof(XCCDFEnum.resultEnum), value, true); }
        }

        [XmlElement("new-result", typeof(string), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public string new_result
        {
            get
            {
                // Same rule as old_result: an Invalid new result yields null and the new-result
                // element is not written.
                if (this._new_result == XCCDFEnum.resultEnum.Invalid) return null;
                return (StringEnum.GetStringValue(this._new_result));
            }
            set { this._new_result = (XCCDFEnum.resultEnum)StringEnum.Parse(typeof(XCCDFEnum.resultEnum), value, true); }
        }
    }
}
namespace xccdf.types
{

    /// <summary>
    /// Base for the text-carrying types, supplying the xml:lang and override attributes to every
    /// subclass.
    /// </summary>
    public class xccdf_basetype
    {
        protected string _lang;
        /// <summary>
        /// A bool attribute with no Specified companion is always serialized, so override="false"
        /// appears even when nobody set it.
        /// </summary>
        protected bool _override;

        /// <summary>
        /// Putting the attribute in the reserved XML namespace makes the serializer write it as
        /// xml:lang.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(DataType = "string", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string lang
        {
            get
            {
                return this._lang;
            }
            set
            {
                this._lang = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("override", DataType = "boolean")]
        public bool myoverride
        {
            get
            {
                return this._override;
            }
            set
            {
                this._override = value;
            }
        }
    }


    /// <summary>
    /// Carries a single idref attribute; the profile selection and refinement types build on it,
    /// and sub elements are read as it.
    /// </summary>
    public class idrefType
    {

        protected string _idref;

        [System.Xml.Serialization.XmlAttribute(DataType = "string")]
        public string idref
        {
            get
            {
                return this._idref;
            }
            set
            {
                this._idref = value;
            }
        }
    }

    /// <summary>
    /// Adds an override flag next to the idref; like other bools here, it is always written.
    /// </summary>
    public class overideableIdrefType : idrefType
    {
        protected bool _override;

        [System.Xml.Serialization.XmlAttribute("override", DataType = "boolean")]
        public bool myoverride
        {
            get
            {
                return this._override;
            }
            set
            {
                this._override = value;
            }
        }
    }


    /// <summary>
    /// Pairs an idref with a selected flag; an unset flag is written as selected="false".
    /// </summary>
    public class profileSelectType : idrefType
    {

        protected bool _selected;

        [System.Xml.Serialization.XmlAttribute("selected", DataType = "boolean")]
        public bool selected
        {
            get
            {
                return this._selected;
            }
            set
            {
                this._selected = value;
            }
        }
    }

    /// <summary>
    /// Refines a rule reference with optional weight, selector, severity and role attributes.
    /// </summary>
    public class profileRefineRuleType : idrefType
    {
        protected decimal _weight;
        protected string _selector;
        protected xccdf.XCCDFEnum.severityEnum _severity;
        protected xccdf.XCCDFEnum.roleEnum _role;

        [System.Xml.Serialization.XmlAttribute("weight", DataType = "decimal")]
        public decimal weight
        {
            get { return this._weight; }
            set
            {
                // Negative weights are clamped, not rejected: setting -2.5 stores 0.0, while 3.2
                // is kept as is. Values read from XML go through this setter too, so a negative
                // weight in a file reads back as 0.
                if (value < 0)
                    value = 0.0M;

                this._weight = value;
            }
        }

        /// <summary>
        /// XmlSerializer treats a public bool named weightSpecified as the switch for writing
        /// weight, and XmlIgnore keeps the flag out of the XML. The weight setter does not set it,
        /// so code that assigns weight must also set weightSpecified to true or the attribute is
        /// dropped. On read the serializer sets it when the attribute is present.
        /// </summary>
        [XmlIgnore]
        public bool weightSpecified;

        /// <summary>
        /// A null selector is not written.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("selector", DataType = "string")]
        public string selector
        {
            get
            {
                return this._selector;
            }
            set
            {
                this._selector = value;
            }
        }

        /// <summary>
        /// String view of severityEnum: Invalid becomes null so no severity attribute is emitted,
        /// and text read from XML is converted back with StringEnum.Parse.
        /// </summary>
        [XmlAttribute(AttributeName = "severity", DataType = "string")]
        public string severity
        {
            get
            {
                if (this._severity == XCCDFEnum.severityEnum.Invalid) return null;
                return (StringEnum.GetStringValue(this._severity));
            }
            set { this._severity = (XCCDFEnum.severityEnum)StringEnum.Parse(typeof(XCCDFEnum.severityEnum), value, true); }
        }

        /// <summary>
        /// Same conversion pattern as severity, over roleEnum.
        /// </summary>
        [XmlAttribute(AttributeName = "role", DataType = "string")]
        public string role
        {
            get
            {
                if (this._role == XCCDFEnum.roleEnum.Invalid) return null;
                return (StringEnum.GetStringValue(this._role));
            }
            set { this._role = (XCCDFEnum.roleEnum)StringEnum.Parse(typeof(XCCDFEnum.roleEnum), value, true); }
        }
    }

    /// <summary>
    /// Pairs an idref with the element's character content, which holds the value being set.
    /// </summary>
    public class profileSetValueType : idrefType
    {

        protected string _text;

        [System.Xml.Serialization.XmlText]
        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }
    }

    /// <summary>
    /// Refines a value reference with an optional selector and an operator attribute.
    /// </summary>
    public class profileRefineValueType : idrefType
    {

        protected string _selector;
        protected xccdf.XCCDFEnum.Operation _operation;

        [System.Xml.Serialization.XmlAttribute("selector", DataType = "string")]
        public string selector
        {
            get
            {
                return this._selector;
            }
            set
            {
                this._selector = value;
            }
        }

        /// <summary>
        /// The XML attribute is named operator and backed by the Operation enum; Invalid yields
        /// null and the attribute is left out.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "operator", DataType = "string")]
        public string myoperation
        {
            get
            {
                if (this._operation == XCCDFEnum.Operation.Invalid) return null;
                return (StringEnum.GetStringValue(this._operation));
            }
            set { this._operation = (XCCDFEnum.Operation)StringEnum.Parse(typeof(XCCDFEnum.Operation), value, true); }
        }
    }


    /// <summary>
    /// Adds character content to the lang and override attributes inherited from the base; the html
    /// and sub variants below build on it.
    /// </summary>
    public class textType : xccdf_basetype
    {

        protected string _text;

        [System.Xml.Serialization.XmlText]
        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }
    }


    /// <summary>
    /// Holds an id attribute and text, without the lang or override attributes of textType.
    /// </summary>
    public class plainTextType
    {

        protected string _id;

        protected string _text;

        [System.Xml.Serialization.XmlAttribute(DataType = "string")]
        public string id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        [System.Xml.Serialization.XmlText]
        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }
    }

    /// <summary>
    /// Extends textType so that child elements inside the text are kept as raw XmlElement nodes.
    /// </summary>
    public class htmlTextType : textType
    {
        /// <summary>
        /// Starts empty so callers can add to it without a null check; assigning null through the
        /// setter makes later reads return null.
        /// </summary>
        private List<XmlElement> _any = new List<XmlElement>();
        /// <summary>
        /// XmlAnyElement collects every child element that no other member maps and writes them
        /// back in list order, so the markup passes through without being interpreted.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElement]
        public List<XmlElement> any
        {
            get
            {
                return this._any;
            }
            set
            {
                this._any = value;
            }
        }
    }

    /// <summary>
    /// Adds a list of sub references to the raw-markup text type.
    /// </summary>
    public class htmlTextWithSubType : htmlTextType
    {
        private List<idrefType> _sub = new List<idrefType>();
        /// <summary>
        /// Each sub element is read as an idrefType, so only its idref attribute survives a round
        /// trip.
        /// </summary>
        [XmlElement("sub", typeof(idrefType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<idrefType> sub
        {
            get
            {
                return this._sub;
            }
            set
            {
                this._sub = value;
            }
        }
    }

    /// <summary>
    /// Same sub list as htmlTextWithSubType, but over plain textType, so other child elements are
    /// not captured.
    /// </summary>
    public class textWithSubType : textType
    {
        private List<idrefType> _sub = new List<idrefType>();
        [XmlElement("sub", typeof(idrefType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<idrefType> sub
        {
            get
            {
                return this._sub;
            }
            set
            {
                this._sub = value;
            }
        }
    }

    /// <summary>
    /// Holds an id plus xml:base and xml:lang; there is no text member, so the notice's character
    /// content is not kept.
    /// </summary>
    public class noticeType
    {

        protected string _id;

        protected string _lang;

        protected string _base;

        [System.Xml.Serialization.XmlAttribute(DataType = "string")]
        public string id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        /// <summary>
        /// Placement in the XML namespace makes this attribute serialize as xml:base.
        /// </summary>
        [XmlAttribute("base", DataType = "string", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string mybase
        {
            get
            {
                return this._base;
            }
            set
            {
                this._base = value;
            }
        }

        [XmlAttribute(DataType = "string", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string lang
        {
            get
            {
                return this._lang;
            }
            set
            {
                this._lang = value;
            }
        }
    }


    /// <summary>
    /// Pairs a system attribute with the identifier text.
    /// </summary>
    public class identType
    {

        protected string _system;

        protected string _text;

        [System.Xml.Serialization.XmlAttribute(DataType = "string")]
        public string system
        {
            get
            {
                return this._system;
            }
            set
            {
                this._system = value;
            }
        }

        [System.Xml.Serialization.XmlText]
        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }
    }


    /// <summary>
    /// Pairs a uri attribute with the element text.
    /// </summary>
    public class urireferenceType
    {

        protected string _uri;

        protected string _text;

        [System.Xml.Serialization.XmlAttribute(DataType = "string")]
        public string uri
        {
            get
            {
                return this._uri;
            }
            set
            {
                this._uri = value;
            }
        }

        [System.Xml.Serialization.XmlText]
        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }
    }

    /// <summary>
    /// Holds an href, an override flag, the text content and any unmapped child elements, so
    /// structured reference content round-trips as raw XML.
    /// </summary>
    public class referenceType
    {

        protected string _href;

        protected bool _override;

        protected string _text;
        /// <summary>
        /// Starts empty; child elements not matched by another member are gathered here.
        /// </summary>
        private List<XmlElement> _any = new List<XmlElement>();

        [System.Xml.Serialization.XmlAttribute(DataType = "string")]
        public string href
        {
            get
            {
                return this._href;
            }
            set
            {
                this._href = value;
            }
        }

        /// <summary>
        /// Always written, as override="false" when unset.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("override", DataType = "boolean")]
        public bool myoverride
        {
            get
            {
                return this._override;
            }
            set
            {
                this._override = value;
            }
        }

        [System.Xml.Serialization.XmlText]
        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }

        [System.Xml.Serialization.XmlAnyElement]
        public List<System.Xml.XmlElement> any
        {
            get
            {
                return this._any;
            }
            set
            {
                this._any = value;
            }
        }
    }


    public class versionType
    {
        /// <summary>
        /// A new instance is stamped with the current local time, so serializing it writes its
        /// creation time even if time is never assigned. When read from XML the serializer runs
        /// this constructor first, and the stamp is replaced only if a time attribute is present.
        /// </summary>
        public versionType()
        {
            this._time = DateTime.Now;
        }
        private System.DateTime _time;

        protected string _update;

        protected string _text;

        /// <summary>
        /// Written in xsd dateTime form.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(DataType = "dateTime")]
        public System.DateTime time
        {
            get
            {
                return this._time;
            }
            set
            {
                this._time = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("update", DataType = "string")]
        public string update
        {
            get
            {
                return this._update;
            }
            set
            {
                this._update = value;
            }
        }

        [System.Xml.Serialization.XmlText]
        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }
    }


    /// <summary>
    /// Pairs status text with a date attribute.
    /// </summary>
    public class statusType
    {

        protected string _text;

        private System.DateTime _date;

        [System.Xml.Serialization.XmlText]
        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }

        /// <summary>
        /// With DataType date, only the calendar date is written; any time of day is dropped, and a
        /// value read back sits at midnight.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(DataType = "date")]
        public System.DateTime date
        {
            get
            {
                return this._date;
            }
            set
            {
                this._date = value;
            }
        }
    }


    /// <summary>
    /// Pairs a name attribute with the parameter's text.
    /// </summary>
    public class paramType
    {

        protected string _text;

        protected string _name;

        [System.Xml.Serialization.XmlText]
        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("name", DataType = "string")]
        public string name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }
    }

    /// <summary>
    /// Holds a system attribute and its list of param children.
    /// </summary>
    public class modelType
    {
        /// <summary>
        /// Empty by default, so a model without parameters writes no param elements.
        /// </summary>
        private List<paramType> _param = new List<paramType>();
        protected string _system;

        [System.Xml.Serialization.XmlElement("param", typeof(paramType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<paramType> param
        {
            get
            {
                return this._param;
            }
            set
            {
                this._param = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute(DataType = "string")]
        public string system
        {
            get
            {
                return this._system;
            }
            set
            {
                this._system = value;
            }
        }
    }
    /// <summary>
    /// Adds no members; it reuses the html text with sub references under its own type name.
    /// </summary>
    public class warningType : htmlTextWithSubType
    {

    }

    /// <summary>
    /// Base for the selectable value forms, supplying the optional selector attribute that GetValue
    /// matches on.
    /// </summary>
    public class selBaseType
    {

        protected string _selector;

        [System.Xml.Serialization.XmlAttribute("selector", DataType = "string")]
        public string selector
        {
            get
            {
                return this._selector;
            }
            set
            {
                this._selector = value;
            }
        }
    }


    /// <summary>
    /// A selector plus a string value held as the element text.
    /// </summary>
    public class selStringType : selBaseType
    {

        protected string _text;

        [System.Xml.Serialization.XmlText]
        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }
    }


    /// <summary>
    /// A selector plus a number held as the element text.
    /// </summary>
    public class selNumType : selBaseType
    {

        /// <summary>
        /// Stored as a decimal but exposed as a string, because the text content is mapped as a
        /// string. Conversion in both directions uses the invariant culture, so the decimal point
        /// is '.' on any machine.
        /// </summary>
        protected decimal _num;

        [System.Xml.Serialization.XmlText]
        public string num
        {
            get
            {
                // Decimal keeps its scale, so text "2.50" reads back and is written again as
                // "2.50", and an instance never assigned writes "0".
                return _num.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            set
            {
                // Text that is not a number, such as "abc" or an empty string, makes decimal.Parse
                // throw, and deserialization of the enclosing document fails with it.
                this._num = decimal.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>
    /// A selector, a mustMatch flag and the list of choices offered.
    /// </summary>
    public class selChoicesType : selBaseType
    {
        private List<string> _choice = new List<string>();
        protected bool _mustMatch;

        /// <summary>
        /// Always written, as mustMatch="false" when unset.
        /// </summary>
        [XmlAttribute("mustMatch", DataType = "boolean")]
        public bool mustMatch
        {
            get
            {
                return this._mustMatch;
            }
            set
            {
                this._mustMatch = value;
            }
        }

        /// <summary>
        /// Each choice element's text becomes one string, in document order.
        /// </summary>
        [XmlElement("choice", typeof(string), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<string> choice
        {
            get
            {
                return this._choice;
            }
            set
            {
                this._choice = value;
            }
        }
    }


    /// <summary>
    /// Fix text with raw markup and sub references, plus reboot, disruption, complexity and
    /// strategy attributes.
    /// </summary>
    public class fixTextType : htmlTextWithSubType
    {

        /// <summary>
        /// Always written, as reboot="false" when unset.
        /// </summary>
        protected bool _reboot;

        /// <summary>
        /// Disruption and complexity share severityEnum, and both use the same Invalid-to-null
        /// rule.
        /// </summary>
        protected xccdf.XCCDFEnum.severityEnum _disruption;

        protected xccdf.XCCDFEnum.severityEnum _complexity;

        protected xccdf.XCCDFEnum.strategyEnum _strategy;

        [System.Xml.Serialization.XmlAttribute("reboot", DataType = "boolean")]
        public bool reboot
        {
            get
            {
                return this._reboot;
            }
            set
            {
                this._reboot = value;
            }
        }

        [XmlAttribute(AttributeName = "disruption", DataType = "string")]
        public string disruption
        {
            get
            {
                // Invalid yields null, so no disruption attribute is written.
                if (this._disruption == XCCDFEnum.severityEnum.Invalid) return null;
                return (StringEnum.GetStringValue(this._disruption));
            }
            set { this._disruption = (XCCDFEnum.severityEnum)StringEnum.Parse(typeof(XCCDFEnum.severityEnum), value, true); }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "complexity", DataType = "string")]
        public string complexity
        {
            get
            {
                // Invalid yields null, so no complexity attribute is written.
                if (this._complexity == XCCDFEnum.severityEnum.Invalid) return null;
                return (StringEnum.GetStringValue(this._complexity));
            }
            set { this._complexity = (XCCDFEnum.severityEnum)StringEnum.Parse(typeof(XCCDFEnum.severityEnum), value, true); }
        }

        /// <summary>
        /// Backed by strategyEnum; when the enum is Invalid the attribute is omitted.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "strategy", DataType = "string")]
        public string strategy
        {
            get
            {
                if (this._strategy == XCCDFEnum.strategyEnum.Invalid) return null;
                return (StringEnum.GetStringValue(this._strategy));
            }
            set { this._strategy = (XCCDFEnum.strategyEnum)StringEnum.Parse(typeof(XCCDFEnum.strategyEnum), value, true); }
        }
    }
}


namespace xccdf
{

    /// <summary>
    /// A value item with a type and an operator, plus lists of alternatives for the value, its
    /// default, match patterns, numeric bounds, choices and sources; entries in each list can be
    /// told apart by selector.
    /// </summary>
    public class valueType : ItemType
    {
        protected xccdf.XCCDFEnum.valType _valtype;
        protected xccdf.XCCDFEnum.Operation _operation;
        /// <summary>
        /// Every list starts empty, so GetValue and other readers meet an empty list rather than
        /// null unless a setter was handed null.
        /// </summary>
        private List<xccdf.types.selStringType> _value = new List<xccdf.types.selStringType>();
        private List<xccdf.types.selStringType> _default = new List<xccdf.types.selStringType>();
        private List<xccdf.types.selStringType> _match = new List<xccdf.types.selStringType>();
        private List<xccdf.types.selNumType> _lower_bound = new List<xccdf.types.selNumType>();
        private List<xccdf.types.selNumType> _upper_bound = new List<xccdf.types.selNumType>();
        private List<xccdf.types.selChoicesType> _choices = new List<xccdf.types.selChoicesType>();
        private List<xccdf.types.urireferenceType> _source = new List<xccdf.types.urireferenceType>();

        /// <summary>
        /// The XML attribute is named type and backed by valType; Invalid is written as no
        /// attribute.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "type", DataType = "string")]
        public string valtype
        {
            get
            {
                if (this._valtype == XCCDFEnum.valType.Invalid) return null;
                return (StringEnum.GetStringValue(this._valtype));
            }
            set { this._valtype = (XCCDFEnum.valType)StringEnum.Parse(typeof(XCCDFEnum.valType), value, true); }
        }

        /// <summary>
        /// Same operator mapping as profileRefineValueType, with the same Invalid-to-null rule.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "operator", DataType = "string")]
        public string myoperation
        {
            get
            {
                if (this._operation == XCCDFEnum.Operation.Invalid) return null;
                return (StringEnum.GetStringValue(this._operation));
            }
            set { this._operation = (XCCDFEnum.Operation)StringEnum.Parse(typeof(XCCDFEnum.Operation), value, true); }
        }

        /// <summary>
        /// Each value element becomes one selStringType; GetValue searches only this list.
        /// </summary>
        [System.Xml.Serialization.XmlElement("value", typeof(xccdf.types.selStringType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.selStringType> value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
            }
        }

        /// <summary>
        /// Default entries, kept separate from value and not consulted by GetValue.
        /// </summary>
        [System.Xml.Serialization.XmlElement("default", typeof(xccdf.types.selStringType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.selStringType> mydefault
        {
            get
            {
                return this._default;
            }
            set
            {
                this._default = value;
            }
        }

        [System.Xml.Serialization.XmlElement("match", typeof(xccdf.types.selStringType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.selStringType> match
        {
            get
            {
                return this._match;
            }
            set
            {
                this._match = value;
            }
        }

        /// <summary>
        /// Bound entries are numeric, so their text must parse as a decimal or reading fails.
        /// </summary>
        [System.Xml.Serialization.XmlElement("lower-bound", typeof(xccdf.types.selNumType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.selNumType> lower_bound
        {
            get
            {
                return this._lower_bound;
            }
            set
            {
                this._lower_bound = value;
            }
        }

        [System.Xml.Serialization.XmlElement("upper-bound", typeof(xccdf.types.selNumType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.selNumType> upper_bound
        {
            get
            {
                return this._upper_bound;
            }
            set
            {
                this._upper_bound = value;
            }
        }

        /// <summary>
        /// Each choices element carries its own selector, mustMatch flag and choice list.
        /// </summary>
        [System.Xml.Serialization.XmlElement("choices", typeof(xccdf.types.selChoicesType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.selChoicesType> choices
        {
            get
            {
                return this._choices;
            }
            set
            {
                this._choices = value;
            }
        }

        [System.Xml.Serialization.XmlElement("source", typeof(xccdf.types.urireferenceType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.urireferenceType> source
        {
            get
            {
                return this._source;
            }
            set
            {
                this._source = value;
            }
        }

        /// <summary>
        /// Returns the text of the first value entry whose selector equals the argument by ordinal
        /// comparison, or an empty string if none does. Example: with entries (no selector, "5")
        /// and (selector "strict", "3"), GetValue("strict") returns "3". GetValue(null) returns
        /// "5", because an absent attribute leaves selector null. GetValue("loose") returns "".
        /// With duplicate selectors, the earliest entry wins.
        /// </summary>
        public string GetValue(string selector)
        {
            // find the selected value
            xccdf.types.selStringType selString = value.Find(delegate(xccdf.types.selStringType vType) { if (vType.selector == selector) return true; else return false; });
            // An empty string comes back both when nothing matches and when the match has empty
            // text, while a match whose text is null returns null.
            if (selString != null)
            {
                return selString.text;
            }
            else
                return "";
        }

    }
    /// <summary>
    /// A message with a severity attribute and text content.
    /// </summary>
    public class messageType
    {
        protected XCCDFEnum.MsgSevEnum _severity;
        protected string _text;

        [XmlAttribute(AttributeName = "severity", DataType = "string")]
        public string severity
        {
            get
            {
                if (this._severity == XCCDFEnum.MsgSevEnum.Invalid) return null;
                return StringEnum.GetStringValue(this._severity);
            }
            // Unlike the other enum setters, a parse failure here is caught and logged instead of
            // propagating, so an unknown severity does not abort reading. The field keeps whatever
            // it held before, which on a fresh object is the enum's default value.
            set
            {
                try
                {
                    this._severity = (XCCDFEnum.MsgSevEnum)StringEnum.Parse(typeof(XCCDFEnum.MsgSevEnum), value, true);
                }
                catch (Exception e)
                {
                    // Only the exception message is logged, under the error area at Info level.
                    Log.writeline(Log.LogArea.error, TraceLevel.Info, e.Message);
                }
            }
        }

        [XmlText]
        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }
    }

    /// <summary>
    /// Holds the context and parentContenxt attributes and the result text.
    /// </summary>
    public class instanceResultType
    {
        protected string _context;
        protected string _parentContenxt;
        protected string _text;
        /// <summary>
        /// No DataType is given, so the value is treated as a plain string, and a null value is not
        /// written.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("context")]
        public string context
        {
            get
            {
                return this._context;
            }
            set
            {
                this._context = value;
            }
        }
        [System.Xml.Serialization.XmlAttribute("parentContenxt")]
        public string parentContenxt
        {
            get
            {
                return this._parentContenxt;
            }
            set
            {
                this._parentContenxt = value;
            }
        }
        /// <summary>
        /// Character content of the element, mapped alongside the two attributes.
        /// </summary>
        [System.Xml.Serialization.XmlText]
        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }
    }
}
