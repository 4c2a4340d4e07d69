/*
 * Serializer-bound classes for the XCCDF platform specification: named facts, and platforms whose
 * logical tests refer to facts by name and join them with an operator. They hold data only, and no
 * method here evaluates a test.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Oval5;
using pelsaTro;
using pelsaTro.Common;

namespace xccdf
{
  // /xccdf_benchmark/platform-specification/platform[*]/logical-test

  public class PSPlogicaltest
  {
    /// <summary>
    /// The enum stays out of the XML and myoperator carries it instead. It defaults to AND when the
    /// attribute is absent, and INVALID maps to null so the serializer omits the attribute.
    /// </summary>
    [XmlIgnore]
    public OvalEnum.Operator _operator = OvalEnum.Operator.AND;
    [XmlAttribute(AttributeName = "operator", DataType = "string")]
    public string myoperator
    {
      get
      {
        return _operator == OvalEnum.Operator.INVALID ? null : StringEnum.GetStringValue(_operator);
      }
      set { _operator = (OvalEnum.Operator)StringEnum.Parse(typeof(OvalEnum.Operator), value, true); }
    }

    [XmlElement("fact-ref", typeof(PSFactref))]
    public List<PSFactref> factref = new List<PSFactref>();

  }

  public class PSPlatform
  {
    [XmlAttribute(DataType = "string")]
    public string id;
    [XmlElement("title")]
    public string title;
    /// <summary>
    /// The list named fact holds logical-test elements, not Fact elements.
    /// </summary>
    [XmlElement("logical-test", typeof(PSPlogicaltest))]
    public List<PSPlogicaltest> fact = new List<PSPlogicaltest>();
  }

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

  // /xccdf_benchmark/platform-specification

  public class PlatformSpecification
  {
    [XmlElement("Fact", typeof(PSFact))]
    public List<PSFact> fact = new List<PSFact>();

    [XmlElement("Platform", typeof(PSPlatform))]
    public List<PSPlatform> platform = new List<PSPlatform>();
  }
}
