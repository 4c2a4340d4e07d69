/*
 * Holds one collected Solaris isainfo result as a serializable item: an integer bits entity and
 * two string entities, kernel_isa and application_isa. isainfo_object fills all three after
 * parsing command output, and isainfo_state reads them when comparing.
 */
using System;
using System.Xml.Serialization;
using Oval5.Items;

namespace Oval5
{
	[Serializable]
	[XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris")]
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris", IsNullable = false)]
	public class isainfo_item : ItemEntity
	{
		private EntityItemIntType m_bits;
		private EntityItemStringType m_kernel_isa;
		private EntityItemStringType m_application_isa;

		public isainfo_item() { }

		/// <summary>
		/// Passes every argument to the ItemEntity base; the three entity fields stay null until
		/// the caller sets them.
		/// </summary>
		public isainfo_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, 
			OvalEnum.SCStatus status)
			: base(id, value, datatype, isObjectEntity, status)
		{
		}

		public EntityItemIntType bits { get { return m_bits; } set { m_bits = value; } }
		public EntityItemStringType kernel_isa { get { return m_kernel_isa; } set { m_kernel_isa = value; } }
		public EntityItemStringType application_isa { get { return m_application_isa; } set { m_application_isa = value; } }

	}//class
}//namespace
