/*
 * Reads a Solaris target's isainfo values over SSH: one command runs isainfo -b, -k and -n, and
 * the first three non-empty output lines become bits, kernel_isa and application_isa of a single
 * isainfo_item. Once CollectedItems holds an item, later calls return complete without contacting
 * the target. Setup or parse failures return NOT_COLLECTED_FLAG, while an exception sets
 * ERROR_RESULT and ERROR_FLAG.
 */
using System;
using System.IO;
using Oval5.Items;

namespace Oval5
{
	public class isainfo_object : oval_objectType
	{
		protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
		{
			OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
			global::Common.Target.UnixTarget ut = (global::Common.Target.UnixTarget)t;
			if (this.CollectedItems.Count > 0)
			{
				dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
				return OvalEnum.Flag.COMPLETE_FLAG;
			}

			try
			{
				if (ut.Flavor != global::Common.Target.UnixTarget.UnixFlavor.SOLARIS)
				{
					pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
						"isainfo_object({0}): target is not solaris.", ut.IP);
					return flag;
				}

				// Running all three in one call keeps their outputs in order in one string.
				String c = "isainfo -b; isainfo -k; isainfo -n";
				String c_ret = null;
				uint c_retval = ut.SSH_Session.DoCommand(c, ut.SSH_Session.CommandMode, out c_ret);
				if (c_retval != 0)
				{
					pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
						"isainfo_object({0}): Cannot execute '{1}', retval = {2}.", ut.IP, c, c_retval);
					return flag;
				}

				int line = 0;
				int bits = 0;
				String kernel_isa = null;
				String application_isa = null;

				StringReader sr = new StringReader(c_ret);
				// Stops after the third value or at end of output; line counts the values accepted
				// so far.
				while (application_isa == null)
				{
					String s = sr.ReadLine();
					if (s == null)
						break;
					s = s.Trim();
					if (s.Length == 0)
						continue;

					if (line == 0)
					{
						// A non-integer first line is logged and skipped without advancing line,
						// so output 'x', '64', 'sparcv9', 'sparc' still gives bits 64.
						try { bits = Convert.ToInt32(s); }
						catch (Exception x)
						{
							pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0,
								"isainfo_object({0}): {1}", ut.IP, x.ToString());
							continue;
						}
						++line;
					}
					else if (line == 1)
					{
						kernel_isa = s;
						++line;
					}
					else if (line == 2)
					{
						application_isa = s;
						++line;
					}
				}//while()

				// Output with fewer than three accepted lines leaves application_isa null, and
				// nothing is stored.
				if (application_isa == null)
				{
					pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
						"isainfo_object({0}): collection failed", ut.IP);
					return flag;
				}

				int id = ut.GetNextItemId();
				// The item is created with EXISTS_STATUS and an empty value string, and its three
				// entities are set right after.
				isainfo_item sii = new isainfo_item(id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
				sii.bits = new EntityItemIntType(bits);
				sii.kernel_isa = new EntityItemStringType(kernel_isa);
				sii.application_isa = new EntityItemStringType(application_isa);

				this.CollectedItems.Add(id.ToString(), sii);

				dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
				flag = OvalEnum.Flag.COMPLETE_FLAG;
			}
			catch (Exception x)
			{
				dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				flag = OvalEnum.Flag.ERROR_FLAG;
				pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
					"isainfo_object({0}): {1}", ut.IP, x.ToString());
			}
			return flag;
		}
	}//class
}//namespace
