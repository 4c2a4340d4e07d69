/*
 * Decides whether an ESX version item matches this state by comparing the release entity as a
 * version and then the build entity as an integer. A set entity whose comparison is not TRUE
 * returns that result at once. Unset entities are skipped, so an empty state yields TRUE.
 * Exceptions are logged with the target address and state id and reported as ERROR.
 */
using System;

using global::Common.Target;

using static pelsaTro.Common.Log;
using System.Diagnostics;

using Oval5.Items;

namespace Oval5.specifics.esx
{
    public class version_state: oval_stateType
    {
        /// <summary>
        /// Backing fields for the properties below; null means the state puts no condition on that
        /// field.
        /// </summary>
        private EntityStateVersionType m_release;
        private EntityStateIntType m_build;

        #region properties
        public EntityStateVersionType release
        {
            get
            {
                return m_release;
            }
            set
            {
                m_release = value;
            }
        }
        public EntityStateIntType build
        {
            get
            {
                return m_build;
            }
            set
            {
                m_build = value;
            }
        }
        #endregion

        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;

            if (item.GetType() != typeof(version_item))
            {
                return (OvalEnum.ResultEnumeration.ERROR_RESULT);
            }

            try
            {
                version_item i = (version_item)item;

                if (this.release != null)
                {
                    // The release goes straight to the version comparison, with no string attempt
                    // first as in the CatOS state.
                    result = oval_testType.VersionValueCompare(i.release.Value, this.release.text, this.release._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.build != null)
                {
                    // Build text is parsed with Convert.ToInt32, so non-numeric or out-of-range
                    // text throws into the catch below and gives ERROR.
                    result = oval_testType.IntValueCompare(i.build.IntValue, Convert.ToInt32(this.build.text), this.build._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
            }
            catch (Exception ex)
            {
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Logger.TraceEvent(TraceEventType.Error, 0,
                    String.Format("esx_version_state({0}): Error Compare: StateID:{1}, Exception:{2}", t.IP, this.id, ex.ToString()));
            }

            return result;
        }//Compare
    }//version_state
}
