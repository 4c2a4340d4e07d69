/*
 * Defines the linux rpminfo state as a set of optional, XML-bound constraints and checks an
 * rpminfo_item against them. XmlSerializer fills each property from the definitions document and
 * leaves any absent element null. Compare then reads item values built elsewhere, such as by
 * rpminfo_object. It checks each constraint that is present in a fixed order and stops at the
 * first result that is not TRUE.
 */
#region Using directives
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;
using pelsaTro.Common;
using global::Common.Target;
using Oval5.Items;
using ItemEntity = Oval5.ItemEntity;

#endregion

namespace Oval5
{
    /// <summary>
    /// The root element and the anonymous type share the linux definitions namespace, so a state
    /// element must carry that namespace to deserialize into this class.
    /// </summary>
    [XmlRoot("rpminfo_state", Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux", IsNullable = false)]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
    [Serializable]
    public class rpminfo_state : oval_stateType
    {
        #region Private Types Properties
        /// <summary>
        /// Each field stays null when its element is absent, and Compare treats null as no
        /// constraint on that entity.
        /// </summary>
        private EntityStateStringType m_arch;
        private EntityStateAnySimpleType m_epoch;
        private EntityStateEVRStringType m_evr;
        private EntityStateStringType m_name;
        private EntityStateAnySimpleType m_release;
        private EntityStateAnySimpleType m_version;
        private EntityStateStringType m_signature_keyid;
        #endregion

        #region Public Properties
        public EntityStateStringType arch
        {
            get
            {
                return this.m_arch;
            }
            set
            {
                this.m_arch = value;
            }
        }
        public EntityStateAnySimpleType epoch
        {
            get
            {
                return this.m_epoch;
            }
            set
            {
                this.m_epoch = value;
            }
        }
        public EntityStateEVRStringType evr
        {
            get
            {
                return this.m_evr;
            }
            set
            {
                this.m_evr = value;
            }
        }
        public EntityStateStringType name
        {
            get
            {
                return this.m_name;
            }
            set
            {
                this.m_name = value;
            }
        }
        public EntityStateAnySimpleType release
        {
            get
            {
                return this.m_release;
            }
            set
            {
                this.m_release = value;
            }
        }
        public EntityStateStringType signature_keyid
        {
            get
            {
                return this.m_signature_keyid;
            }
            set
            {
                this.m_signature_keyid = value;
            }
        }
        /// <summary>
        /// The XML element is named version while the property is version_local. Renaming the
        /// property keeps the serialized name, but removing this attribute would change it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("version")]
        public EntityStateAnySimpleType version_local
        {
            get
            {
                return this.m_version;
            }
            set
            {
                this.m_version = value;
            }
        }
        #endregion

        /// <summary>
        /// Returns TRUE_RESULT when every present constraint matches, so a state with no entity set
        /// matches any rpminfo_item.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;

            // Exact type equality is required, so a class derived from rpminfo_item is also
            // rejected with ERROR_RESULT, before the try block and without logging.
            if (item.GetType() != typeof(rpminfo_item))
                return OvalEnum.ResultEnumeration.ERROR_RESULT;

            try
            {
                rpminfo_item ti = (rpminfo_item)item;

                // The order only decides which non-TRUE result is reported. If name gives
                // FALSE_RESULT, that is returned and arch is never compared.
                if (this.name != null)
                {
                    result = oval_testType.StringValueCompare(ti.name.Value, this.name.text, this.name._operation);

                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.arch != null)
                {
                    result = oval_testType.StringValueCompare(ti.arch.Value, this.arch.text, this.arch._operation);
                    
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.epoch != null)
                {
                    // The epoch is compared as the item's raw epoch text, which for packages
                    // collected by rpminfo_object can be "(none)"; only evr maps that to 0.
                    result = oval_testType.StringValueCompare(ti.epoch.Value, this.epoch.text, this.epoch._operation);

                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.release != null)
                {
                    result = oval_testType.StringValueCompare(ti.release.Value, this.release.text, this.release._operation);

                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.version_local != null)
                {
                    result = oval_testType.StringValueCompare(ti.version.Value, this.version_local.text, this.version_local._operation);

                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.evr != null)
                {
                    // The evr value is the item's combined epoch:version-release string, for
                    // example 0:2.3-4.el7 for a package whose epoch is "(none)".
                    result = oval_testType.StringValueCompare(ti.evr.Value, this.evr.text, this.evr._operation);

                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.signature_keyid != null)
                {
                    // rpminfo_object sets signature_keyid only when a package line ends with Key
                    // ID and a value. If it is null here, reading Value throws and the catch
                    // yields ERROR_RESULT.
                    result = oval_testType.StringValueCompare(ti.signature_keyid.Value, this.signature_keyid.text, this.signature_keyid._operation);

                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a null item entity for a constraint that is set, ends
                // the comparison with ERROR_RESULT and is logged with the target IP and the state
                // id.
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "rpminfo_state({0}): Error Compare: StateID:{1} , Exception:{2}", t.IP, this.id, ex.ToString());
            }
            return result;
        }

    }
}
