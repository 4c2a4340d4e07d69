/*
 * Compares a version55_item with the expected switch series, image name and release. Each non-null
 * field is checked in that order through StringValueCompare, and the first result other than
 * TRUE_RESULT is returned. With no fields set it returns TRUE_RESULT; an item of another exact
 * type gives ERROR_RESULT.
 */
using System;
using global::Common.Target;
using pelsaTro.Common;

namespace Oval5.specifics.catos
{
    public class version55_state : oval_stateType
    {
        public EntityStateStringType switch_series { get; set; }
        public EntityStateStringType image_name { get; set; }
        public EntityStateVersionType catos_release { get; set; }

        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration retval = OvalEnum.ResultEnumeration.TRUE_RESULT;

            if (item.GetType() != typeof(version55_item))
                return OvalEnum.ResultEnumeration.ERROR_RESULT;

            // A field the state checks but the item never had set throws when its Value is read,
            // and the catch turns that into a logged ERROR_RESULT.
            try
            {
                version55_item ver = (version55_item)item;

                if (this.switch_series != null)
                {
                    retval = oval_testType.StringValueCompare(ver.switch_series.Value, this.switch_series.text, this.switch_series._operation);
                    if (retval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return retval;
                }
                if (this.image_name != null)
                {
                    retval = oval_testType.StringValueCompare(ver.image_name.Value, this.image_name.text, this.image_name._operation);
                    if (retval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return retval;
                }
                if (this.catos_release != null)
                {
                    // The release is a version type on both sides but is compared as its string
                    // value.
                    retval = oval_testType.StringValueCompare(ver.catos_release.Value, this.catos_release.text, this.catos_release._operation);
                    if (retval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return retval;
                }
            }
            catch (Exception ex)
            {
                retval = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, string.Format("version55_state({0}): Error Compare: StateID:{1}, Exception:{2}", t.IP, this.id, ex.ToString()));
            }

            return retval;
        }
    }
}
