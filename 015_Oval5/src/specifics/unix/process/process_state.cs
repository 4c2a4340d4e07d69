/*
 * Decides whether one collected process item satisfies this state. Compare checks each state
 * entity that is set, in a fixed order from command to user_id, and returns the first result other
 * than true. Unset entities are skipped, so a state with none set yields true. String entities go
 * through StringValueCompare and numeric ones through IntValueCompare, each with that entity's
 * operation.
 */
using System;
using System.Xml.Serialization;

using Oval5.Items;
using pelsaTro.Common;

namespace Oval5.specifics.unix.process
{
	/// <remarks/>
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    [XmlRootAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable=false)]
	public class process_state : oval_stateType
	{
		/// <summary>
		/// There are no XmlElement attributes, so the serializer uses each property name as the
		/// element name.
		/// </summary>
		public EntityStateStringType command { get; set; }
		public EntityStateStringType exec_time { get; set; }
		public EntityStateIntType pid { get; set; }
		public EntityStateIntType ppid { get; set; }
		public EntityStateIntType priority { get; set; }
		public EntityStateIntType ruid { get; set; }
		public EntityStateStringType scheduling_class { get; set; }
		public EntityStateStringType start_time { get; set; }
		public EntityStateStringType tty { get; set; }
		public EntityStateIntType user_id { get; set; }
		public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item)
		{
			OvalEnum.ResultEnumeration rEnum = OvalEnum.ResultEnumeration.TRUE_RESULT;
			Type itemType = item.GetType();
			// The runtime type must be exactly process_item; a derived type also gives an error
			// result.
			if (typeof(process_item) != itemType)
			{
				return OvalEnum.ResultEnumeration.ERROR_RESULT;
			}
			try
			{
				process_item pitem = (process_item)item;
				if (command != null)
				{
                    rEnum = oval_testType.StringValueCompare(pitem.command.Value, command.text, command._operation);
					if (rEnum != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rEnum;
				}

				if (exec_time != null)
				{
                    rEnum = oval_testType.StringValueCompare(pitem.exec_time.Value, exec_time.text, exec_time._operation);
					if (rEnum != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rEnum;
				}

				if (pid != null)
				{
                    // An item's pid, ppid, priority, ruid or user_id is null when its ps column
                    // failed to parse during collection, which throws here and is caught below as
                    // an error.
                    rEnum = oval_testType.IntValueCompare(pitem.pid.IntValue, pid.IntValue, pid._operation);
					if (rEnum != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rEnum;
				}

				if (ppid != null)
				{
                    rEnum = oval_testType.IntValueCompare(pitem.ppid.IntValue, ppid.IntValue, ppid._operation);
					if (rEnum != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rEnum;
				}

				if (priority != null)
				{
                    rEnum = oval_testType.IntValueCompare(pitem.priority.IntValue, priority.IntValue, priority._operation);
					if (rEnum != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rEnum;
				}

				if (ruid != null)
				{
                    rEnum = oval_testType.IntValueCompare(pitem.ruid.IntValue, ruid.IntValue, ruid._operation);
					if (rEnum != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rEnum;
				}

				if (scheduling_class!= null)
				{
                    rEnum = oval_testType.StringValueCompare(pitem.scheduling_class.Value, scheduling_class.text, scheduling_class._operation);
					if (rEnum != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rEnum;
				}

				if (start_time != null)
				{
                    rEnum = oval_testType.StringValueCompare(pitem.start_time.Value, start_time.text, start_time._operation);
					if (rEnum != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rEnum;
				}

				if (tty != null)
				{
                    rEnum = oval_testType.StringValueCompare(pitem.tty.Value, tty.text, tty._operation);
					if (rEnum != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rEnum;
				}

				if (user_id != null)
				{
					rEnum = oval_testType.IntValueCompare(pitem.user_id.IntValue, user_id.IntValue, user_id._operation);
					if (rEnum != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rEnum;
				}

			}

			catch (Exception e)
			{
				// Any exception, including a missing item field, turns the whole comparison into
				// an error result and is logged with the state id.
				rEnum = OvalEnum.ResultEnumeration.ERROR_RESULT;
				Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "process_state({0}): Error Compare: StateID:{1} , Exception:{2}",t.IP, id, e.ToString());
			}
			// This is reached with true when every set entity matched, or with the error result
			// from the catch.
			return rEnum;
		}
	}
}
