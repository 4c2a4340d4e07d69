using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using pelsaTro.Common;

namespace Oval5.Results
{
	/// <summary>
	/// Represents one criterion in a results definition, pointing at a test by test_ref and
	/// carrying that test's evaluated result. Its version and variable_instance both start at 1.
	/// The result is kept as an enum in _result and goes to and from the XML attribute as a string
	/// through StringEnum.
	/// </summary>
	public class RES_CriterionType
	{
		#region Construction and Building Blocks for Class
		protected string _test_ref;
		protected int _version = 1;
		protected int _variable_instance = 1;
		protected bool _negate;
		[XmlIgnore]
		public OvalEnum.ResultEnumeration _result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;

		public RES_CriterionType() { }
		public RES_CriterionType(Oval5.CriterionType criterion) 
		{
			// Copies negate and test_ref only. Version stays at 1 and result at NOT_EVALUATED
			// until set.
			negate = criterion.negate;
			test_ref = criterion.test_ref;
		}

		[XmlAttribute(DataType = "string")]
		public string test_ref
		{
			get { return _test_ref; }
			set { _test_ref = value; }
		}
		/// <summary>
		/// There is no DefaultValue here, so version is always written, even when it is 1.
		/// </summary>
		[XmlAttribute(DataType = "int")]
		public int version
		{
			get { return _version; }
			set { _version = value; }
		}
		/// <summary>
		/// DefaultValue(1) tells XmlSerializer to skip the attribute when the value is 1. For
		/// example, variable_instance 1 produces no attribute, while 2 writes
		/// variable_instance="2".
		/// </summary>
		[XmlAttribute(DataType = "int"), DefaultValue(1)]
		public int variable_instance
		{
			get { return _variable_instance; }
			set { _variable_instance = value; }
		}
		[XmlAttribute(DataType = "boolean")]
		public bool negate
		{
			get { return _negate; }
			set { _negate = value; }
		}
		[XmlAttribute(AttributeName = "result", DataType = "string")]
		public string result
		{
			// NONE gives null, which removes the result attribute from the output.
			get { return _result == OvalEnum.ResultEnumeration.NONE ? null : StringEnum.GetStringValue(_result); }
			set { _result = (OvalEnum.ResultEnumeration)StringEnum.Parse(typeof(OvalEnum.ResultEnumeration), value, true); }
		}

		#endregion
	}
}
