using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using pelsaTro.Common;
using global::Common.Target;
using Oval5.Items;

namespace Oval5
{
    /// <summary>
    /// A process of a Windows target (sc namespace #windows), filled by base_process_object.
    /// </summary>
    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows", IsNullable = false)]
    public class process_item : ItemEntity
    {
        public process_item()
        {
            this.current_dir = new EntityItemStringType();
        }

        public EntityItemStringType command_line { get; set; }
        public EntityItemIntType pid { get; set; }
        public EntityItemIntType ppid { get; set; }
        public EntityItemStringType priority { get; set; }
        public EntityItemStringType image_path { get; set; }
        public EntityItemStringType current_dir { get; set; }
    }

    /// <summary>
    /// Windows process58 object: the processes whose command line and pid match the entities.
    /// </summary>
    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows", IsNullable = false)]
    public class process58_object : base_process_object
    {
        [XmlElement("command_line", typeof(EntityObjectStringType))]
        public EntityObjectStringType command_line { get; set; }

        [XmlElement("pid", typeof(EntityObjectIntType))]
        public EntityObjectIntType pid { get; set; }

        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag flag = OvalEnum.Flag.DOES_NOT_EXIST_FLAG;
            try
            {
                foreach (process_item item in getProcessesWMI(t))
                {
                    if (command_line != null && (item.command_line == null || oval_testType.StringValueCompare(item.command_line.Value, command_line.text, command_line._operation) != OvalEnum.ResultEnumeration.TRUE_RESULT))
                        continue;
                    if (pid != null && (item.pid == null || oval_testType.IntValueCompare(item.pid.IntValue, pid.IntValue, pid._operation) != OvalEnum.ResultEnumeration.TRUE_RESULT))
                        continue;
                    item.Id = t.GetNextItemId();
                    collectedItems.Add(item.Id.ToString(), item);
                    flag = OvalEnum.Flag.COMPLETE_FLAG;
                }
            }
            catch (Exception e)
            {
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                flag = OvalEnum.Flag.ERROR_FLAG;
                Log.Logger.TraceEvent(TraceEventType.Error, 0001, "process58_object({0}): {1}", t.IP, e.ToString());
            }
            return flag;
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows", IsNullable = false)]
    public class process58_state : oval_stateType
    {
        public EntityStateStringType command_line { get; set; }
        public EntityStateIntType pid { get; set; }
        public EntityStateIntType ppid { get; set; }
        public EntityStateStringType priority { get; set; }
        public EntityStateStringType image_path { get; set; }
        public EntityStateStringType current_dir { get; set; }

        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            if (item.GetType() != typeof(process_item)) { return OvalEnum.ResultEnumeration.ERROR_RESULT; }
            try
            {
                process_item pi = (process_item)item;
                if (command_line != null && (result = oval_testType.StringValueCompare(pi.command_line.Value, command_line.text, command_line._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                if (pid != null && (result = oval_testType.IntValueCompare(pi.pid.IntValue, pid.IntValue, pid._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                if (ppid != null && (result = oval_testType.IntValueCompare(pi.ppid.IntValue, ppid.IntValue, ppid._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                if (priority != null && (result = oval_testType.StringValueCompare(pi.priority.Value, priority.text, priority._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                if (image_path != null && (result = oval_testType.StringValueCompare(pi.image_path.Value, image_path.text, image_path._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                if (current_dir != null && (result = oval_testType.StringValueCompare(pi.current_dir.Value, current_dir.text, current_dir._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
            }
            catch (Exception e)
            {
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.Logger.TraceEvent(TraceEventType.Error, 0001, "process58_state({0}): Error Compare: StateID:{1} , Exception:{2}", t.IP, id, e.ToString());
            }
            return result;
        }
    }

    [Serializable()]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    public class process58_test : oval_testType
    {
    }
}
