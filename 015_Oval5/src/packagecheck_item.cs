/*
 * Holds one serializable package-check item: the package instance and file path as strings, three
 * bool entities named for checksum, size and mtime differences, and nine permission-compare
 * entities. Every field is an entity reference with a plain get/set property, so any entity left
 * unset stays null. Nothing in the class fills or checks them.
 */
using System;
using System.Xml.Serialization;
using Oval5.Items;

namespace Oval5
{
	[Serializable]
	[XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris")]
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris", IsNullable = false)]
	public class packagecheck_item : ItemEntity
	{
		private EntityItemStringType m_pkginst;
		private EntityItemStringType m_filepath;
		private EntityItemBoolType m_checksum_differs;
		private EntityItemBoolType m_size_differs;
		private EntityItemBoolType m_mtime_differs;

		/// <summary>
		/// There are nine fields, one for each pairing of user, group or other with read, write or
		/// execute, in u, g, o order.
		/// </summary>
		private EntityItemPermissionCompareType m_uread;
		private EntityItemPermissionCompareType m_uwrite;
		private EntityItemPermissionCompareType m_uexec;
		private EntityItemPermissionCompareType m_gread;
		private EntityItemPermissionCompareType m_gwrite;
		private EntityItemPermissionCompareType m_gexec;
		private EntityItemPermissionCompareType m_oread;
		private EntityItemPermissionCompareType m_owrite;
		private EntityItemPermissionCompareType m_oexec;

		/// <summary>
		/// The parameterless constructor lets XmlSerializer create the item before it fills the
		/// properties.
		/// </summary>
		public packagecheck_item() { }

		/// <summary>
		/// Forwards all arguments to the ItemEntity base, leaving every entity field null for the
		/// caller to set.
		/// </summary>
		public packagecheck_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity,
			OvalEnum.SCStatus status)
			: base(id, value, datatype, isObjectEntity, status)
		{
		}

		public EntityItemStringType pkginst { get { return m_pkginst; } set { m_pkginst = value; } }
		public EntityItemStringType filepath { get { return m_filepath; } set { m_filepath = value; } }

		public EntityItemBoolType checksum_differs { get { return m_checksum_differs; } set { m_checksum_differs = value; } }
		public EntityItemBoolType size_differs { get { return m_size_differs; } set { m_size_differs = value; } }
		public EntityItemBoolType mtime_differs { get { return m_mtime_differs; } set { m_mtime_differs = value; } }

		public EntityItemPermissionCompareType uread { get { return m_uread; } set { m_uread = value; } }
		public EntityItemPermissionCompareType uwrite { get { return m_uwrite; } set { m_uwrite = value; } }
		public EntityItemPermissionCompareType uexec { get { return m_uexec; } set { m_uexec = value; } }
		public EntityItemPermissionCompareType gread { get { return m_gread; } set { m_gread = value; } }
		public EntityItemPermissionCompareType gwrite { get { return m_gwrite; } set { m_gwrite = value; } }
		public EntityItemPermissionCompareType gexec { get { return m_gexec; } set { m_gexec = value; } }
		public EntityItemPermissionCompareType oread { get { return m_oread; } set { m_oread = value; } }
		public EntityItemPermissionCompareType owrite { get { return m_owrite; } set { m_owrite = value; } }
		public EntityItemPermissionCompareType oexec { get { return m_oexec; } set { m_oexec = value; } }
	}//class
}//namespace
