/*
 * Holds the expected IOS version fields and checks a collected version55_item against them.
 * Compare visits major version, minor version, release, train identifier, rebuild, subrebuild,
 * mainline rebuild and version string in that order, skipping null entities. Numeric fields go
 * through oval_testType.IntValueCompare after the state text is converted to an integer, and the
 * rest through StringValueCompare. The first result other than TRUE_RESULT is returned, so a state
 * with nothing set matches any version55_item.
 */
using System;
using System.Xml.Serialization;
using global::Common.Target;
using Oval5.Items;
using pelsaTro.Common;

namespace Oval5.specifics.ios
{
    public class version55_state : oval_stateType
    {
        private EntityStateIntType m_major_version;
        private EntityStateIntType m_minor_version;
        private EntityStateIntType m_release;
        private EntityStateStringType m_train_identifier;
        private EntityStateIntType m_rebuild;
        private EntityStateStringType m_subrebuild;
        private EntityStateStringType m_mainline_rebuild;
        private EntityStateIOSVersionType m_version_string;

        public EntityStateIntType major_version
        {
            get { return m_major_version; }
            set { m_major_version = value; }
        }
        public EntityStateIntType minor_version
        {
            get { return m_minor_version; }
            set { m_minor_version = value; }
        }
        public EntityStateIntType release
        {
            get { return m_release; }
            set { m_release = value; }
        }
        public EntityStateStringType train_identifier
        {
            get { return m_train_identifier; }
            set { m_train_identifier = value; }
        }
        public EntityStateIntType rebuild
        {
            get { return m_rebuild; }
            set { m_rebuild = value; }
        }
        public EntityStateStringType subrebuild
        {
            get { return m_subrebuild; }
            set { m_subrebuild = value; }
        }
        public EntityStateStringType mainline_rebuild
        {
            get { return m_mainline_rebuild; }
            set { m_mainline_rebuild = value; }
        }
        public EntityStateIOSVersionType version_string
        {
            get { return m_version_string; }
            set { m_version_string = value; }
        }

        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            version55_item compareItem;

            // Only an exact version55_item is accepted; any other item type yields ERROR_RESULT.
            if (item.GetType() != typeof(version55_item))
                return OvalEnum.ResultEnumeration.ERROR_RESULT;

            try
            {
                compareItem = (version55_item)item;

                if (major_version != null)
                {
                    // The state text is parsed with Convert.ToInt32, so "12" compares as 12, while
                    // non-numeric text throws into the catch.
                    result = oval_testType.IntValueCompare(compareItem.major_version.IntValue, Convert.ToInt32(major_version.text), major_version._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (minor_version != null)
                {
                    // The collector leaves minor_version null when the version has no dot, so
                    // constraining it against such an item throws and ends in ERROR_RESULT.
                    result = oval_testType.IntValueCompare(compareItem.minor_version.IntValue, Convert.ToInt32(minor_version.text), minor_version._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (release != null)
                {
                    result = oval_testType.IntValueCompare(compareItem.release.IntValue, Convert.ToInt32(release.text), release._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                // Compares the single character the collector keeps, e.g. "T" from "T7".
                if (train_identifier != null)
                {
                    result = oval_testType.StringValueCompare(compareItem.train_identifier.Value, train_identifier.text, train_identifier._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (rebuild != null)
                {
                    result = oval_testType.IntValueCompare(compareItem.rebuild.IntValue, Convert.ToInt32(rebuild.text), rebuild._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (subrebuild != null)
                {
                    // The collector sets subrebuild and mainline_rebuild only when letters follow
                    // the digits, so naming them against an item without them also ends in the
                    // catch.
                    result = oval_testType.StringValueCompare(compareItem.subrebuild.Value, subrebuild.text, subrebuild._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (mainline_rebuild != null)
                {
                    result = oval_testType.StringValueCompare(compareItem.mainline_rebuild.Value, mainline_rebuild.text, mainline_rebuild._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (version_string != null)
                {
                    // The item's version_string is the whole trimmed output line, so the state
                    // text is compared with that line as collected.
                    result = oval_testType.StringValueCompare(compareItem.version_string.Value, version_string.text, version_string._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a null item field or a non-numeric state value, yields
                // ERROR_RESULT and logs the target address and state id.
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, string.Format("version55_state({0}): Error Compare: StateID:{1}, Exception:{2}", t.IP, id, e.ToString()));
            }
            return result;
        }
    }
}
