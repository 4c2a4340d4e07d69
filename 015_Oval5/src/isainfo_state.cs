/*
 * Compares a collected isainfo_item against the bits, kernel_isa and application_isa values a
 * state defines, checking only those that are set. Checks run in that order and stop at the first
 * result other than TRUE_RESULT, which becomes the answer. With no fields set, the result is
 * TRUE_RESULT.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Oval5
{
	[Serializable]
	[XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris", IsNullable = false)]
	public class isainfo_state : oval_stateType
	{
		private EntityStateIntType m_bits;
		private EntityStateStringType m_kernel_isa;
		private EntityStateStringType m_application_isa;

		public EntityStateIntType bits { get { return m_bits; } set { m_bits = value; } }
		public EntityStateStringType kernel_isa { get { return m_kernel_isa; } set { m_kernel_isa = value; } }
		public EntityStateStringType application_isa { get { return m_application_isa; } set { m_application_isa = value; } }

		public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item)
		{
			OvalEnum.ResultEnumeration rc = OvalEnum.ResultEnumeration.TRUE_RESULT;
			// This is an exact type check, so an item of any other class, derived ones included,
			// yields ERROR_RESULT.
			if (item.GetType() != typeof(isainfo_item))
			{
				return OvalEnum.ResultEnumeration.ERROR_RESULT;
			}

			try
			{
				isainfo_item ii = (isainfo_item)item;

				if (this.bits != null)
				{
					// The state's bits text is parsed on each call; text that is not an integer
					// throws and ends in ERROR_RESULT through the catch below.
					int val = Convert.ToInt32(this.bits.text);
					rc = oval_testType.IntValueCompare(ii.bits.IntValue, val, this.bits._operation);
					if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rc;
				}
				//---
				if (this.kernel_isa != null)
				{
					rc = oval_testType.StringValueCompare(ii.kernel_isa.Value, this.kernel_isa.text, this.kernel_isa._operation);
					if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rc;
				}
				//---
				if (this.application_isa != null)
				{
					rc = oval_testType.StringValueCompare(ii.application_isa.Value, this.application_isa.text, this.application_isa._operation);
					if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rc;
				}
			}
			catch (Exception x)
			{
				// Any exception raised by the checks is logged with this state's id and turned
				// into ERROR_RESULT.
				rc = OvalEnum.ResultEnumeration.ERROR_RESULT;
				pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
					string.Format("isainfo_state({0}): Error Compare: StateID:{1}, Exception:{2}", t.IP, id, x.ToString()));
			}

			return rc;
		}
	}//class
}//namespace
