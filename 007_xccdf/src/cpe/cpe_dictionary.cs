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
	public class CheckType
	{

		private string systemField;

		private string hrefField;

		private string valueField;

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "anyURI")]
		public string system
		{
			get
			{
				return this.systemField;
			}
			set
			{
				this.systemField = value;
			}
		}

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

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://cpe.mitre.org/dictionary/2.0")]
	public class NotesType
	{

		private string[] noteField;

		private string langField;

		[System.Xml.Serialization.XmlElementAttribute("note")]
		public string[] note
		{
			get
			{
				return this.noteField;
			}
			set
			{
				this.noteField = value;
			}
		}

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
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://cpe.mitre.org/dictionary/2.0")]
	public class TextType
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

	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://cpe.mitre.org/dictionary/2.0")]
	[System.Xml.Serialization.XmlRootAttribute("cpe-list", Namespace = "http://cpe.mitre.org/dictionary/2.0", IsNullable = false)]
	public class ListType
	{

		private GeneratorType generatorField;

		private ItemType[] cpeitemField;

		private System.Xml.XmlElement[] anyField;

		public GeneratorType generator
		{
			get
			{
				return this.generatorField;
			}
			set
			{
				this.generatorField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("cpe-item")]
		public ItemType[] cpeitem
		{
			get
			{
				return this.cpeitemField;
			}
			set
			{
				this.cpeitemField = value;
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

		public xccdf.cpe.ListType GetCopy()
		{

			xccdf.cpe.ListType lt = (xccdf.cpe.ListType)this.MemberwiseClone();

			return lt;
		}
	}

	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://cpe.mitre.org/dictionary/2.0")]
	public class GeneratorType
	{

		private string product_nameField;

		private string product_versionField;

		private decimal schema_versionField;

		private System.DateTime timestampField;

		private System.Xml.XmlElement[] anyField;

		public string product_name
		{
			get
			{
				return this.product_nameField;
			}
			set
			{
				this.product_nameField = value;
			}
		}

		public string product_version
		{
			get
			{
				return this.product_versionField;
			}
			set
			{
				this.product_versionField = value;
			}
		}

		public decimal schema_version
		{
			get
			{
				return this.schema_versionField;
			}
			set
			{
				this.schema_versionField = value;
			}
		}

		public System.DateTime timestamp
		{
			get
			{
				return this.timestampField;
			}
			set
			{
				this.timestampField = value;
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
	}
}
