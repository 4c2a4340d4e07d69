/*
 * Checks a collected module_item against the expected values held in this state. Compare tests
 * each set field in a fixed order, from module_number to firmware_individual_release, and returns
 * the first result other than TRUE_RESULT. Fields left null are not checked, so a state with none
 * set matches any module_item. Integer fields parse the state's text with Convert.ToInt32 and go
 * through IntValueCompare. String and version fields pass the item's Value to StringValueCompare.
 */
using System;
using global::Common.Target;
using pelsaTro.Common;

namespace Oval5.specifics.catos
    {
    public class module_state : oval_stateType
        {
        public EntityStateIntType module_number { get; set; }
        public EntityStateStringType type { get; set; }
        public EntityStateStringType model { get; set; }
        public EntityStateVersionType software_major_release { get; set; }
        public EntityStateIntType software_individual_release { get; set; }
        public EntityStateStringType software_version_id { get; set; }
        public EntityStateVersionType hardware_major_release { get; set; }
        public EntityStateIntType hardware_individual_release { get; set; }
        public EntityStateVersionType firmware_major_release { get; set; }
        public EntityStateIntType firmware_individual_release { get; set; }

        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
    {
            OvalEnum.ResultEnumeration retval = OvalEnum.ResultEnumeration.TRUE_RESULT;

            // The exact runtime type is required; any other item, including a subclass of
            // module_item, yields ERROR_RESULT before any field is read.
            if (item.GetType() != typeof(module_item))
                return OvalEnum.ResultEnumeration.ERROR_RESULT;

            // Exceptions inside the checks become ERROR_RESULT. This covers state text that is not
            // an integer, and a field the state checks but the item never had set, whose null
            // value throws on access.
            try
                {
                module_item mod_item = (module_item)item;

                if (this.module_number != null)
                    {
                    // Any result other than TRUE_RESULT is returned at once, and no later field is
                    // examined.
                    retval = oval_testType.IntValueCompare(mod_item.module_number.IntValue, Convert.ToInt32(this.module_number.text), this.module_number._operation);
                    if (retval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return retval;
                    }
                if (this.type != null)
                    {
                    retval = oval_testType.StringValueCompare(mod_item.type.Value, this.type.text, this.type._operation);
                    if (retval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return retval;
                    }
                if (this.model != null)
                    {
                    retval = oval_testType.StringValueCompare(mod_item.model.Value, this.model.text, this.model._operation);
                    if (retval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return retval;
                    }
                // Major releases are version types on both sides, but they are compared through
                // StringValueCompare using their string values.
                if (this.software_major_release != null)
                    {
                    retval = oval_testType.StringValueCompare(
                        mod_item.software_major_release.Value,
                        this.software_major_release.text,
                        this.software_major_release._operation);
                    if (retval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return retval;
                    }
                if (this.software_individual_release != null)
                    {
                    // Each state text is parsed only when its field is reached, so non-numeric
                    // text fails only if every earlier field matched.
                    retval = oval_testType.IntValueCompare(mod_item.software_individual_release.IntValue, Convert.ToInt32(this.software_individual_release.text), this.software_individual_release._operation);
                    if (retval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return retval;
                    }
                if (this.software_version_id != null)
                    {
                    retval = oval_testType.StringValueCompare(
                        mod_item.software_version_id.Value,
                        this.software_version_id.text,
                        this.software_version_id._operation);
                    if (retval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return retval;
                    }
                if (this.hardware_major_release != null)
                    {
                    retval = oval_testType.StringValueCompare(
                        mod_item.hardware_major_release.Value,
                        this.hardware_major_release.text,
                        this.hardware_major_release._operation);
                    if (retval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return retval;
                    }
                if (this.hardware_individual_release != null)
                    {
                    retval = oval_testType.IntValueCompare(
                        mod_item.hardware_individual_release.IntValue,
                        Convert.ToInt32(this.hardware_individual_release.text),
                        this.hardware_individual_release._operation);
                    if (retval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return retval;
                    }
                if (this.firmware_major_release != null)
                    {
                    retval = oval_testType.StringValueCompare(
                        mod_item.firmware_major_release.Value,
                        this.firmware_major_release.text,
                        this.firmware_major_release._operation);
                    if (retval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return retval;
                    }
                if (this.firmware_individual_release != null)
                    {
                    retval = oval_testType.IntValueCompare(
                        mod_item.firmware_individual_release.IntValue,
                        Convert.ToInt32(this.firmware_individual_release.text),
                        this.firmware_individual_release._operation);
                    if (retval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return retval;
                    }            
        }
            catch (Exception ex)
            {
                // Whatever the failing check produced is replaced by ERROR_RESULT and logged with
                // the target address and this state's id.
                retval = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, string.Format("catos_module_state({0}): Error Compare: StateID:{1}, Exception:{2}", t.IP, this.id, ex.ToString()));
            }
        
            // Reached with TRUE_RESULT when every set field matched, or with ERROR_RESULT after an
            // exception.
            return retval;
    }
    }
    }
