/*
 * States expected base and version values for a patch54 item and compares a collected item against
 * them. Compare parses each set entity's text as an integer and applies that entity's operation
 * through IntValueCompare, checking base first and then version.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;

using pelsaTro.Common;

namespace Oval5
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris", IsNullable=false)]
    [System.SerializableAttribute()]
    public class patch54_state : oval_stateType
    {
        /// <summary>
        /// Backing fields for the base and version state entities; a null field means that value is
        /// not checked.
        /// </summary>
        private EntityStateIntType m_base;

        private EntityStateIntType m_version;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("base")]
        public EntityStateIntType base2
        {
            get {
                return this.m_base;
            }
            set {
                this.m_base = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("version")]
        public EntityStateIntType version2
        {
            get {
                return this.m_version;
            }
            set {
                this.m_version = value;
            }
        }

        /// <summary>
        /// Returns ERROR_RESULT for any item whose runtime type is not exactly patch54_item, and
        /// TRUE when neither entity is set. A non-TRUE base result is returned at once without
        /// checking the version.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration retRes = OvalEnum.ResultEnumeration.TRUE_RESULT;
            if (item.GetType() != typeof(patch54_item))
            {
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }
            try
            {
                patch54_item escItem = (patch54_item)item;

                if (base2 != null)
                {
                    // Text such as "05" parses as 5. Text that Convert.ToInt32 cannot parse
                    // throws, and the catch turns that into ERROR_RESULT, as it does for an item
                    // whose base or version is null.
                    int compVal = Convert.ToInt32(base2.text);
                    retRes = oval_testType.IntValueCompare(escItem.base2.IntValue, compVal, base2._operation);
                    if (retRes != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRes;
                    }
                }

                if (version2 != null)
                {
                    int compVal = Convert.ToInt32(version2.text);
                    retRes = oval_testType.IntValueCompare(escItem.version2.IntValue, compVal, version2._operation);
                    if (retRes != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRes;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with the state id, and the comparison reports an error
                // instead of a match or mismatch.
                retRes = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.Logger.TraceEvent(TraceEventType.Error, 0, string.Format("{0}({1}): Error Compare: StateID:{2}, Exception:{3}", "patch54_state", t.IP, this.id, ex.ToString()));
            }

            return retRes;

        }
    }   
}
