/*
 * Holds the collected values for an xmlfilecontent item as XML-serializable data in the
 * system-characteristics independent namespace: filepath, path and filename entities, an xpath
 * string entity and an array of value_of entities. The class contains no logic. Both constructors
 * only forward to ItemEntity; the second passes on the id, value, datatype, object-entity flag and
 * status unchanged.
 */
#region Using Directives

using System;
using System.Xml;

#endregion

namespace Oval5.specifics.independent.xmlfilecontent
{
	#region xmlfilecontent_item

	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent", IsNullable = false)]
	public class xmlfilecontent_item : ItemEntity
	{
		public xmlfilecontent_item()
			: base()
		{
		}

		/// <summary>
		/// Lets a collector set the id, value, datatype, object-entity flag and status in one call,
		/// instead of setting them after the parameterless constructor.
		/// </summary>
		public xmlfilecontent_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
			: base(id, value, datatype, isObjectEntity, status)
		{
		}

		private Oval5.Items.EntityItemStringType filenameField;

		private Oval5.Items.EntityItemStringType filepathField;

		private Oval5.Items.EntityItemStringType pathField;

		/// <summary>
		/// Written as one value_of element per array entry with no wrapping element, because the
		/// property carries XmlElementAttribute; when the array is null, no value_of element is
		/// written.
		/// </summary>
		private Oval5.Items.EntityItemAnySimpleType[] value_ofField;

		private Oval5.Items.EntityItemStringType xpathField;

		public Oval5.Items.EntityItemStringType filepath
		{
			get
			{
				return this.filepathField;
			}
			set
			{
				this.filepathField = value;
			}
		}

		public Oval5.Items.EntityItemStringType path
		{
			get
			{
				return this.pathField;
			}
			set
			{
				this.pathField = value;
			}
		}

		public Oval5.Items.EntityItemStringType filename
		{
			get
			{
				return this.filenameField;
			}
			set
			{
				this.filenameField = value;
			}
		}

		public Oval5.Items.EntityItemStringType xpath
		{
			get
			{
				return this.xpathField;
			}
			set
			{
				this.xpathField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("value_of")]
		public Oval5.Items.EntityItemAnySimpleType[] value_of
		{
			get
			{
				return this.value_ofField;
			}
			set
			{
				this.value_ofField = value;
			}
		}
	}
	#endregion
}
