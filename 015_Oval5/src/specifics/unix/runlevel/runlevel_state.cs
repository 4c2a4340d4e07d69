/*
 * Holds the expected values for a runlevel check and tests one runlevel_item against them. Compare
 * checks runlevel and service_name as strings, then kill and start as booleans, each only when the
 * state sets it, and returns the first result other than TRUE. Items come from
 * runlevel_object.getRunLevel, which sets start true only for an on entry and kill true only for
 * an off entry.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Security;
using pelsaTro.Common;
using Oval5.Items;
using global::Common.Target;

namespace Oval5.specifics.unix.runlevel
{
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false), XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
	[Serializable]
	public class runlevel_state : oval_stateType
	{
		#region public accessors
		/// <summary>
		/// All four fields are optional; null leaves that entity unchecked.
		/// </summary>
		private EntityStateStringType service_nameField;

		public EntityStateStringType service_name
		{
			get { return this.service_nameField; }
			set { this.service_nameField = value; }
		}
		private EntityStateStringType runlevelField;

		public EntityStateStringType runlevel
		{
			get { return this.runlevelField; }
			set { this.runlevelField = value; }
		}

		private EntityStateBoolType startField;

		public EntityStateBoolType start
		{
			get { return this.startField; }
			set { this.startField = value; }
		}

		private EntityStateBoolType killField;

		public EntityStateBoolType kill
		{
			get { return this.killField; }
			set { this.killField = value; }
		}
		#endregion public accessors

		public override OvalEnum.ResultEnumeration Compare(Target t,ItemEntity item)
		{
			OvalEnum.ResultEnumeration Result = OvalEnum.ResultEnumeration.TRUE_RESULT;
			// Returns ERROR_RESULT for any item whose exact runtime type is not runlevel_item.
			if (item.GetType() != typeof(runlevel_item)) { return OvalEnum.ResultEnumeration.ERROR_RESULT; }
			try
			{
				runlevel_item ti = (runlevel_item)item;
				if (runlevel != null)
				{
                    Result = oval_testType.StringValueCompare(ti.runlevel.Value, runlevel.text, runlevel._operation);
                    if (Result != OvalEnum.ResultEnumeration.TRUE_RESULT) return Result;
                    
				}
                if (service_name != null)
                {
                    Result = oval_testType.StringValueCompare(ti.service_name.Value, service_name.text, service_name._operation);
                    if (Result != OvalEnum.ResultEnumeration.TRUE_RESULT) return Result;
                    
                }
                // Kill is checked before start, so when both mismatch, the kill result is
                // returned. Example: a state with start true and kill false matches an item read
                // from 3:on, because getRunLevel gives that item start true and kill false.
                if (kill != null)
                {
                    Result = oval_testType.BooleanValueCompare(ti.kill.BoolValue, kill.Value, kill._operation);
                    if (Result != OvalEnum.ResultEnumeration.TRUE_RESULT) return Result;
                    
                }
                if (start != null)
                {
                    Result = oval_testType.BooleanValueCompare(ti.start.BoolValue, start.Value, start._operation);
                    if (Result != OvalEnum.ResultEnumeration.TRUE_RESULT) return Result;
                    
                }

			}
			catch (Exception e)
			{
				// An item lacking a checked entity ends here as ERROR_RESULT. One example is the
				// bare DOES_NOT_EXIST item that runlevel_object adds when chkconfig lists nothing.
				Result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				Log.Logger.TraceEvent(TraceEventType.Error, 0001, "runlevel_state({0}): Error Compare: StateID:{1} , Exception:{2}",t.IP,id,e.ToString());
			}
			return Result;
		}
	}
}
