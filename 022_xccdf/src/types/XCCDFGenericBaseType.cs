/*
 * Base class for Benchmark that holds the identifying and descriptive data common to XCCDF
 * elements, bound to XCCDF 1.1 elements by the XML serializer. The list properties start empty, so
 * absent elements leave empty lists, and version stays null when missing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using xccdf.types;


namespace xccdf.types
{
  public class XCCDFGenericBaseType
  {
    /// <summary>
    /// Serialized with the NCName schema type. The setter only stores the value, so unlike
    /// ItemType, a Benchmark's id never enters XCCDF_Cache.xccdfItem.
    /// </summary>
    [XmlAttribute(DataType = "NCName")]
    public String id
    {
      get { return _id; }
      set { _id = value; }
    }
    protected String _id;
    private List<xccdf.types.statusType> _status = new List<xccdf.types.statusType>();
    [XmlElement("status", typeof(statusType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<xccdf.types.statusType> status
    {
      get { return _status; }
      set { _status = value; }
    }

    private xccdf.types.versionType _version;
    [XmlElement("version", typeof(versionType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public xccdf.types.versionType version
    {
      get { return _version; }
      set { _version = value; }
    }

    /// <summary>
    /// Titles here are plain textType, whereas ItemType uses textWithSubType for its titles.
    /// </summary>
    private List<textType> _title = new List<textType>();
    [XmlElement("title", typeof(textType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<textType> title
    {
      get { return _title; }
      set { _title = value; }
    }

    private List<htmlTextWithSubType> _description = new List<htmlTextWithSubType>();
    [XmlElement("description", typeof(htmlTextWithSubType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<htmlTextWithSubType> description
    {
      get { return _description; }
      set { _description = value; }
    }

    private List<referenceType> _reference = new List<referenceType>();
    [XmlElement("reference", typeof(referenceType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<referenceType> reference
    {
      get { return _reference; }
      set { _reference = value; }
    }

    /// <summary>
    /// Plain idrefType here, whereas selectable items use overideableIdrefType for their platform
    /// references.
    /// </summary>
    private List<idrefType> _platform = new List<idrefType>();
    [XmlElement("platform", typeof(idrefType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<idrefType> platform
    {
      get { return _platform; }
      set { _platform = value; }
    }

  }
}
