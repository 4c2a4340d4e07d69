/*
 * Holds the expected values for an SCCS check and tests one collected sccs_item against them.
 * Compare walks the entities in a fixed order, from filepath to what_string. For each entity the
 * state sets, it calls oval_testType.StringValueCompare with the item's value, the state's text
 * and the state's operation. The first result other than TRUE is returned at once, and a state
 * with no entities set yields TRUE.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Security;
using global::Common.Target;
using pelsaTro.Common;
using Oval5.Items;
namespace Oval5
{
	/// <summary>
	/// Serialized in the unix definitions namespace; every property is optional, and null means
	/// that entity is not checked.
	/// </summary>
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false), XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
	[Serializable]
	public class sccs_state : oval_stateType
	{
		private EntityStateStringType m_filepath;
		public EntityStateStringType filepath
		{
			get { return m_filepath; }
			set { m_filepath = value; }
		}

		private EntityStateStringType m_path;
		public EntityStateStringType path
		{
			get { return m_path; }
			set { m_path = value; }
		}

		private EntityStateStringType m_filename;
		public EntityStateStringType filename
		{
			get { return m_filename; }
			set { m_filename = value; }
		}

		private EntityStateStringType m_module_name;
		public EntityStateStringType module_name
		{
			get { return m_module_name; }
			set { m_module_name = value; }
		}

		private EntityStateStringType m_module_type;
		public EntityStateStringType module_type
		{
			get { return m_module_type; }
			set { m_module_type = value; }
		}

		private EntityStateStringType m_release;
		public EntityStateStringType release
		{
			get { return m_release; }
			set { m_release = value; }
		}

		private EntityStateStringType m_level;
		public EntityStateStringType level
		{
			get { return m_level; }
			set { m_level = value; }
		}

		private EntityStateStringType m_branch;
		public EntityStateStringType branch
		{
			get { return m_branch; }
			set { m_branch = value; }
		}

		private EntityStateStringType m_sequence;
		public EntityStateStringType sequence
		{
			get { return m_sequence; }
			set { m_sequence = value; }
		}

		private EntityStateStringType m_what_string;
		public EntityStateStringType what_string
		{
			get { return m_what_string; }
			set { m_what_string = value; }
		}
		/// <summary>
		/// Accepts only items whose runtime type is exactly sccs_item, so a subclass also gets
		/// ERROR_RESULT.
		/// </summary>
		public override OvalEnum.ResultEnumeration Compare(Target t,ItemEntity item)
		{
			OvalEnum.ResultEnumeration Result = OvalEnum.ResultEnumeration.TRUE_RESULT;
			if (item.GetType() != typeof(sccs_item)) { return OvalEnum.ResultEnumeration.ERROR_RESULT; }
			try
			{
				sccs_item ti = (sccs_item)item;
				// Example: a state with release 1 and level 4, checked against an item with
				// release 1 and level 5, returns whatever the level comparison gives and never
				// reaches branch.
				if (filepath != null)
				{
					Result = oval_testType.StringValueCompare(ti.filepath.Value, filepath.text, filepath._operation);
					if (Result != OvalEnum.ResultEnumeration.TRUE_RESULT) return Result;
				}
				if (path != null)
				{
					Result = oval_testType.StringValueCompare(ti.path.Value, path.text, path._operation);
					if (Result != OvalEnum.ResultEnumeration.TRUE_RESULT) return Result;
				}
				if (filename != null)
				{
					Result = oval_testType.StringValueCompare(ti.filename.Value, filename.text, filename._operation);
					if (Result != OvalEnum.ResultEnumeration.TRUE_RESULT) return Result;
				}
				if (module_name != null)
				{
					Result = oval_testType.StringValueCompare(ti.module_name.Value, module_name.text, module_name._operation);
					if (Result != OvalEnum.ResultEnumeration.TRUE_RESULT) return Result;
				}
				if (module_type != null)
				{
					Result = oval_testType.StringValueCompare(ti.module_type.Value, module_type.text, module_type._operation);
					if (Result != OvalEnum.ResultEnumeration.TRUE_RESULT) return Result;
				}
				if (release != null)
				{
					Result = oval_testType.StringValueCompare(ti.release.Value, release.text, release._operation);
					if (Result != OvalEnum.ResultEnumeration.TRUE_RESULT) return Result;
				}
				if (level != null)
				{
					Result = oval_testType.StringValueCompare(ti.level.Value, level.text, level._operation);
					if (Result != OvalEnum.ResultEnumeration.TRUE_RESULT) return Result;
				}
				if (branch != null)
				{
					Result = oval_testType.StringValueCompare(ti.branch.Value, branch.text, branch._operation);
					if (Result != OvalEnum.ResultEnumeration.TRUE_RESULT) return Result;
				}
				if (sequence != null)
				{
					Result = oval_testType.StringValueCompare(ti.sequence.Value, sequence.text, sequence._operation);
					if (Result != OvalEnum.ResultEnumeration.TRUE_RESULT) return Result;
				}
				if (what_string != null)
				{
					Result = oval_testType.StringValueCompare(ti.what_string.Value, what_string.text, what_string._operation);
					if (Result != OvalEnum.ResultEnumeration.TRUE_RESULT) return Result;
				}
			}
			catch (Exception e)
			{
				// An item missing an entity that the state names throws on .Value and ends here as
				// ERROR_RESULT, logged with the state id.
				Result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				Log.Logger.TraceEvent(TraceEventType.Error, 0001, string.Format("sccs_state({0}): Error Compare: StateID:{1}, Exception:{2}", t.IP, id, e.ToString()));
			}
			return Result;
		}
	}
}
