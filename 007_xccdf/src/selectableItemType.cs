/*
 * Adds to ItemType what items that can be selected and scored share: the selected flag, a
 * non-negative weight, and the rationale, platform, requires and conflicts lists. It also declares
 * the abstract Process that subclasses such as groupType implement. Requires and conflicts are
 * resolved by id through the shared XCCDF_Cache.xccdfItem registry, so they can see items from any
 * benchmark loaded in the process. ParentPlatformCheck is runtime state that is not serialized; a
 * parent sets it before processing its children.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Xml.Serialization;
using pelsaTro.Common;
using Common.Target;

namespace xccdf
{
    public abstract class selectableItemType : ItemType
    {
        protected bool _selected;
        protected bool _parentPlatformCheck;

        protected selectableItemType()
        {
            // Items start selected, so an element without a selected attribute is treated as
            // selected.
            _selected = true;
        }

        [XmlAttribute("selected", DataType = "boolean")]
        public bool selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
            }
        }

        /// <summary>
        /// A default weight of 1 applies when the attribute is absent, giving unweighted children
        /// equal shares in a parent's weighted average.
        /// </summary>
        protected decimal _weight = 1;
        [XmlAttribute("weight", DataType = "decimal")]
        public decimal weight
        {
            get
            {
                return _weight;
            }
            set
            {
                // Negative weights are clamped to 0, so a parent's weight total cannot go
                // negative. A zero-weight item then adds nothing to either the sum or the total.
                if (value < 0)
                    value = 0.0M;
                _weight = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps this evaluation-time flag out of the serialized XML.
        /// </summary>
        [XmlIgnore]
        public bool ParentPlatformCheck
        {
            get
            {
                return _parentPlatformCheck;
            }
            set
            {
                _parentPlatformCheck = value;
            }
        }

        private List<xccdf.types.htmlTextWithSubType> _rationale = new List<xccdf.types.htmlTextWithSubType>();
        [System.Xml.Serialization.XmlElementAttribute("rationale", typeof(xccdf.types.htmlTextWithSubType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.htmlTextWithSubType> rationale
        {
            get
            {
                return this._rationale;
            }
            set
            {
                this._rationale = value;
            }
        }

        private List<xccdf.types.overideableIdrefType> _platform = new List<xccdf.types.overideableIdrefType>();
        [System.Xml.Serialization.XmlElementAttribute("platform", typeof(xccdf.types.overideableIdrefType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.overideableIdrefType> platform
        {
            get
            {
                return this._platform;
            }
            set
            {
                this._platform = value;
            }
        }

        private List<xccdf.types.idrefType> _requires = new List<xccdf.types.idrefType>();
        [System.Xml.Serialization.XmlElementAttribute("requires", typeof(xccdf.types.idrefType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.idrefType> requires
        {
            get
            {
                return this._requires;
            }
            set
            {
                this._requires = value;
            }
        }

        private List<xccdf.types.idrefType> _conflicts = new List<xccdf.types.idrefType>();
        [System.Xml.Serialization.XmlElementAttribute("conflicts", typeof(xccdf.types.idrefType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.idrefType> conflicts
        {
            get
            {
                return this._conflicts;
            }
            set
            {
                this._conflicts = value;
            }
        }

        /// <summary>
        /// Returns false as soon as any conflicting item found in the registry is selected. Ids
        /// missing from the registry are ignored, and an empty list returns true.
        /// </summary>
        public bool checkConflicts()
        {
            foreach (xccdf.types.idrefType conf in conflicts)
            {
                if (XCCDF_Cache.xccdfItem.ContainsKey(conf.idref))
                {
                    ItemType itm;
                    selectableItemType item;
                    XCCDF_Cache.xccdfItem.TryGetValue(conf.idref, out itm);
                    item = itm as selectableItemType;
                    if (item.selected)
                    {
                        return false;
                    }
                    pelsaTro.Common.Log.writeline(4, 5, "Conflict met");
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false at the first required item that is registered but not selected. Required
        /// ids missing from the registry count as met, and an empty list returns true.
        /// </summary>
        public bool checkRequires()
        {
            foreach (xccdf.types.idrefType req in requires)
            {
                if (XCCDF_Cache.xccdfItem.ContainsKey(req.idref))
                {
                    ItemType itm;
                    selectableItemType item;
                    XCCDF_Cache.xccdfItem.TryGetValue(req.idref, out itm);
                    item = itm as selectableItemType;
                    if (!item.selected)
                    {
                        return false;
                    }
                    pelsaTro.Common.Log.writeline(4, 5, "Requirement met");
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true when the target's CPE dictionary accepts any of this item's platform ids.
        /// With no dictionary, or an empty platform list, it returns false.
        /// </summary>
        public bool checkPlatform(Common.Target.Target target)
        {
            bool result = false;
            if (target.cpe_dictionary != null)
            {
                CPEDictionaryDoc dictionary = target.cpe_dictionary as CPEDictionaryDoc;
                foreach (xccdf.types.idrefType p in platform)
                {
                    result = dictionary.CheckPlatform(target, p.idref);
                    if (result)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Checks the benchmark's own platform list, not this item's, against the target's stored
        /// system info. Each fixed id has its own test: version 5.1, 5.1 plus an exact service-pack
        /// name, an OS name pattern, or a browser major version of 7. Ids not listed never match,
        /// and os_version must parse as a Version.
        /// </summary>
        public bool checkPlatformOld(Common.Target.Target target)
        {
            XccdfDoc doc = (XccdfDoc)target.xccdf_doc;
            Oval5.sc.sc_sytem_infoType systemInfo = (Oval5.sc.sc_sytem_infoType)target.systemInfo;
            Version version = new Version(systemInfo.os_version);
            // For example, an os_version of 5.1.2600 gives Major 5 and Minor 1.
            bool result = false;
            foreach (xccdf.types.idrefType p in doc.bm.platform)
            {
                switch (p.idref)
                {
                    case "cpe:/o:microsoft:windows_xp":
                        if (version.Major == 5 && version.Minor == 1)
                        {
                            result = true;
                        }
                        break;
                    case "cpe:/o:microsoft:windows_xp::sp2":
                        if (version.Major == 5 && version.Minor == 1 && systemInfo.ServicePack == "Service Pack 2")
                        {
                            result = true;
                        }
                        break;
                    case "cpe:/o:microsoft:windows_xp::sp3":
                        if (version.Major == 5 && version.Minor == 1 && systemInfo.ServicePack == "Service Pack 3")
                        {
                            result = true;
                        }
                        break;
                    case "cpe:/o:microsoft:windows_vista":
                        if (Regex.IsMatch(systemInfo.os_name, ".*[Vv]ista.*"))
                        {
                            result = true;
                        }
                        break;
                    case "cpe:/a:microsoft:ie:7":
                        if (systemInfo.InternetExplorerVersion.Major == 7)
                        {
                            result = true;
                        }
                        break;
                }
                // Stops at the first platform id that matches.
                if (result)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Implementations return a score of 0 or more, or a negative value to be left out of the
        /// parent's weighted average, which is how groupType's loops treat the result.
        /// </summary>
        public abstract decimal Process(Target t, testResultType tr);
    }
}
