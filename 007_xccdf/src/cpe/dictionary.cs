using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace xccdf.cpe
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://cpe.mitre.org/dictionary/2.0")]
	[System.Xml.Serialization.XmlRootAttribute("cpe-item", Namespace = "http://cpe.mitre.org/dictionary/2.0", IsNullable = false)]
	public class ItemType
	{

		private TextType[] titleField;

		private NotesType[] notesField;

		private ReferencesTypeReference[] referencesField;

		private CheckType[] checkField;

		private System.Xml.XmlElement[] anyField;

		private string nameField;

		private bool deprecatedField;

		private string deprecated_byField;

		private System.DateTime deprecation_dateField;

		private bool deprecation_dateFieldSpecified;

		public ItemType()
		{
			this.deprecatedField = false;
		}

		[System.Xml.Serialization.XmlElementAttribute("title")]
		public TextType[] title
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

		[System.Xml.Serialization.XmlElementAttribute("notes")]
		public NotesType[] notes
		{
			get
			{
				return this.notesField;
			}
			set
			{
				this.notesField = value;
			}
		}

		[System.Xml.Serialization.XmlArrayItemAttribute("reference", IsNullable = false)]
		public ReferencesTypeReference[] references
		{
			get
			{
				return this.referencesField;
			}
			set
			{
				this.referencesField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("check")]
		public CheckType[] check
		{
			get
			{
				return this.checkField;
			}
			set
			{
				this.checkField = value;
			}
		}

		[System.Xml.Serialization.XmlAnyElementAttribute()]
		public System.Xml.XmlElement[] Any
		{
			get
			{
				return this.anyField;
			}
			set
			{
				this.anyField = value;
			}
		}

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

		[System.ComponentModel.DefaultValueAttribute(false)]
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool deprecated
		{
			get
			{
				return this.deprecatedField;
			}
			set
			{
				this.deprecatedField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "anyURI")]
		public string deprecated_by
		{
			get
			{
				return this.deprecated_byField;
			}
			set
			{
				this.deprecated_byField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public System.DateTime deprecation_date
		{
			get
			{
				return this.deprecation_dateField;
			}
			set
			{
				this.deprecation_dateField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool deprecation_dateSpecified
		{
			get
			{
				return this.deprecation_dateFieldSpecified;
			}
			set
			{
				this.deprecation_dateFieldSpecified = value;
			}
		}
	}
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://cpe.mitre.org/dictionary/2.0")]
	public class ReferencesTypeReference
	{

		private string hrefField;

		private string valueField;

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "anyURI")]
		public string href
		{
			get
			{
				return this.hrefField;
			}
			set
			{
				this.hrefField = value;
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
