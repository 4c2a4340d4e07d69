using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using pelsaTro.Common;

namespace Oval5.Results
{
	/// <summary>
	/// Results-side form of an extend_definition reference: the id of another definition plus its
	/// version, variable instance, negate flag and evaluated result. The static converter builds
	/// one from the definitions-side type. Version and variable_instance default to 1, and the
	/// result starts as NOT_EVALUATED until evaluation sets it.
	/// </summary>
	public class RES_extend_definitionType
	{
		#region Building blocks for class
		protected string _definition_ref;
		protected int _version = 1;
		protected int _variable_instance = 1;
		protected bool _negate;
		[XmlIgnore]
		public OvalEnum.ResultEnumeration _result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;

		[XmlAttribute(DataType = "string")]
		public string definition_ref
		{
			get { return _definition_ref; }
			set { _definition_ref = value; }
		}
		/// <summary>
		/// There is no DefaultValue on version, so it is always serialized, including the default
		/// 1.
		/// </summary>
		[XmlAttribute(DataType = "int")]
		public int version
		{
			get { return _version; }
			set { _version = value; }
		}
		/// <summary>
		/// DefaultValue(1) makes the serializer leave out variable_instance when it equals 1.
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
			// NONE gives null, which drops the attribute; other values are written as their
			// StringEnum strings.
			get { return _result == OvalEnum.ResultEnumeration.NONE ? null : StringEnum.GetStringValue(_result); }
			set { _result = (OvalEnum.ResultEnumeration)StringEnum.Parse(typeof(OvalEnum.ResultEnumeration), value, true); }
		}
		#endregion

		/// <summary>
		/// Type conversion from OVAL Definitions to OVAL Results Schema
		/// </summary>
		/// <param name="source">Contents of a Definition extension</param>
		/// <returns>Properly typed Results Schema Object</returns>
		public static RES_extend_definitionType extend_definitionTypeToRES_extend_definitionType(Oval5.extend_definitionType source)
		{
			// Only definition_ref and negate are copied from source. The new object keeps version
			// 1, variable_instance 1 and a NOT_EVALUATED result, and a null source throws a
			// NullReferenceException when its first member is read.
			RES_extend_definitionType result = new RES_extend_definitionType();
			result.definition_ref = source.definition_ref;
			result.negate = source.negate;
			return result;
		}
	}
}
