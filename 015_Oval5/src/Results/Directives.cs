/*
 * Describes the directives section of an OVAL results document, which controls how each kind of
 * definition result is reported. DirectivesType has one field per result kind. Each field's type
 * is a distinct subclass of DirectiveType, so XmlSerializer can tie it to its own element name.
 * DirectiveType holds a reported flag and a content level, and converts that level between the
 * OvalEnum.Content enum and its string form through StringEnum.
 */
using System.Xml.Serialization;
using pelsaTro.Common;

namespace Oval5.Results
{
	/// <summary>
	/// All six fields stay null until something assigns them. A null field is left out of the
	/// serialized XML.
	/// </summary>
	public class DirectivesType
	{
		[XmlElement("definition_true", typeof(Xdefinition_true), Namespace = "http://oval.mitre.org/XMLSchema/oval-results-5")]
		public Oval5.Results.Xdefinition_true definition_true;

		[XmlElement("definition_false", typeof(Xdefinition_false), Namespace = "http://oval.mitre.org/XMLSchema/oval-results-5")]
		public Oval5.Results.Xdefinition_false definition_false;

		[XmlElement("definition_unknown", typeof(Xdefinition_unknown), Namespace = "http://oval.mitre.org/XMLSchema/oval-results-5")]
		public Oval5.Results.Xdefinition_unknown definition_unknown;

		[XmlElement("definition_error", typeof(Xdefinition_error), Namespace = "http://oval.mitre.org/XMLSchema/oval-results-5")]
		public Oval5.Results.Xdefinition_error definition_error;

		[XmlElement("definition_not_evaluated", typeof(Xdefinition_not_evaluated), Namespace = "http://oval.mitre.org/XMLSchema/oval-results-5")]
		public Oval5.Results.Xdefinition_not_evaluated definition_not_evaluated;

		[XmlElement("definition_not_applicable", typeof(Xdefinition_not_applicable), Namespace = "http://oval.mitre.org/XMLSchema/oval-results-5")]
		public Oval5.Results.Xdefinition_not_applicable definition_not_applicable;
	}

	public class DirectiveType
	{
		/// <summary>
		/// Written as an xs:boolean attribute, so it appears as true or false.
		/// </summary>
		[XmlAttribute(AttributeName="reported", DataType="boolean" )]
		public bool reported;
		/// <summary>
		/// Holds the real state and is hidden from the serializer. It starts at FULL, so an
		/// instance built with the parameterless constructor reports full content until content is
		/// assigned.
		/// </summary>
		[XmlIgnore]
		public OvalEnum.Content _content = OvalEnum.Content.FULL;
		[XmlAttribute(AttributeName="content", DataType="string" )]
		public string content
		{
			// NONE turns into null, and XmlSerializer leaves out a null string attribute, so NONE
			// removes the content attribute from the output. Any other value is written as its
			// StringEnum string.
			get { return _content == OvalEnum.Content.NONE ? null : StringEnum.GetStringValue(_content); }
			// Passes the incoming text to StringEnum.Parse with true as its third argument and
			// casts the result to OvalEnum.Content. The serializer calls this while reading, so
			// the attribute text must be something StringEnum can parse.
			set { _content = (OvalEnum.Content)StringEnum.Parse(typeof(OvalEnum.Content), value, true); }
		}

		public DirectiveType() {}
		/// <summary>
		/// content is assigned through the property rather than the field, so a string such as
		/// "full" is parsed into _content at construction.
		/// </summary>
		public DirectiveType(string content, bool reported)
		{
			this.content = content;
			this.reported = reported;
		}
	}

	/// <summary>
	/// This subclass and the five below add nothing to DirectiveType. Their separate types are what
	/// let DirectivesType's XmlElement attributes tell the six directive elements apart.
	/// </summary>
	public class Xdefinition_true : DirectiveType
	{
		public Xdefinition_true() : base() {}
		public Xdefinition_true(string content, bool reported) : base(content,reported) {}
	}

	public class Xdefinition_false : DirectiveType
	{
		public Xdefinition_false() : base() {}
		public Xdefinition_false(string content, bool reported) : base(content,reported) {}
	}

	public class Xdefinition_unknown : DirectiveType
	{
		public Xdefinition_unknown() : base() {}
		public Xdefinition_unknown(string content, bool reported) : base(content,reported) {}
	}

	public class Xdefinition_error : DirectiveType
	{
		public Xdefinition_error() : base() {}
		public Xdefinition_error(string content, bool reported) : base(content,reported) {}
	}

	public class Xdefinition_not_evaluated : DirectiveType
	{
		public Xdefinition_not_evaluated() : base() {}
		public Xdefinition_not_evaluated(string content, bool reported) : base(content,reported) {}
	}

	public class Xdefinition_not_applicable : DirectiveType
	{
		public Xdefinition_not_applicable() : base() {}
		public Xdefinition_not_applicable(string content, bool reported) : base(content,reported) {}
	}
}
