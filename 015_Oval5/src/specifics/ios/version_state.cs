/*
 * Holds the expected IOS version strings and checks a collected version_item against them. Compare
 * tests major release, train number, train identifier and version string in that order with
 * oval_testType.StringValueCompare. It skips null entities and returns the first result that is
 * not TRUE_RESULT, so with none set it returns TRUE_RESULT.
 */
using System;
using System.Xml.Serialization;
using global::Common.Target;
using Oval5.Items;
using pelsaTro.Common;

namespace Oval5.specifics.ios
{
    public class version_state : oval_stateType
    {
        private EntityStateStringType m_major_release;
        private EntityStateStringType m_train_number;
        private EntityStateStringType m_train_identifier;
        private EntityStateIOSVersionType m_version_string;

        public EntityStateStringType major_release
        {
            get { return m_major_release; }
            set { m_major_release = value; }
        }
        public EntityStateStringType train_number
        {
            get { return m_train_number; }
            set { m_train_number = value; }
        }
        public EntityStateStringType train_identifier
        {
            get { return m_train_identifier; }
            set { m_train_identifier = value; }
        }
        public EntityStateIOSVersionType version_string
        {
            get { return m_version_string; }
            set { m_version_string = value; }
        }

        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            version_item compareItem;

            // Any item other than an exact version_item yields ERROR_RESULT.
            if (item.GetType() != typeof(version_item))
                return OvalEnum.ResultEnumeration.ERROR_RESULT;

            try
            {
                compareItem = (version_item)item;

                if (major_release != null)
                {
                    // Compared against the version text up to the comma, e.g. "12.4(15)T7".
                    result = oval_testType.StringValueCompare(compareItem.major_release.Value, major_release.text, major_release._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (train_number != null)
                {
                    result = oval_testType.StringValueCompare(compareItem.train_number.Value, train_number.text, train_number._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (train_identifier != null)
                {
                    // The collector sets train_identifier only when the version has a third part,
                    // so naming it against an item without one throws and ends in ERROR_RESULT.
                    result = oval_testType.StringValueCompare(compareItem.train_identifier.Value, train_identifier.text, train_identifier._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (version_string != null)
                {
                    // The item's version_string holds the whole trimmed output line, not only the
                    // parsed version.
                    result = oval_testType.StringValueCompare(compareItem.version_string.Value, version_string.text, version_string._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged with the target address and state id and reported as
                // ERROR_RESULT.
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, string.Format("ios_version_state({0}): Error Compare: StateID:{1}, Exception:{2}", t.IP, id, e.ToString()));
            }
            return result;
        }
    }
}
