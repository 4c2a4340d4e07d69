/*
 * Describes the expected values of a package item and compares one collected package item against
 * them. Each of the six entity properties is optional. Compare checks only those that are set, in
 * a fixed order, and returns the first result that is not TRUE. The version entity is read from
 * and written to an XML element named version through the version_local property.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;

using pelsaTro.Common;

namespace Oval5
{
    /// <remarks/>
    public class package_state : oval_stateType {
    
        /// <summary>
        /// Backing fields for the six state entities; a null field means that entity is not
        /// checked.
        /// </summary>
        private EntityStateStringType m_pkginst;    
        private EntityStateStringType m_name;
        private EntityStateStringType m_category;    
        private EntityStateStringType m_version;
        private EntityStateStringType m_vendor;    
        private EntityStateStringType m_description;

    /// <remarks/>
    public EntityStateStringType pkginst {
            get {
                return this.m_pkginst;
            }
            set {
                this.m_pkginst = value;
            }
        }

        /// <remarks/>
        public EntityStateStringType name {
            get {
                return this.m_name;
            }
            set {
                this.m_name = value;
            }
        }

        /// <remarks/>
        public EntityStateStringType category {
            get {
                return this.m_category;
            }
            set {
                this.m_category = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement("version")]
        public EntityStateStringType version_local {
            get {
                return this.m_version;
            }
            set {
                this.m_version = value;
            }
        }
        
        /// <remarks/>
        public EntityStateStringType vendor {
            get {
                return this.m_vendor;
            }
            set {
                this.m_vendor = value;
            }
        }
        
        /// <remarks/>
        public EntityStateStringType description {
            get {
                return this.m_description;
            }
            set {
                this.m_description = value;
            }
        }
    
        /// <summary>
        /// Returns ERROR_RESULT unless the item's runtime type is exactly package_item, so a
        /// subclass is rejected too. With no state entities set, the result is TRUE. Example: a
        /// state with name equals "X" and version equals "1" checks an item with name "X" and
        /// version "2". The name check passes, and the non-TRUE version result is returned without
        /// looking at vendor or description.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration retRes = OvalEnum.ResultEnumeration.TRUE_RESULT;
            if (item.GetType() != typeof(package_item))
            {
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }
            try
            {
                package_item escItem = (package_item)item;
     
                if (pkginst != null)
                {
                    // If the item's matching entity is null, reading Value throws, and the catch
                    // below turns that into ERROR_RESULT.
                    retRes = oval_testType.StringValueCompare(escItem.pkginst.Value, pkginst.text, pkginst._operation);
                    if (retRes != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRes;
                    }
                }

                if (name != null)
                {
                    retRes = oval_testType.StringValueCompare(escItem.name.Value, name.text, name._operation);
                    if (retRes != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRes;
                    }
                } 

                if (category != null)
                {
                    retRes = oval_testType.StringValueCompare(escItem.category.Value, category.text, category._operation);
                    if (retRes != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRes;
                    }
                } 

                if (version_local != null)
                {
                    retRes = oval_testType.StringValueCompare(escItem.version.Value, version_local.text, version_local._operation);
                    if (retRes != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRes;
                    }
                }

                if (vendor != null)
                {
                    retRes = oval_testType.StringValueCompare(escItem.vendor.Value, vendor.text, vendor._operation);
                    if (retRes != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRes;
                    }
                }

                if (description != null)
                {
                    retRes = oval_testType.StringValueCompare(escItem.description.Value, description.text, description._operation);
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
                Log.Logger.TraceEvent(TraceEventType.Error, 0, string.Format("{0}({1}): Error Compare: StateID:{2}, Exception:{3}", "package_state", t.IP, this.id, ex.ToString()));
            }

            return retRes;

        }
    }   
}
