using System;
using System.Diagnostics;
using System.Xml.Serialization;
using pelsaTro.Common;
using global::Common.Target;
using Oval5.Items;

namespace Oval5
{
    /// <summary>
    /// Windows service state: compares the entities of a collected service_item.
    /// </summary>
    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows", IsNullable = false)]
    public class service_state : oval_stateType
    {
        public EntityStateStringType service_name { get; set; }
        public EntityStateStringType display_name { get; set; }
        public EntityStateStringType description { get; set; }
        public EntityStateServiceStartTypeType start_type { get; set; }
        public EntityStateServiceCurrentStateType current_state { get; set; }
        public EntityStateStringType start_name { get; set; }
        public EntityStateStringType path { get; set; }
        public EntityStateIntType pid { get; set; }
        public EntityStateBoolType service_flag { get; set; }

        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            if (item.GetType() != typeof(service_item)) { return OvalEnum.ResultEnumeration.ERROR_RESULT; }
            try
            {
                service_item si = (service_item)item;
                if (service_name != null && (result = oval_testType.StringValueCompare(si.service_name.Value, service_name.text, service_name._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                if (display_name != null && (result = oval_testType.StringValueCompare(si.display_name.Value, display_name.text, display_name._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                if (description != null && (result = oval_testType.StringValueCompare(si.description.Value, description.text, description._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                if (start_type != null && (result = oval_testType.StringValueCompare(si.start_type.Value, start_type.text, start_type._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                if (current_state != null && (result = oval_testType.StringValueCompare(si.current_state.Value, current_state.text, current_state._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                if (start_name != null && (result = oval_testType.StringValueCompare(si.start_name.Value, start_name.text, start_name._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                if (path != null && (result = oval_testType.StringValueCompare(si.path.Value, path.text, path._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                if (pid != null && (result = oval_testType.IntValueCompare(si.pid.IntValue, pid.IntValue, pid._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                if (service_flag != null && (result = oval_testType.BooleanValueCompare(si.service_flag.BoolValue, service_flag.Value, service_flag._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
            }
            catch (Exception e)
            {
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.Logger.TraceEvent(TraceEventType.Error, 0001, "service_state({0}): Error Compare: StateID:{1} , Exception:{2}", t.IP, id, e.ToString());
            }
            return result;
        }
    }

    [Serializable()]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    public class service_test : oval_testType
    {
    }
}
