/*
 * Decides whether a CatOS version item matches this state by comparing each entity the state sets
 * against the matching field of the item. Entities are checked in a fixed order: switch series,
 * image name, major release, individual release, then version id. The first comparison that is not
 * TRUE is returned at once. Entities left null are skipped, so a state with none set yields TRUE.
 * Any exception during the comparisons is logged with the target address and state id and makes
 * the result ERROR.
 */
using System;

using global::Common.Target;

using static pelsaTro.Common.Log;
using System.Diagnostics;

using Oval5.Items;

namespace Oval5.specifics.catos
{
    public class version_state: oval_stateType
    {
        public EntityStateStringType switch_series 
        {
            get;
            set;
        }
        public EntityStateStringType image_name
        {
            get;
            set;
        }
        public EntityStateVersionType catos_major_release
        {
            get;
            set;
        }
        public EntityStateIntType catos_individual_release
        {
            get;
            set;
        }
        public EntityStateStringType catos_version_id
        {
            get;
            set;
        }

        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;

            // Only an exact version_item is accepted; an item of any other runtime type, including
            // a subclass, gives ERROR before any field is read.
            if (item.GetType() != typeof(version_item))
            {
                return (OvalEnum.ResultEnumeration.ERROR_RESULT);
            }

            try
            {
                version_item i = (version_item)item;

                // A null entity means the state puts no condition on that field.
                if (this.switch_series != null)
                {
                    result = oval_testType.StringValueCompare(i.switch_series.Value, this.switch_series.text, this.switch_series._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.image_name != null)
                {
                    result = oval_testType.StringValueCompare(i.image_name.Value, this.image_name.text, this.image_name._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.catos_major_release != null)
                {
                    // The string compare is tried first, and only an UNKNOWN result falls through
                    // to the version comparison.
                    result = oval_testType.StringValueCompare(i.catos_major_release.Value, this.catos_major_release.text, this.catos_major_release._operation);
                    // A string compare knows no ordering: less than and greater than compare as versions.
                    if (result == OvalEnum.ResultEnumeration.UNKNOWN_RESULT)
                        result = oval_testType.VersionValueCompare(i.catos_major_release.Value, this.catos_major_release.text, this.catos_major_release._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.catos_individual_release != null)
                {
                    // The state text is parsed with Convert.ToInt32, so "12" compares as the
                    // integer 12; text that is not a number, or is outside the Int32 range, throws
                    // and ends in ERROR from the catch below.
                    result = oval_testType.IntValueCompare(i.catos_individual_release.IntValue, Convert.ToInt32(this.catos_individual_release.text), this.catos_individual_release._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.catos_version_id != null)
                {
                    result = oval_testType.StringValueCompare(i.catos_version_id.Value, this.catos_version_id.text, this.catos_version_id._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
            }
            catch (Exception ex)
            {
                // An exception replaces whatever partial result had been reached, so a failed
                // comparison never reads as TRUE.
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Logger.TraceEvent(TraceEventType.Error, 0,
                    String.Format("version_state({0}): Error Compare: StateID:{1}, Exception:{2}", t.IP, this.id, ex.ToString()));
            }

            return result;
        }//Compare
    }//version_state
}
