/*
 * Defines the shared item model for XCCDF groups and rules, plus a process-wide cache that links
 * items by id. When the XML serializer sets an item's id, the item stores itself in
 * XCCDF_Cache.xccdfItem. That is how checkRequires and checkConflicts later find the items they
 * name, so lookups succeed only for items already deserialized, and ids missing from the cache are
 * skipped. groupType.Process recurses through nested groups and rules, leaves out unselected
 * branches and combines child scores into a weighted mean, which Benchmark.Process then averages
 * again. Each enum pairs its members with their XML tokens through StringValue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using xccdf.types;
using pelsaTro.Common;

namespace xccdf
{
  /// <summary>
  /// These static tables live for the whole process. Items from every document loaded share one key
  /// space and stay referenced until they are removed or the table is replaced through its setter.
  /// </summary>
  public static class XCCDF_Cache
  {
    private static Dictionary<String, ItemType> _xccdfItem = new Dictionary<string, ItemType>();
    public static Dictionary<String, ItemType> xccdfItem
    {
      get { return _xccdfItem; }
      set { _xccdfItem = value; }
    }

    /// <summary>
    /// Benchmarks keyed by string; nothing in this file adds to it.
    /// </summary>
    private static Dictionary<String, Benchmark> _xccdfbms = new Dictionary<string, Benchmark>();
    public static Dictionary<String, Benchmark> xccdfbms
    {
      get { return _xccdfbms; }
      set { _xccdfbms = value; }
    }
  }
    
  /// <summary>
  /// Each enum numbers its members from 1, so a default value of 0 matches no named member; for
  /// example, an uninitialized resultEnum field holds 0, not PASS_RESULT.
  /// </summary>
  public class XCCDFEnum
  {
    public enum MsgSevEnum { 
      [StringValue("error")]
      ERROR_MSGSEV = 1, 
      [StringValue("warning")]
      WARNING_MSGSEV, 
      [StringValue("info")]
      INFO_MSGSEV 
    };
    public enum Operation { 
      [StringValue("equals")]
      EQUALS_OPERATION = 1, 
      [StringValue("not equal")]
      NOT_EQUAL_OPERATION, 
      [StringValue("greater than")]
      GREATER_THAN_OPERATION, 
      [StringValue("less than")]
      LESS_THAN_OPERATION, 
      [StringValue("greater than or equal")]
      GREATER_THAN_OR_EQUAL_OPERATION, 
      [StringValue("less than or equal")]
      LESS_THAN_OR_EQUAL_OPERATION, 
      [StringValue("bitwise and")]
      BITWISE_AND_OPERATION, 
      [StringValue("bitwise or")]
      BITWISE_OR_OPERATION, 
      [StringValue("pattern match")]
      PATTERN_MATCH_OPERATION
    };
    public enum resultEnum { 
      [StringValue("pass")]
      PASS_RESULT = 1, 
      [StringValue("fail")]
      FAIL_RESULT, 
      [StringValue("unknown")]
      UNKNOWN_RESULT, 
      [StringValue("error")]
      ERROR_RESULT, 
      [StringValue("notchecked")]
      NOT_CHECKED_RESULT, 
      [StringValue("notapplicable")]
      NOT_APPLICABLE_RESULT, 
      [StringValue("notselected")]
      NOT_SELECTED_RESULT, 
      [StringValue("informational")]
      INFORMATIONAL_RESULT, 
      [StringValue("fixed")]
      FIXED_RESULT 
    };
    public enum roleEnum { 
      [StringValue("full")]
      FULL_ROLE = 1, 
      [StringValue("unscored")]
      UNSCORED_ROLE, 
      [StringValue("unchecked")]
      UNCHECKED_ROLE 
    };
    public enum severityEnum { 
      [StringValue("unknown")]
      UNKOWN_SEV = 1, 
      [StringValue("info")]
      INFO_SEV, 
      [StringValue("low")]
      LOW_SEV, 
      [StringValue("medium")]
      MEDIUM_SEV, 
      [StringValue("high")]
      HIGH_SEV 
    };
    public enum strategyEnum { 
      [StringValue("unknown")]
      UNKNOWN_STRATEGY = 1, 
      [StringValue("configure")]
      CONFIG_STRATEGY, 
      [StringValue("combination")]
      COMBINE_STRATEGY, 
      [StringValue("disable")]
      DISABLE_STRATEGY, 
      [StringValue("enable")]
      ENABLE_STRATEGY, 
      [StringValue("patch")]
      PATCH_STRATEGY, 
      [StringValue("policy")]
      POLICY_STRATEGY, 
      [StringValue("restrict")]
      RESTRICT_STRATEGY, 
      [StringValue("update")]
      UPDATE_STRATEGY 
    };
    public enum valType { 
      [StringValue("number")]
      NUMBER_VAL = 1, 
      [StringValue("string")]
      STRING_VAL, 
      [StringValue("boolean")]
      BOOL_VAL 
    };
    public XCCDFEnum() { }
  }

  /// <summary>
  /// Common attributes and elements of every XCCDF item. Only the id setter has a side effect; the
  /// other setters store the value as given.
  /// </summary>
  public class ItemType
  {
    protected string _id;
    [XmlAttribute(DataType = "string")]
    public string id
    {
      get { return _id; }
      set { 
        _id = value;
        // Every deserialized item registers itself under its id. A later item with the same id
        // replaces the earlier entry. A null id throws.
        XCCDF_Cache.xccdfItem[_id] = this;
      }
    }

    protected string _cluster_id;
    [XmlAttribute("cluster-id", DataType = "string")]
    public string cluster_id
    {
      get { return _cluster_id; }
      set { _cluster_id = value; }
    }

    protected string _extends;
    [XmlAttribute("extends", DataType = "string")]
    public string extends
    {
      get { return _extends; }
      set { _extends = value; }
    }

    /// <summary>
    /// abstract and base are C# keywords, hence the my prefix on this property and on mybase; the
    /// XML attribute names stay abstract and base.
    /// </summary>
    protected bool _abstract;
    [XmlAttribute("abstract", DataType = "boolean")]
    public bool myabstract
    {
      get { return _abstract; }
      set 
      {
        _abstract = value; 
      }
    }

    /// <summary>
    /// hidden and prohibitChanges are false when their attributes are absent, and myabstract also
    /// starts false as the bool default.
    /// </summary>
    protected bool _hidden = false;

    [XmlAttribute("hidden", DataType = "boolean")]
    public bool hidden
    {
      get { return _hidden; }
      set { _hidden = value; }
    }

    protected bool _prohibitChanges = false;
    [XmlAttribute("prohibitChanges", DataType = "boolean")]
    public bool prohibitChanges
    {
      get { return _prohibitChanges; }
      set { _prohibitChanges = value; }
    }

    protected string _lang;
    [XmlAttribute(DataType="string", Namespace="http://www.w3.org/XML/1998/namespace")]
    public string lang
    {
      get { return _lang; }
      set 
      { 
        _lang = value; 
      }
    }

    protected string _base;
    [XmlAttribute("base", DataType="string", Namespace="http://www.w3.org/XML/1998/namespace")]
    public string mybase
    {
      get { return _base; }
      set { _base = value; }
    }

    /// <summary>
    /// The list fields start empty, so absent child elements leave empty lists rather than null;
    /// version is a single element and stays null when missing.
    /// </summary>
    private List<statusType> _status = new List<statusType>();
    [XmlElement("status", typeof(statusType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<statusType> status
    {
      get 
      { 
        return _status;
      }
      set { _status = value; }
    }

    private versionType _version;
    [XmlElement("version", typeof(versionType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public versionType version
    {
      get { return _version; }
      set { _version = value; }
    }

    private List<textWithSubType> _title = new List<textWithSubType>();
    [XmlElement("title", typeof(textWithSubType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<textWithSubType> title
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

    private List<warningType> _warning = new List<warningType>();
    [XmlElement("warning", typeof(warningType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<warningType> warning
    {
      get { return _warning; }
      set { _warning = value; }
    }

    private List<textType> _question = new List<textType>();
    [XmlElement("question", typeof(textType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<textType> question
    {
      get { return _question; }
      set { _question = value; }
    }

    private List<referenceType> _reference = new List<referenceType>();
    [XmlElement("reference", typeof(referenceType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<referenceType> reference
    {
      get { return _reference; }
      set { _reference = value; }
    }

    /// <summary>
    /// Receives any character data written directly inside the item element, beside its child
    /// elements.
    /// </summary>
    protected string _text;
    [XmlText]
    public string text
    {
      get { return _text; }
      set { _text = value; }
    }

  }

    /// <summary>
    /// Process returns a score for the item. A negative value tells the caller to leave the item
    /// and its weight out of the weighted mean, as groupType.Process and Benchmark.Process do.
    /// </summary>
    public abstract class selectableItemType : ItemType
    {
        public abstract decimal Process(pelsaTro.Common.Target t, testResultType tr);

        protected bool _selected;
        /// <summary>
        /// Gets or sets if selected.
        /// </summary>
        /// <value>if selected.</value>
        [XmlAttribute("selected", DataType = "boolean")]
        public bool selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        /// <summary>
        /// The default weight is 1, so items without the attribute weigh equally.
        /// </summary>
        protected decimal _weight = (decimal)1;
        /// <summary>
        /// Gets or sets the weight.
        /// </summary>
        /// <value>The weight.</value>
        [XmlAttribute("weight", DataType = "decimal")]
        public decimal weight
        {
            get { return _weight; }
            set
            {
                // Weight must not be negative, so a value of -2 in the XML is stored as 0.
                // A weight of 0 keeps the item counted in the parent, but it contributes nothing.
                if (value < 0) value = (decimal)0.0;
                _weight = value;
            }
        }

        private List<htmlTextWithSubType> _rationale = new List<htmlTextWithSubType>();
        /// <summary>
        /// Gets or sets the rationale.
        /// </summary>
        /// <value>The rationale.</value>
        [XmlElement("rationale", typeof(htmlTextWithSubType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<htmlTextWithSubType> rationale
        {
            get { return _rationale; }
            set { _rationale = value; }
        }

        private List<overideableIdrefType> _platform = new List<overideableIdrefType>();
        /// <summary>
        /// Gets or sets the platform.
        /// </summary>
        /// <value>The platform.</value>
        [XmlElement("platform", typeof(overideableIdrefType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<overideableIdrefType> platform
        {
            get { return _platform; }
            set { _platform = value; }
        }

        private List<idrefType> _requires = new List<idrefType>();
        /// <summary>
        /// Gets or sets the requires.
        /// </summary>
        /// <value>The requires.</value>
        [XmlElement("requires", typeof(idrefType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<idrefType> requires
        {
            get { return _requires; }
            set { _requires = value; }
        }

        private List<idrefType> _conflicts = new List<idrefType>();
        /// <summary>
        /// Gets or sets the conflicts.
        /// </summary>
        /// <value>The conflicts.</value>
        [XmlElement("conflicts", typeof(idrefType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<idrefType> conflicts
        {
            get { return _conflicts; }
            set { _conflicts = value; }
        }
        /// <summary>
        /// XmlSerializer runs this constructor before applying attributes, so an item with no
        /// selected attribute counts as selected.
        /// </summary>
        public selectableItemType() 
        {
            _selected = true;
        }


        /// <summary>
        /// Returns false as soon as any listed conflict found in the cache is currently selected.
        /// Unselected or unknown ids let the scan continue, so an empty list yields true. The
        /// answer depends on the selected flags at the time of the call.
        /// </summary>
        public bool checkConflicts()
        {
            foreach (idrefType id in conflicts)
            {
                if (XCCDF_Cache.xccdfItem.ContainsKey(id.idref))
                {
                    ItemType it;
                    XCCDF_Cache.xccdfItem.TryGetValue(id.idref, out it);
                    selectableItemType s = it as selectableItemType;
                    if(s.selected){
                     return false;
                    }
                    else {
                        // Logged when the conflicting item exists but is unselected, so the
                        // conflict does not apply.
                        Log.writeline(4, 5, "Conflict met");
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Works like checkConflicts in reverse: it returns false as soon as any listed requirement
        /// found in the cache is unselected. Ids not yet in the cache are treated as met, so a
        /// requirement naming a missing item never blocks.
        /// </summary>
        public bool checkRequires()
        {
            foreach (idrefType id in requires)
            {
                if (XCCDF_Cache.xccdfItem.ContainsKey(id.idref))
                {
                    ItemType it;
                    XCCDF_Cache.xccdfItem.TryGetValue(id.idref, out it);
                    selectableItemType s = it as selectableItemType;
                    if (!s.selected)
                    {
                      return false;
                    }
                    else
                    {
                        Log.writeline(4, 5, "Requirement met");
                    }
                }
            }
            return true;
        }
    }

  /// <summary>
  /// A group holds nested values, groups and rules; only the groups and rules take part in scoring.
  /// </summary>
  public class groupType : selectableItemType
  {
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

    private List<ruleType> _Rule = new List<ruleType>();
    [XmlElement("Rule", typeof(ruleType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
    public List<ruleType> Rule
    {
      get { return _Rule; }
      set { _Rule = value; }
    }

    /// <summary>
    /// Returns -1 when unselected, so the parent ignores the group. Returns 0 when a requirement or
    /// conflict fails, so the group still adds its weight to the parent with a zero score. No
    /// exception is caught at this level, so one thrown anywhere below propagates out of this call,
    /// and Benchmark.Process logs and skips the whole top-level group that contains it.
    /// </summary>
    public override decimal Process(pelsaTro.Common.Target t, testResultType tr)
    {
      int count = 0;
      decimal s = (decimal)0.0;
      decimal w = (decimal)0.0;
      // Selection is checked before requires and conflicts, so an unselected group never consults
      // the cache.
      if (!selected)
      {
        return (decimal)-1.0;
      }
      else if (!this.checkRequires())
      {
        return (decimal)0.0;
      }
      else if (!checkConflicts())
      {
        return (decimal)0.0;
      }

      foreach (groupType g in Group)
      {
        decimal rs = g.Process(t, tr);
        // As at the benchmark level, negative child scores stay out of both sums.
        if (rs >= (decimal)0.0)
        {
          w += g.weight;
          count++;
          s += (rs * g.weight);
        }
      }
      foreach (ruleType r in Rule)
      {
        decimal rs = r.Process(t, tr);
        if (rs >= (decimal)0.0)
        {
          w += r.weight;
          count++;
          s += (rs * r.weight);
        }
      }
      // count separates a group with no counted children, which returns -1 and is excluded, from
      // one whose counted children all weigh 0, which scores 0. Example: rules scoring 1 with
      // weight 1 and 0 with weight 3 give s = 1 and w = 4, so the score is 0.25.
      if (count > 0)
      {
        s = ((w == (decimal)0.0) ? (decimal)0.0 : (s / w));
      }
      else return (decimal)-1.0;

      return s;
    }
  }
}
