/*
 * Maps an XCCDF 1.1 Benchmark document to objects for XmlSerializer and scores a target against
 * it. Process first asks the target's CPE dictionary whether the benchmark's platform list
 * applies. It passes that verdict down to every top-level group and rule, then folds their
 * returned scores into a weight-averaged result. XCCDF_Cache keeps separate lookup tables of items
 * and benchmarks for each thread. The xccdf.cpe2 classes model the CPE language
 * platform-specification element, whose platforms combine fact references through nested logical
 * tests.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using xccdf.cpe2;
using xccdf.types;
using pelsaTro.Common;
using Common.Target;
using xccdf;

namespace xccdf
{
	/// <summary>
	/// Binds to the Benchmark root element in the XCCDF 1.1 namespace, so XmlSerializer rejects a
	/// document whose root has another name or namespace.
	/// </summary>
	[System.Xml.Serialization.XmlRootAttribute("Benchmark", Namespace = "http://checklists.nist.gov/xccdf/1.1", IsNullable = false)]
	public class Benchmark
	{

		/// <summary>
		/// Unlike the other lists, this one starts null and is created on the first read of
		/// TestResult, so a copy made by GetCopy starts with its own empty results.
		/// </summary>
		List<testResultType> _TestResult;

		private string _id;

		private string _lang;

		private bool _resolved;

		private string _schemaLocation;

		/// <summary>
		/// Collection fields are created with the object, so their getters return a usable list
		/// unless a caller assigns null through a setter, and deserialization fills these lists in
		/// place.
		/// </summary>
		private List<statusType> _status = new List<statusType>();

		private List<types.textType> _title = new List<types.textType>();

		private List<htmlTextWithSubType> _description = new List<htmlTextWithSubType>();

		private List<noticeType> _notice = new List<noticeType>();

		private List<htmlTextWithSubType> _front_matter = new List<htmlTextWithSubType>();

		private List<htmlTextWithSubType> _rear_matter = new List<htmlTextWithSubType>();

		private List<referenceType> _reference = new List<referenceType>();

		private List<plainTextType> _plain_text = new List<plainTextType>();

		private List<idrefType> _platform = new List<idrefType>();

		/// <summary>
		/// Single optional elements stay null when the document does not contain them.
		/// </summary>
		private versionType _version;

		private platformspecification _ps;

		private List<htmlTextType> _metadata = new List<htmlTextType>();

		private List<modelType> _model = new List<modelType>();

		private List<profileType> _Profile = new List<profileType>();

		private List<valueType> _Value = new List<valueType>();

		private List<groupType> _Group = new List<groupType>();

		private List<ruleType> _Rule = new List<ruleType>();
		

		#region Properties
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "NCName")]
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
		/// Bound to xsi:schemaLocation through the XML Schema instance namespace, not to a plain
		/// attribute of that name.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "string", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
		public string schemaLocation
		{
			get
			{
				return this._schemaLocation;
			}
			set
			{
				this._schemaLocation = value;
			}
		}

		/// <summary>
		/// Bound to xml:lang through the reserved XML namespace.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "string", Namespace = "http://www.w3.org/XML/1998/namespace")]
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

		[System.Xml.Serialization.XmlAttributeAttribute("resolved", DataType = "boolean")]
		public bool resolved
		{
			get
			{
				return this._resolved;
			}
			set
			{
				this._resolved = value;
			}
		}

		/// <summary>
		/// The Order values fix the sequence in which XmlSerializer writes and expects the
		/// elements, so any new element needs an Order that places it correctly among the rest.
		/// </summary>
		[System.Xml.Serialization.XmlElement("status", typeof(statusType), Namespace = "http://checklists.nist.gov/xccdf/1.1", Order = 1)]
		public List<statusType> status
		{
			get
			{
				return this._status;
			}
			set
			{
				this._status = value;
			}
		}

		[System.Xml.Serialization.XmlElement("title", typeof(types.textType), Namespace = "http://checklists.nist.gov/xccdf/1.1", Order = 2)]
		public List<types.textType> title
		{
			get
			{
				return this._title;
			}
			set
			{
				this._title = value;
			}
		}

		[System.Xml.Serialization.XmlElement("description", typeof(htmlTextWithSubType), Namespace = "http://checklists.nist.gov/xccdf/1.1", Order = 3)]
		public List<htmlTextWithSubType> description
		{
			get
			{
				return this._description;
			}
			set
			{
				this._description = value;
			}
		}

		[System.Xml.Serialization.XmlElement("notice", typeof(noticeType), Namespace = "http://checklists.nist.gov/xccdf/1.1", Order = 4)]
		public List<noticeType> notice
		{
			get
			{
				return this._notice;
			}
			set
			{
				this._notice = value;
			}
		}

		[System.Xml.Serialization.XmlElement("front-matter", typeof(htmlTextWithSubType), Namespace = "http://checklists.nist.gov/xccdf/1.1", Order = 5)]
		public List<htmlTextWithSubType> front_matter
		{
			get
			{
				return this._front_matter;
			}
			set
			{
				this._front_matter = value;
			}
		}

		[System.Xml.Serialization.XmlElement("rear-matter", typeof(htmlTextWithSubType), Namespace = "http://checklists.nist.gov/xccdf/1.1", Order = 6)]
		public List<htmlTextWithSubType> rear_matter
		{
			get
			{
				return this._rear_matter;
			}
			set
			{
				this._rear_matter = value;
			}
		}

		[System.Xml.Serialization.XmlElement("reference", typeof(referenceType), Namespace = "http://checklists.nist.gov/xccdf/1.1", Order = 7)]
		public List<referenceType> reference
		{
			get
			{
				return this._reference;
			}
			set
			{
				this._reference = value;
			}
		}

		[System.Xml.Serialization.XmlElement("plain-text", typeof(plainTextType), Namespace = "http://checklists.nist.gov/xccdf/1.1", Order = 8)]
		public List<plainTextType> plain_text
		{
			get
			{
				return this._plain_text;
			}
			set
			{
				this._plain_text = value;
			}
		}


		/// <summary>
		/// The platform specification is read from the CPE language namespace, not the XCCDF one,
		/// and is held as one object rather than a list.
		/// </summary>
		[System.Xml.Serialization.XmlElement("platform-specification", typeof(platformspecification), Namespace = "http://cpe.mitre.org/language/2.0", Order = 9)]
		public platformspecification ps
		{
			get
			{
				return this._ps;
			}
			set
			{
				this._ps = value;
			}
		}

		/// <summary>
		/// These platform idrefs are what Process passes to CPEDictionaryDoc.CheckPlatform, and an
		/// empty list makes the benchmark apply to every target.
		/// </summary>
		[System.Xml.Serialization.XmlElement("platform", typeof(idrefType), Namespace = "http://checklists.nist.gov/xccdf/1.1", Order = 11)]
		public List<idrefType> platform
		{
			get
			{
				return this._platform;
			}
			set
			{
				this._platform = value;
			}
		}

		[System.Xml.Serialization.XmlElement("version", typeof(versionType), Namespace = "http://checklists.nist.gov/xccdf/1.1", Order = 12)]
		public versionType version
		{
			get
			{
				return this._version;
			}
			set
			{
				this._version = value;
			}
		}

		[System.Xml.Serialization.XmlElement("metadata", typeof(htmlTextType), Namespace = "http://checklists.nist.gov/xccdf/1.1", Order = 13)]
		public List<htmlTextType> metadata
		{
			get
			{
				return this._metadata;
			}
			set
			{
				this._metadata = value;
			}
		}

		[System.Xml.Serialization.XmlElement("model", typeof(modelType), Namespace = "http://checklists.nist.gov/xccdf/1.1", Order = 14)]
		public List<modelType> model
		{
			get
			{
				return this._model;
			}
			set
			{
				this._model = value;
			}
		}

		[System.Xml.Serialization.XmlElement("Profile", typeof(profileType), Namespace = "http://checklists.nist.gov/xccdf/1.1", Order = 15)]
		public List<profileType> Profile
		{
			get
			{
				return this._Profile;
			}
			set
			{
				this._Profile = value;
			}
		}

		[System.Xml.Serialization.XmlElement("Value", typeof(valueType), Namespace = "http://checklists.nist.gov/xccdf/1.1", Order = 16)]
		public List<valueType> Value
		{
			get
			{
				return this._Value;
			}
			set
			{
				this._Value = value;
			}
		}

		[System.Xml.Serialization.XmlElement("Group", typeof(groupType), Namespace = "http://checklists.nist.gov/xccdf/1.1", Order = 17)]
		public List<groupType> Group
		{
			get
			{
				return this._Group;
			}
			set
			{
				this._Group = value;
			}
		}

		[System.Xml.Serialization.XmlElement("Rule", typeof(ruleType), Namespace = "http://checklists.nist.gov/xccdf/1.1", Order = 18)]
		public List<ruleType> Rule
		{
			get
			{
				return this._Rule;
			}
			set
			{
				this._Rule = value;
			}
		}

		[System.Xml.Serialization.XmlElement("TestResult", typeof(testResultType), Namespace = "http://checklists.nist.gov/xccdf/1.1", Order = 19)]
		public List<testResultType> TestResult
		{
			// The list is created lazily, so callers can add results without a null check even
			// after GetCopy or after null was assigned.
			get
			{
				if (_TestResult == null)
				{
					_TestResult = new List<testResultType>();
				}

				return this._TestResult;
			}
			set
			{
				this._TestResult = value;
			}
		}
		#endregion

		/// <summary>
		/// Returns a shallow copy: MemberwiseClone shares every list and object with the original,
		/// so editing the copy's groups or rules also changes the original.
		/// </summary>
		public Benchmark GetCopy()
		{
			Benchmark bm = (Benchmark)this.MemberwiseClone();

			// Clearing the reference makes the copy build its own TestResult list on first access
			// instead of sharing the original's results.
			bm._TestResult = null;
			
			return bm;
		}

		/// <summary>
		/// Returns the weight-averaged score of the top-level groups and rules, leaving out any
		/// child that returns a negative score. For example, a group scoring 0.8 with weight 2 and
		/// a rule scoring 0.5 with weight 1 give (1.6 + 0.5) / 3 = 0.7.
		/// </summary>
		public decimal Process(Target t, testResultType tr)
		{
			int processChildren = 0;
			decimal score = 0;
			decimal weight = 0;
			// Defaults to applicable when the target has no CPE dictionary.
			bool isAppicable = true;
			
			if (t.cpe_dictionary != null)
			{
				CPEDictionaryDoc cpeDoc = t.cpe_dictionary as CPEDictionaryDoc;
				isAppicable = cpeDoc.CheckPlatform(t, this.platform); 
			}

			Log.writeline(4, 2, "Benchmark: Processing");

			foreach (groupType g in Group)
			{
				try
				{
                    // Each child receives the benchmark's platform verdict before it is processed.
                    g.ParentPlatformCheck = isAppicable;
					decimal rtn = g.Process(t, tr);

					// A negative return means the child gives no score, so it adds no weight and
					// does not pull the average down.
					if (rtn >= 0)
					{
						weight += g.weight;
						processChildren++;
						score += rtn * g.weight;
					}
                }
                catch (pelsaTro.Common.ScanPausedException)
                {			
                    // A paused scan has to stop the whole benchmark, so this exception is
                    // rethrown, while other errors only skip the failing group.
                    throw;
                }
				catch (Exception ex)
				{
					Log.writeline(1, 1, "Benchmark:Process: groupType: err " + ex.ToString());
				}


			}

			foreach (ruleType r in Rule)
			{
				try
				{
                    r.ParentPlatformCheck = isAppicable;
					decimal rtn = r.Process(t, tr);
					
					if (rtn >= 0)
					{
						weight += r.weight;
						processChildren++;
						score += rtn * r.weight;
					}
                }
                catch (pelsaTro.Common.ScanPausedException)
                {
                    // Rules follow the same rule as groups: a pause propagates, and other errors
                    // are logged while the rule adds nothing to the sums.
                    throw;
                }
				catch (Exception ex)
				{
					Log.writeline(1, 1, "Benchmark:Process: ruleType: err " + ex.ToString());
				}
			}
			try
			{
				Log.writeline(4, 1, "Benchmark:Process: score:  before = " + score);
				
				// When no child was scored the total weight is zero, so the score is reported as 0
				// instead of dividing by zero.
				score = weight == 0 ? 0 : score / weight;
				
				Log.writeline(4, 1, "Benchmark:Process: score:  after = " + score);
			}
			catch (Exception ex)
			{
				Log.writeline(1, 1, "Benchmark:Process: score : err " + ex.ToString());
			}

			return score;
		}
	}
	/// <summary>
	/// Each thread gets its own lookup tables, so scans on different threads neither share nor lock
	/// these dictionaries.
	/// </summary>
	public static class XCCDF_Cache
	{
		/// <summary>
		/// A ThreadStatic field is not initialized separately for each thread, so the getter
		/// creates the dictionary on first use on each thread.
		/// </summary>
		[ThreadStatic]
		private static Dictionary<string, xccdf.ItemType> _xccdfItem;
		public static Dictionary<string, xccdf.ItemType> xccdfItem
		{
			get
			{
				if (_xccdfItem == null)
				{
					_xccdfItem = new Dictionary<string, ItemType>();
				}
				return _xccdfItem;
			}
			set { _xccdfItem = value; }
		}


		[ThreadStatic]
		private static Dictionary<string, Benchmark> _xccdfbms;
		/// <summary>
		/// Uses the same lazy per-thread creation, and assigning null makes the next read start a
		/// fresh empty table.
		/// </summary>
		public static Dictionary<string, Benchmark> xccdfbms
		{
			get
			{
				if (_xccdfbms == null)
				{
					_xccdfbms = new Dictionary<string, Benchmark>();
				}
				return _xccdfbms;
			}
			set { _xccdfbms = value; }
		}
	}
}

namespace xccdf.cpe2
{
	/// <summary>
	/// Refers to a platform fact by its name attribute.
	/// </summary>
	[System.Xml.Serialization.XmlType(Namespace = "http://cpe.mitre.org/language/2.0")]
	public class FactRefType
	{

		private string nameField;

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "anyURI")]
		public string name
		{
			get
			{
				return this.nameField;
			}
			set
			{
				this.nameField = value;
			}
		}
	}

	/// <summary>
	/// One node of a platform's test tree: it can hold both fact references and nested logical
	/// tests, combined by the operator and optionally negated. This class only holds the tree and
	/// does not evaluate it.
	/// </summary>
	[System.Xml.Serialization.XmlType(Namespace = "http://cpe.mitre.org/language/2.0")]
	public class LogicalTestType
	{

		private FactRefType[] factrefField;

		private LogicalTestType[] logicaltestField;

		private bool negateField;

		private OperatorEnumeration operatorField;

		[System.Xml.Serialization.XmlElementAttribute("logical-test")]
		public LogicalTestType[] logicaltest
		{
			get
			{
				return this.logicaltestField;
			}
			set
			{
				this.logicaltestField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("fact-ref")]
		public FactRefType[] factref
		{
			get
			{
				return this.factrefField;
			}
			set
			{
				this.factrefField = value;
			}
		}

		/// <summary>
		/// The property is named cpeoperator because operator is a C# keyword, while the XML
		/// attribute keeps the name operator.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute("operator")]
		public OperatorEnumeration cpeoperator
		{
			get
			{
				return this.operatorField;
			}
			set
			{
				this.operatorField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool negate
		{
			get
			{
				return this.negateField;
			}
			set
			{
				this.negateField = value;
			}
		}
	}

	/// <summary>
	/// Root of the CPE language platform-specification element, whose platform array stays null
	/// when the element has no platform children.
	/// </summary>
	[System.Xml.Serialization.XmlRootAttribute("platform-specification", Namespace = "http://cpe.mitre.org/language/2.0", IsNullable = false)]
	public class platformspecification
	{

		private PlatformType[] platformField;

		[System.Xml.Serialization.XmlElementAttribute("platform")]
		public PlatformType[] platform
		{
			get
			{
				return this.platformField;
			}
			set
			{
				this.platformField = value;
			}
		}
	}

	[System.Xml.Serialization.XmlType(Namespace = "http://cpe.mitre.org/language/2.0")]
	public class PlatformType
	{

		private string idField;

		/// <summary>
		/// Each platform holds one top-level logical test, which may nest further tests.
		/// </summary>
		private LogicalTestType logicaltestField;

		private textType[] remarkField;
		
		private textType[] titleField;

		[System.Xml.Serialization.XmlElementAttribute("title")]
		public textType[] title
		{
			get
			{
				return this.titleField;
			}
			set
			{
				this.titleField = value;
			}
		}


		[System.Xml.Serialization.XmlElementAttribute("remark")]
		public textType[] remark
		{
			get
			{
				return this.remarkField;
			}
			set
			{
				this.remarkField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("logical-test")]
		public LogicalTestType logicaltest
		{
			get
			{
				return this.logicaltestField;
			}
			set
			{
				this.logicaltestField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "anyURI")]
		public string id
		{
			get
			{
				return this.idField;
			}
			set
			{
				this.idField = value;
			}
		}
	}

	/// <summary>
	/// Localized text for platform titles and remarks: the xml:lang attribute plus the element's
	/// text content.
	/// </summary>
	[System.Xml.Serialization.XmlType(Namespace = "http://cpe.mitre.org/language/2.0")]
	public class textType
	{

		private string langField;

		private string valueField;

		[System.Xml.Serialization.XmlAttributeAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string lang
		{
			get
			{
				return this.langField;
			}
			set
			{
				this.langField = value;
			}
		}

		[System.Xml.Serialization.XmlTextAttribute()]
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
}
