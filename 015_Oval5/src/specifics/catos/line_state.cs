/*
 * Tests a collected line_item against optional expected show_subcommand and config_line values.
 * Each field present in the state is compared as a string using its own operation, and the first
 * result other than TRUE_RESULT is returned. A state with neither field matches every line_item.
 */
using System;
using global::Common.Target;
using pelsaTro.Common;
using Oval5.Items;
using static Oval5.OvalEnum;
using System.Xml.Serialization;

namespace Oval5.specifics.catos
{
	[XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#catos")]
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#catos", IsNullable = false)]
	public class line_state : oval_stateType
	{
		public EntityStateStringType show_subcommand { get; set; }
		public EntityStateStringType config_line { get; set; }

		public override ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item)
		{
			ResultEnumeration res = ResultEnumeration.TRUE_RESULT;
			// The check is on the exact type, so a subclass of line_item is also reported as
			// ERROR_RESULT.
			if (item.GetType() != typeof(line_item))
				return ResultEnumeration.ERROR_RESULT;

			try
			{
				line_item sd_item = (line_item)item;
				if (show_subcommand != null)
				{
					res = oval_testType.StringValueCompare(sd_item.show_subcommand.Value,
						show_subcommand.text, show_subcommand._operation);
					if (res != ResultEnumeration.TRUE_RESULT)
						return res;
				}

				if (config_line != null)
				{
					res = oval_testType.StringValueCompare(sd_item.config_line.Value,
						config_line.text, config_line._operation);
					if (res != ResultEnumeration.TRUE_RESULT)
						return res;
				}
			}
			catch(Exception e)
			{
				// A null entity on the item throws before this point and is reported as
				// ERROR_RESULT, for example a missing config_line while the state sets one.
				res = ResultEnumeration.ERROR_RESULT;
				Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
					"catos_line_state({0}): Error Compare: StateID:{1}, Exception:{2}",
					t.IP, this.id, e.ToString());
			}

			return res;
		}
	}
}
