/*
 * Compares a collected ndd_item with the device, instance, parameter and value a state defines,
 * skipping any that are null. Checks run in that order and return the first result other than
 * TRUE_RESULT. An item of another exact type gives ERROR_RESULT, and an exception is logged with
 * the state id and also gives ERROR_RESULT.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Oval5
{
	public class ndd_state : oval_stateType
	{
		private EntityStateStringType m_device;
		private EntityStateIntType m_instance;
		private EntityStateStringType m_parameter;
		private EntityStateAnySimpleType m_value;

		public EntityStateStringType device { get { return m_device; } set { m_device = value; } }
		public EntityStateIntType instance { get { return m_instance; } set { m_instance = value; } }
		public EntityStateStringType parameter { get { return m_parameter; } set { m_parameter = value; } }
		[XmlElement("value")]
		public EntityStateAnySimpleType value2 { get { return m_value; } set { m_value = value; } }

		public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item)
		{
			OvalEnum.ResultEnumeration rc = OvalEnum.ResultEnumeration.TRUE_RESULT;
			// Only an exact type match passes; derived classes are rejected too.
			if (item.GetType() != typeof(ndd_item))
			{
				return OvalEnum.ResultEnumeration.ERROR_RESULT;
			}

			try
			{
				ndd_item ni = (ndd_item)item;

				if (this.device != null)
				{
					rc = oval_testType.StringValueCompare(ni.device.Value, this.device.text, this.device._operation);
					if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rc;
				}
				//---
				if (this.instance != null)
				{
					// Instances compare as integers through IntValue on both sides, while the
					// other three entities compare as strings.
					rc = oval_testType.IntValueCompare(ni.instance.IntValue, this.instance.IntValue, this.instance._operation);
					if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rc;
				}
				//---
				if (this.parameter != null)
				{
					rc = oval_testType.StringValueCompare(ni.parameter.Value, this.parameter.text, this.parameter._operation);
					if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rc;
				}
				//---
				if (this.value2 != null)
				{
					// The collected any-simple value is compared through the string comparison
					// against the state's text.
					rc = oval_testType.StringValueCompare(ni.value2.Value, this.value2.text, this.value2._operation);
					if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return rc;
				}
			}
			catch (Exception x)
			{
				rc = OvalEnum.ResultEnumeration.ERROR_RESULT;
				pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
					string.Format("ndd_state({0}): Error Compare: StateID:{1}, Exception:{2}", t.IP, id, x.ToString()));
			}

			return rc;
		}
	}//class
}//namespace
