/*
 * Represents a criteria node in a results definition, a tree whose children are criterion, nested
 * criteria and extend_definition entries. It keeps its operator and result as OvalEnum values in
 * public fields. String properties convert them to and from XML attributes through StringEnum. The
 * definitions-side constructor copies only the operator and negate flag, so children must be added
 * to the lists separately and the result set after evaluation.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using pelsaTro.Common;

namespace Oval5.Results
{
	public class RES_CriteriaType
	{
		#region Construction and Building Blocks for Class
		protected bool _negate;
		[XmlIgnore]
		public OvalEnum.Operator _operator = OvalEnum.Operator.AND_OPERATOR;
		[XmlIgnore]
		public OvalEnum.ResultEnumeration _result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;

		/// <summary>
		/// All three child lists start empty rather than null, so callers can add to them straight
		/// away.
		/// </summary>
		private List<RES_CriterionType> _criterion = new List<RES_CriterionType>();
		private List<RES_CriteriaType> _criteria = new List<RES_CriteriaType>();
		private List<RES_extend_definitionType> _extend_definition = new List<RES_extend_definitionType>();

		public RES_CriteriaType() { }
		public RES_CriteriaType(Oval5.CriteriaType criteria)
		{
			// Only the operator and negate flag are copied. The child criterion, criteria and
			// extend_definition lists stay empty, and the result keeps its NOT_EVALUATED default.
			_operator = criteria._operator;
			_negate = criteria.negate;
		}

		[XmlAttribute(AttributeName = "operator", DataType = "string")]
		public string myoperator
		{
			get { return _operator == OvalEnum.Operator.NONE ? null : StringEnum.GetStringValue(_operator); }
			set { _operator = (OvalEnum.Operator)StringEnum.Parse(typeof(OvalEnum.Operator), value, true); }
		}
		[XmlAttribute(AttributeName = "result", DataType = "string")]
		public string result
		{
			// NONE maps to null so the result attribute is dropped; any other value is written as
			// its StringEnum string.
			get { return _result == OvalEnum.ResultEnumeration.NONE ? null : StringEnum.GetStringValue(_result); }
			set { _result = (OvalEnum.ResultEnumeration)StringEnum.Parse(typeof(OvalEnum.ResultEnumeration), value, true); }
		}
		[XmlAttribute(DataType = "boolean")]
		public bool negate
		{
			get { return _negate; }
			set { _negate = value; }
		}
		[XmlElement("criterion", typeof(RES_CriterionType), Namespace= "http://oval.mitre.org/XMLSchema/oval-results-5")]
		public List<RES_CriterionType> criterion
		{
			get { return _criterion; }
			set { _criterion = value; }
		}
		[XmlElement("criteria", typeof(RES_CriteriaType), Namespace="http://oval.mitre.org/XMLSchema/oval-results-5")]
		public List<RES_CriteriaType> criteria
		{
			get { return _criteria; }
			set { _criteria = value; }
		}
		[XmlElement("extend_definition", typeof(RES_extend_definitionType), Namespace="http://oval.mitre.org/XMLSchema/oval-results-5")]
		public List<RES_extend_definitionType> extend_definition
		{
			get { return _extend_definition; }
			set { _extend_definition = value; }
		}
		#endregion
	}
}
