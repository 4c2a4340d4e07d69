/*
 * Maps a platform specification for XmlSerializer as a list of facts plus a list of platforms.
 * Each platform holds logical tests that group fact references under one operator. PSPlogicaltest
 * writes its operator as text in XML but keeps it as an OVAL operator enum in memory.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace xccdf
{
    public class PSFact
    {
        [XmlAttribute(DataType = "string")]
        public string name;
        [XmlElement("title")]
        public string title;
    }

    public class PSFactref
    {
        [XmlAttribute(DataType = "string")]
        public string name;
        [XmlElement("title")]
        public string title;
    }

    public class PSPlatform
    {
        [XmlAttribute(DataType = "string")]
        public string id;
        [XmlElement("title")]
        public string title;
        [XmlElement("logical-test", typeof(PSPlogicaltest))]
        public List<PSPlogicaltest> fact = new List<PSPlogicaltest>();
    }

    public class PSPlogicaltest
    {
        [XmlAttribute(AttributeName = "operator", DataType = "string")]
        public string myoperator
        {
            get
            {
                // A zero enum value yields null, so XmlSerializer leaves the operator attribute
                // out. Any other value is written as its StringValue text.
                if (_operator == 0)
                    return null;
                return pelsaTro.Common.StringEnum.GetStringValue(_operator);
            }
            // Parses case-insensitively into the enum, replacing the AND default set on the field.
            set { _operator = (Oval5.OvalEnum.Operator)pelsaTro.Common.StringEnum.Parse(typeof(Oval5.OvalEnum.Operator), value, true); }
        }

        [XmlIgnore]
        public Oval5.OvalEnum.Operator _operator = Oval5.OvalEnum.Operator.AND_OPERATOR;
        [XmlElement("fact-ref", typeof(PSFactref))]
        public List<PSFactref> factref = new List<PSFactref>();
    }

    public class PlatformSpecification
    {
        [XmlElement("Fact", typeof(PSFact))]
        public List<PSFact> fact = new List<PSFact>();
        [XmlElement("Platform", typeof(PSPlatform))]
        public List<PSPlatform> platform = new List<PSPlatform>();
    }
}
