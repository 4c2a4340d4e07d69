/*
 * Compares one patch56_item against the state's optional entities, each using its own operation.
 * Compare returns ERROR for any item whose runtime type is not exactly patch56_item. Otherwise it
 * checks patch_name, knowledge_base_id, bundle_id, classification, support_level and status in
 * that order and returns the first result that is not TRUE. A state with none of them set matches
 * every patch56_item.
 */
using System;

using global::Common.Target;
using static pelsaTro.Common.Log;
using System.Diagnostics;

using Oval5.Items;

namespace Oval5.specifics.esx
{
    public class patch56_state: oval_stateType
    {
        public EntityStateStringType patch_name
        {
            get;
            set;
        }
        public EntityStateIntType knowledge_base_id
        {
            get;
            set;
        }
        public EntityStateIntType bundle_id
        {
            get;
            set;
        }
        public EntityStateClassificationType classification
        {
            get;
            set;
        }
        public EntityStateSupportLevelType support_level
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

            if (item.GetType() != typeof(patch56_item))
            {
                return (OvalEnum.ResultEnumeration.ERROR_RESULT);
            }

            try
            {
                patch56_item i = (patch56_item)item;

                if (this.patch_name != null)
                {
                    // The item's patch_name must be set. The DOES_NOT_EXIST item recorded for an
                    // empty patch list has none, so a state naming patch_name yields ERROR for it
                    // through the catch.
                    result = oval_testType.StringValueCompare(i.patch_name.Value, this.patch_name.text, this.patch_name._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.knowledge_base_id != null)
                {
                    // The state text is parsed with Convert.ToInt32 on every call. Non-numeric
                    // text, or an item whose knowledge_base_id was never filled during collection,
                    // throws and ends in ERROR_RESULT; bundle_id below behaves the same way.
                    result = oval_testType.IntValueCompare(i.knowledge_base_id.IntValue, Convert.ToInt32(this.knowledge_base_id.text), this.knowledge_base_id._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.bundle_id != null)
                {
                    result = oval_testType.IntValueCompare(i.bundle_id.IntValue, Convert.ToInt32(this.bundle_id.text), this.bundle_id._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.classification != null)
                {
                    result = oval_testType.StringValueCompare(i.classification.Value, this.classification.text, this.classification._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.support_level != null)
                {
                    result = oval_testType.StringValueCompare(i.support_level.Value, this.support_level.text, this.support_level._operation);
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
                // Exceptions become ERROR_RESULT and are logged with the target IP and this
                // state's id instead of propagating.
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Logger.TraceEvent(TraceEventType.Error, 0,
                    String.Format("esx_patch56_state({0}): Error Compare: StateID:{1}, Exception:{2}", t.IP, this.id, ex.ToString()));
            }

            return result;
        }//Compare
    }//patch56_state
}
