/*
 * Parses an XCCDF 1.1 benchmark document and scores it against a target. The XML serializer fills
 * the properties from the root element's attributes and children, and the list properties start
 * empty, so absent elements leave empty lists. Process scores the top-level groups first and then
 * the rules, passing the same target and test result to each child's Process. It combines their
 * scores into a weighted mean, and each group recurses the same way through its own children.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;
using xccdf.types;
using pelsaTro.Common;
using Oval5;

namespace xccdf
{
  [XmlRootAttribute("Benchmark", Namespace = "http://checklists.nist.gov/xccdf/1.1", IsNullable = false)]
  public class Benchmark : XCCDFGenericBaseType
  {
    /// <summary>
    /// Bound to the xsi:schemaLocation attribute, so the schema hint round-trips as one unparsed
    /// string.
    /// </summary>
    private string _schemaLocation;
    [XmlAttribute(DataType = "string", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
    public string schemaLocation
    {
      get { return _schemaLocation; }
      set { _schemaLocation = value; }
    }

    protected string _lang;
    [XmlAttribute(DataType = "string", Namespace = "http://www.w3.org/XML/1998/namespace")]
    public string lang
    {
      get { return _lang; }
      set { _lang = value; }
    }

    protected bool _resolved = false;
    [XmlAttribute("resolved", DataType = "boolean")]
    public bool resolved
    {
      get { return _resolved; }
      set { _resolved = value; }
    }

    private List<noticeType> _notice = new List<noticeType>();
    [XmlElement("notice", typeof(noticeType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<noticeType> notice
    {
      get { return _notice; }
      set { _notice = value; }
    }

    private List<htmlTextWithSubType> _front_matter = new List<htmlTextWithSubType>();
    [XmlElement("front-matter", typeof(htmlTextWithSubType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<htmlTextWithSubType> front_matter
    {
      get { return _front_matter; }
      set { _front_matter = value; }
    }

    private List<htmlTextWithSubType> _rear_matter = new List<htmlTextWithSubType>();
    [XmlElement("rear-matter", typeof(htmlTextWithSubType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<htmlTextWithSubType> rear_matter
    {
      get { return _rear_matter; }
      set { _rear_matter = value; }
    }

    private List<plainTextType> _plain_text = new List<plainTextType>();
    [XmlElement("plain-text", typeof(plainTextType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<plainTextType> plain_text
    {
      get { return _plain_text; }
      set { _plain_text = value; }
    }

    private List<htmlTextType> _metadata = new List<htmlTextType>();
    [XmlElement("metadata", typeof(htmlTextType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<htmlTextType> metadata
    {
      get { return _metadata; }
      set { _metadata = value; }
    }

    private List<modelType> _model = new List<modelType>();
    [XmlElement("model", typeof(modelType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<modelType> model
    {
      get { return _model; }
      set { _model = value; }
    }

    private List<profileType> _Profile = new List<profileType>();
    [XmlElement("Profile", typeof(profileType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<profileType> Profile
    {
      get { return _Profile; }
      set { _Profile = value; }
    }

    private List<valueType> _Value = new List<valueType>();
    [XmlElement("Value", typeof(valueType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<valueType> Value
    {
      get { return _Value; }
      set { _Value = value; }
    }

    private List<groupType> _Group = new List<groupType>();
    [XmlElement("Group", typeof(groupType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<groupType> Group
    {
      get { return _Group; }
      set { _Group = value; }
    }

    /// <summary>
    /// A single optional element from the separate xccdf-p namespace; it stays null when the
    /// document has none.
    /// </summary>
    private PlatformSpecification _ps;
    [XmlElement("Platform-Specification", typeof(PlatformSpecification), Namespace = "http://checklists.nist.gov/xccdf-p/1.1")]
    public PlatformSpecification ps
    {
      get { return _ps; }
      set { _ps = value; }
    }

    private List<ruleType> _Rule = new List<ruleType>();
    [XmlElement("Rule", typeof(ruleType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<ruleType> Rule
    {
      get { return _Rule; }
      set { _Rule = value; }
    }

    /// <summary>
    /// Left null until first read so GetCopy can clear it; the getter then creates an empty list,
    /// so readers never see null, even after null is assigned.
    /// </summary>
    private List<testResultType> _TestResult;
    [XmlElement("TestResult", typeof(testResultType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<testResultType> TestResult
    {
      get
      {
        if (_TestResult == null)
        {
          _TestResult = new List<testResultType>();
        }
        return _TestResult;
      }
      set { _TestResult = value; }
    }

    /// <summary>
    /// MemberwiseClone copies fields shallowly, so the copy shares the group, rule, profile and
    /// other lists with this benchmark, and editing them affects both. Only the test results are
    /// detached: the field is nulled, so the copy's getter creates its own empty list.
    /// </summary>
    public Benchmark GetCopy()
    {
      Benchmark rtn = (Benchmark)this.MemberwiseClone();
      rtn._TestResult = null;
      return rtn;
    }

    /// <summary>
    /// Returns the weighted mean of the child scores that are zero or higher. Example: a group
    /// scoring 1.0 with weight 2 and a rule scoring 0.5 with weight 1 give s = 2.5 and w = 3, so
    /// the result is about 0.833. No selection, requires or conflicts check is made at this level,
    /// and the result is 0 rather than -1 when nothing is counted.
    /// </summary>
    public decimal Process(pelsaTro.Common.Target t, testResultType tr)
    {
      int count = 0;
      decimal s = (decimal)0.0;
      decimal w = (decimal)0.0;
      Log.writeline(4, 2, "Benchmark: Processing");
      foreach (groupType g in Group)
      {
        // An exception thrown anywhere below a child is logged here, and that child adds nothing
        // to the sums while the loop moves on to the next one.
        try
        {
          decimal rs = g.Process(t, tr);
          // A negative score marks an excluded child, such as an unselected group or one with no
          // counted children, so neither its score nor its weight enters the sums.
          if (rs >= (decimal)0.0)
          {
            w += g.weight;
            count++;
            s += (rs * g.weight);
          }
        }
        catch (Exception err)
        {
          Log.writeline(1, 1, "Benchmark:Process: groupType: err " + err.ToString());
        }
      }
      foreach (ruleType r in Rule)
      {
        try
        {
          decimal rs = r.Process(t, tr);
          if (rs >= (decimal)0.0)
          {
            w += r.weight;
            count++;
            s += (rs * r.weight);
          }
        }
        catch (Exception err)
        {
          Log.writeline(1, 1, "Benchmark:Process: ruleType: err " + err.ToString());
        }
      }
      try
      {
        Log.writeline(4, 1, "Benchmark:Process: score:  before = " + s.ToString());
        // With no counted children or only zero weights, w is 0 and the score becomes 0 instead of
        // dividing by zero.
        s = ((w == (decimal)0.0) ? (decimal)0.0 : (s / w));
        Log.writeline(4, 1, "Benchmark:Process: score:  after = " + s.ToString());
      }
      catch (Exception err2)
      {
        Log.writeline(1, 1, "Benchmark:Process: score : err " + err2.ToString());
      }
      return s;
    }
  }
}
