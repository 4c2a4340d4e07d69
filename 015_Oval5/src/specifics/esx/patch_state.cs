/*
 * Compares one patch_item against the optional patch_number and status entities. Compare returns
 * ERROR for an item not exactly of type patch_item. Otherwise it checks patch_number, then status,
 * returns the first result that is not TRUE, and returns TRUE when neither is set.
 */
using System;

using global::Common.Target;
using static pelsaTro.Common.Log;
using System.Diagnostics;

using Oval5.Items;

namespace Oval5.specifics.esx
{
    public class patch_state: oval_stateType
    {
        public EntityStateStringType patch_number
        {
            get;
            set;
        }
        public EntityStateBoolType status
        {
            get;
            set;
        }

        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;

            if (item.GetType() != typeof(patch_item))
            {
                return (OvalEnum.ResultEnumeration.ERROR_RESULT);
            }

            try
            {
                patch_item i = (patch_item)item;

                if (this.patch_number != null)
                {
                    // The absence item has a null patch_number, so a state naming patch_number
                    // throws here and gives ERROR for it through the catch.
                    result = oval_testType.StringValueCompare(i.patch_number.Value, this.patch_number.text, this.patch_number._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.status != null)
                {
                    result = oval_testType.BooleanValueCompare(i.status.BoolValue, this.status.Value, this.status._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the target IP and state id and returned as ERROR_RESULT,
                // never rethrown.
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Logger.TraceEvent(TraceEventType.Error, 0,
                    String.Format("esx_patch_state({0}): Error Compare: StateID:{1}, Exception:{2}", t.IP, this.id, ex.ToString()));
            }

            return result;
        }//Compare
    }//patch_state
}
