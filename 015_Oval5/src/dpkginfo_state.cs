/*
 * Holds the expected values for a package test and checks a collected dpkginfo_item against them.
 * Compare walks name, arch, epoch, release, version and evr in that order and skips any entity
 * left null. Each set entity goes to oval_testType.StringValueCompare with its text and operation,
 * and the first result other than TRUE_RESULT is returned at once. Any other item type, and any
 * exception, gives ERROR_RESULT.
 */
using System;
using System.Xml.Serialization;
using global::Common.Target;
using Oval5.Items;

namespace Oval5
{
    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux", IsNullable = false)]
    public class dpkginfo_state : oval_stateType
    {
        private EntityStateStringType m_arch;
        private EntityStateAnySimpleType m_epoch;
        private EntityStateEVRStringType m_evr;
        private EntityStateStringType m_name;
        private EntityStateAnySimpleType m_release;
        private EntityStateAnySimpleType m_version;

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

        /// <summary>
        /// The XML element is named version while the C# property is version_local; Compare reads
        /// it under that name.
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

        /// <summary>
        /// With no entity set, result stays TRUE_RESULT, so an empty state matches any
        /// dpkginfo_item.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;

            // This is an exact type check, so a subclass of dpkginfo_item is rejected as well.
            if (item.GetType() != typeof(dpkginfo_item))
                return OvalEnum.ResultEnumeration.ERROR_RESULT;

            try
            {
                dpkginfo_item ctu = (dpkginfo_item)item;

                if (name != null)
                {
                    result = oval_testType.StringValueCompare(ctu.name.Value, name.text, name._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (arch != null)
                {
                    result = oval_testType.StringValueCompare(ctu.arch.Value, arch.text, arch._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (epoch != null)
                {
                    // A collected package without an epoch carries the text "(none)" here, and
                    // that is the value this comparison sees.
                    result = oval_testType.StringValueCompare(ctu.epoch.Value, epoch.text, epoch._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (release != null)
                {
                    result = oval_testType.StringValueCompare(ctu.release.Value, release.text, release._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (version_local != null)
                {
                    // Compares the item's version property with this state's version_local.
                    result = oval_testType.StringValueCompare(ctu.version.Value, version_local.text, version_local._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (evr != null)
                {
                    // evr is compared as a plain string, and collected values always carry an
                    // epoch prefix such as "0:" in "0:2.4-3".
                    result = oval_testType.StringValueCompare(ctu.evr.Value, evr.text, evr._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
            }
            catch (Exception e)
            {
                // Any exception, including a null item entity for a field this state sets, ends
                // the comparison with ERROR_RESULT after the state id is logged.
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                
                pelsaTro.Common.Log.writeline(pelsaTro.Common.Log.LogArea.Collect, System.Diagnostics.TraceLevel.Error, 
                    string.Format("Error Compare value:{0} :StateID:{1}:Exception:{2}", "dpkginfo_state", id, e));
            }

            return result;
        }

    }
}
