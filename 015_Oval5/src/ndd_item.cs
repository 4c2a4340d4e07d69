/*
 * Holds one collected ndd parameter reading: the device name, an optional instance number, the
 * parameter name and the value text. ndd_object builds one of these per device instance it
 * queries, and ndd_state compares against them.
 */
using System;
using System.Xml.Serialization;
using Oval5.Items;

namespace Oval5
{
	[Serializable]
	[XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris")]
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris", IsNullable = false)]
	public class ndd_item : ItemEntity
	{
		private EntityItemStringType m_device;
		private EntityItemIntType m_instance;
		private EntityItemStringType m_parameter;
		private EntityItemAnySimpleType m_value;

		public ndd_item() { }
		public ndd_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
			: base(id, value, datatype, isObjectEntity, status)
		{
		}


		public EntityItemStringType device { get { return m_device; } set { m_device = value; } }
		public EntityItemIntType instance { get { return m_instance; } set { m_instance = value; } }
		public EntityItemStringType parameter { get { return m_parameter; } set { m_parameter = value; } }



		/// <summary>
		/// The property is named value2 but serializes as the element value, the same mapping
		/// ndd_state uses.
		/// </summary>
		[XmlElement("value")]
		public EntityItemAnySimpleType value2 { get { return m_value; } set { m_value = value; } }
	}//class
}//namespace
