/*
 * Matches a collected version_item against this state's four optional entities (release, major
 * release, minor release and build) one by one, stopping at the first result that is not true. A
 * wrong item type or an exception during comparison gives an error result, and an exception is
 * also logged with the target's IP and the state id.
 */
using System;
using System.Xml.Serialization;

namespace Oval5.specifics.pix
{
	public class version_state : oval_stateType
	{
		private EntityStateStringType m_pix_release;
		private EntityStateVersionType m_pix_major_release;
		private EntityStateVersionType m_pix_minor_release;
		private EntityStateIntType m_pix_build;


		public EntityStateStringType pix_release { get { return m_pix_release; } set { m_pix_release = value; } }
		public EntityStateVersionType pix_major_release { get { return m_pix_major_release; } set { m_pix_major_release = value; } }
		public EntityStateVersionType pix_minor_release { get { return m_pix_minor_release; } set { m_pix_minor_release = value; } }
		public EntityStateIntType pix_build { get { return m_pix_build; } set { m_pix_build = value; } }

		public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item)
		{
			// Starting at TRUE means a state with no entities set matches any version_item.
			OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;
			// This is an exact type check, so a subclass of version_item also gets an error
			// result.
			if (item.GetType() != typeof(version_item))
			{
				return OvalEnum.ResultEnumeration.ERROR_RESULT;
			}

			try
			{
				// extract version_item
				version_item pix = (version_item)item;

				if (this.pix_release != null) // comparing pix_releases
				{
					// Each set entity compares the item's value with the state's text under the
					// state's operation, and any non-true result is returned at once.
					result = oval_testType.StringValueCompare(pix.pix_release.Value, this.pix_release.text, this.pix_release._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return result;
					}
				}
				//---
				if (this.pix_major_release != null)
				{
					result = oval_testType.StringValueCompare(pix.pix_major_release.Value, this.pix_major_release.text, this.pix_major_release._operation);
					// A string compare knows no ordering: less than and greater than compare as versions.
					if (result == OvalEnum.ResultEnumeration.UNKNOWN_RESULT)
						result = oval_testType.VersionValueCompare(pix.pix_major_release.Value, this.pix_major_release.text, this.pix_major_release._operation);
					// Either the string result or the version fallback is checked here, and the
					// same applies to the minor release.
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return result;
					}
				}
				//---
				if (this.pix_minor_release != null)
				{
					result = oval_testType.StringValueCompare(pix.pix_minor_release.Value, this.pix_minor_release.text, this.pix_minor_release._operation);
					// A string compare knows no ordering: less than and greater than compare as versions.
					if (result == OvalEnum.ResultEnumeration.UNKNOWN_RESULT)
						result = oval_testType.VersionValueCompare(pix.pix_minor_release.Value, this.pix_minor_release.text, this.pix_minor_release._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return result;
					}
				}
				//---
				if (this.pix_build != null)
				{
					// The build is compared numerically through IntValue on both sides.
					result = oval_testType.IntValueCompare(pix.pix_build.IntValue, this.pix_build.IntValue, this.pix_build._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return result;
					}
				}
			}
			catch (Exception e)
			{
				// Any partial result from earlier entities is replaced by an error.
				result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
					string.Format("pix_version_state({0}): Error Compare: StateID:{1}, Exception:{2}", t.IP, id, e.ToString()));
			}

			// Reached with TRUE when every set entity matched, or with ERROR after an exception.
			return result;
		}
	}//class
}//namespace
