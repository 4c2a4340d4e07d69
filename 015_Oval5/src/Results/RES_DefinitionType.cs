using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using pelsaTro.Common;

namespace Oval5.Results
{
	/// <summary>
	/// A definition entry in a results document. It adds an id, variable instance, result, criteria
	/// tree and notes to the members inherited from OvalGenericItem, including version.
	/// </summary>
	public class RES_DefinitionType : Oval5.OvalGenericItem
	{
		#region Construction and Building Blocks
		/// <summary>
		/// Written as an xs:ID attribute, so within a document the id must be a valid XML name.
		/// </summary>
		[XmlAttribute("definition_id", DataType = "ID")]
		public string DefinitionId { get; set;}
		/// <summary>
		/// DefaultValue(1) means the serializer omits the attribute when it is 1. The parameterless
		/// constructor leaves it at 0, so such instances write variable_instance="0".
		/// </summary>
		[XmlAttribute("variable_instance", DataType = "int"), DefaultValue(1)]
		public int VariableInstance { get; set; }
		[XmlIgnore]
		public OvalEnum.ResultEnumeration _result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;

		[XmlAttribute("result", DataType = "string")]
		public string Result
		{
			get { return _result == OvalEnum.ResultEnumeration.NONE ? null : StringEnum.GetStringValue(_result); }
			set { _result = (OvalEnum.ResultEnumeration)StringEnum.Parse(typeof(OvalEnum.ResultEnumeration), value, true); }
		}

		[XmlElement("criteria", typeof(RES_CriteriaType), Namespace = "http://oval.mitre.org/XMLSchema/oval-results-5")]
		public RES_CriteriaType Criteria { get; set; }

		[XmlElement("notes", typeof(Oval5.NotesType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
		public Oval5.NotesType Notes { get; set; }

		public RES_DefinitionType() { }
		public RES_DefinitionType(string id, int version) 
		{
			DefinitionId = id;
			// version is the member inherited from OvalGenericItem.
			this.version = version;
			VariableInstance = 1;
		}
		#endregion
	}
}
