/*
 * Defines the root object of an OVAL results document. Its constructor creates a ready-to-fill
 * model: generator details, every directive set to full and reported, an empty definitions block
 * and an empty results block. ResultsType keeps per-system results in a dictionary keyed by IP
 * address string. It exposes that dictionary to code through SystemList and to XmlSerializer as a
 * list through Systems. GetSystem looks up a target's entry by its IP and returns null when none
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using pelsaTro.Common;
using global::Common.Target;

namespace Oval5.Results
{
	/// <summary>
	/// Marked as the document root in the results namespace, but the nested definitions element is
	/// bound to the definitions namespace.
	/// </summary>
	[XmlRoot("oval_results", Namespace="http://oval.mitre.org/XMLSchema/oval-results-5", IsNullable=false)]
	public class oval_results
	{
		#region Building Blocks for Class
		private GeneratorType _generator;
		private DirectivesType _directives;
		private oval_definitions _definitions;
		private ResultsType _results;
		[XmlElement("generator", typeof(GeneratorType), Namespace = "http://oval.mitre.org/XMLSchema/oval-results-5")]
		public GeneratorType generator 
		{ 
			get { return _generator; } 
			set { _generator = value; } 
		}
		[XmlElement("directives", typeof(DirectivesType), Namespace = "http://oval.mitre.org/XMLSchema/oval-results-5")]
		public DirectivesType directives
		{ 
			get { return _directives; } 
			set { _directives = value; } 
		}
		[XmlElement("oval_definitions", typeof(oval_definitions), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
		public oval_definitions definitions
		{ 
			get { return _definitions; } 
			set { _definitions = value; } 
		}
		[XmlElement("results", typeof(ResultsType), Namespace = "http://oval.mitre.org/XMLSchema/oval-results-5")]
		public ResultsType results
		{
			get { return _results; }
			set { _results = value; }
		}
		#endregion

		/// <summary>
		/// Constructs a basic OVAL Results Schema object model and sets
		///  all Directives to 'full'
		/// </summary>
		public oval_results()
		{
			#region Create generator object
			// The generator is filled with fixed product name, schema version and product version
			// values. The decimal literal 5.3M keeps schema_version exactly 5.3.
			generator = new Oval5.GeneratorType();
			generator.product_name = "Retina Oval";
			generator.schema_version = 5.3M;
			generator.product_version = "1.0";
			// The timestamp is local time taken when the object is constructed, not when it is
			// serialized. A results object kept for a while before saving carries its creation
			// time.
			generator.timestamp = DateTime.Now;
			#endregion

			#region Create Directives
			directives = new DirectivesType();
			// All six directives start with content "full" and reported true, and each string goes
			// through DirectiveType's content parser.
			directives.definition_true = new Xdefinition_true("full", true);
			directives.definition_false = new Xdefinition_false("full", true);
			directives.definition_unknown = new Xdefinition_unknown("full", true);
			directives.definition_error = new Xdefinition_error("full", true);
			directives.definition_not_evaluated = new Xdefinition_not_evaluated("full", true);
			directives.definition_not_applicable = new Xdefinition_not_applicable("full", true);
			#endregion

			definitions = new oval_definitions();
			// Assigns the backing field directly; this has the same effect as using the results
			// property, which has no extra logic.
			_results = new ResultsType();
		}
	}

	public class ResultsType
	{
		/// <summary>
		/// Keyed by the target's IP string, so each IP holds at most one SystemType. Adding a
		/// second system for the same IP needs the key checked first, because Dictionary.Add throws
		/// on a duplicate key.
		/// </summary>
		private Dictionary<string, Oval5.Results.SystemType> systemList = new Dictionary<string, SystemType>();	// [IP,System]

		/// <summary>
		/// The live dictionary. Code adds and reads systems here; it is hidden from the serializer.
		/// </summary>
		[XmlIgnore]
		public Dictionary<string, Oval5.Results.SystemType> SystemList
		{
			get { return systemList; }
		}

		[XmlElement("system", typeof(SystemType), Namespace = "http://oval.mitre.org/XMLSchema/oval-results-5")]
		public List<Oval5.Results.SystemType> Systems
		{
			get
			{
				// Each get builds a new list from the dictionary's values, so adding to or
				// removing from the returned list does not change systemList.
				List<Oval5.Results.SystemType> systemListToReturn = new List<SystemType>(systemList.Count);
				systemListToReturn.AddRange(systemList.Values);
				return systemListToReturn;
			}
			set
			{
				// Assigning this property empties systemList. The entries of the assigned list are
				// not stored in the dictionary.
				systemList.Clear();
			}
		}

		/// <summary>
		/// Gets OVAL Results System Type based on the target
		/// </summary>
		/// <param name="t">Target for which to retrieve System Type</param>
		/// <returns>OVAL Results System Type for target machine, null if not created</returns>
		public SystemType GetSystem(Target t)
		{
			// Looks up by t.IP. If t is null, reading t.IP throws a NullReferenceException before
			// the lookup runs.
			if (systemList.ContainsKey(t.IP))
			{
				return systemList[t.IP];
			}
			else
			{
				return null;
			}
		}
	}
}
