/*
 * Collects Solaris patch items that match a base number and a version. DoCollect gets the
 * installed patches from GetPatches, which runs showrev -p and parses each line with a small state
 * machine into PatchData records keyed by base number. The result is stored in the target's
 * Properties under PatchCache, so showrev runs once per target. The requested patch yields an
 * existing item, or a single does-not-exist item when it is absent. When supersedence is on, older
 * versions of the same base and every patch that base obsoletes are added as further items.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

using global::Common.Target;

using pelsaTro.Common;
using global::Common;
using RetHelper;

namespace Oval5 {
    public class patch54_object : oval_objectType {
        /// <summary>
        /// Backing fields for the base, version and behaviors elements; DoCollect needs both base
        /// and version to be present.
        /// </summary>
        private EntityObjectIntType m_base;

        private EntityObjectIntType m_version;

        private patch54_behaviors m_behaviors;

        [System.Xml.Serialization.XmlElementAttribute("base")]
        public EntityObjectIntType base2 {
            get {
                return this.m_base;
            }
            set {
                this.m_base = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("version")]
        public EntityObjectIntType version2 {
            get {
                return this.m_version;
            }
            set {
                this.m_version = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("behaviors", typeof(patch54_behaviors), Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        public patch54_behaviors behaviors {
            get {
                return this.m_behaviors;
            }
            set {
                this.m_behaviors = value;
            }
        }

        /// <summary>
        /// Once the patch list is obtained, the flag is COMPLETE and dr.result is TRUE whether or
        /// not the patch exists; absence is reported through a DOES_NOT_EXIST item instead. Only an
        /// exception, such as a failed showrev run, gives ERROR_FLAG and ERROR_RESULT. The
        /// requested base and version are looked up by IntValue with plain equality, and the
        /// entities' operations are not consulted here.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr) {
            OvalEnum.Flag retFlag = OvalEnum.Flag.NOT_COLLECTED_FLAG;

            // The cast sits outside the try, so an InvalidCastException for a non-Unix target
            // reaches the caller.
            UnixTarget ut = (UnixTarget)t;

            // Items from an earlier collection on this object are reused rather than rebuilt.
            if (CollectedItems.Count > 0) {
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                return OvalEnum.Flag.COMPLETE_FLAG;
            }
            if (base2 == null) {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "patch54_object({0}): bad XML: base is null.", t.IP);
                return retFlag;
            }
            if (version2 == null) {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "patch54_object({0}): bad XML: version is null.", t.IP);
                return retFlag;
            }
            // A missing behaviors element means supersedence is off.
            bool supersedence = false;
            if (behaviors != null)
                supersedence = behaviors.supersedence;

            try {
                if (ut.Flavor != UnixTarget.UnixFlavor.SOLARIS) {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0, "patch54_object({0}): target is not solaris.", t.IP);
                    return retFlag;
                }
                
                Dictionary<int, PatchData> patches = null;
                // The cache may hold null when an earlier parse found no patches. That null is
                // used as is and leads to a does-not-exist item without running showrev again.
                // When GetPatches throws, nothing is stored, so a later object retries.
                if (ut.Properties.ContainsKey("PatchCache") == true) {
                    patches = (Dictionary<int, PatchData>)ut.Properties["PatchCache"];
                } else {
                    patches = GetPatches(ut);
                    ut.Properties["PatchCache"] = patches;
                }
                retFlag = OvalEnum.Flag.COMPLETE_FLAG;
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                if (patches == null) {
                    AddNonExistentItem(ut);
                    return retFlag;
                }
                // Both the base and the exact version must be recorded. For example, with base
                // 100001 known only at versions 3 and 5, a request for version 4 yields a
                // does-not-exist item.
                if (patches.ContainsKey(base2.IntValue) == false) {
                    AddNonExistentItem(ut);
                    return retFlag;
                }
                if (patches[base2.IntValue].versions.Contains(version2.IntValue) == false) {
                    AddNonExistentItem(ut);
                    return retFlag;
                }
                int item_id = t.GetNextItemId();
                patch54_item item = new patch54_item(item_id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                item.base2 = new Oval5.Items.EntityItemIntType(base2.IntValue);
                item.version2 = new Oval5.Items.EntityItemIntType(version2.IntValue);
                CollectedItems.Add(item_id.ToString(), (ItemEntity)item);

                //
                // return old versions/subpatches, if necessary
                //
                if (supersedence == false)
                    return retFlag;

                // Every recorded version below the requested one becomes an extra item. Requesting
                // version 5 of a base whose versions list is [3, 5, 1] adds items for 3 and then
                // 1, in list order. Version 5 itself is skipped because it was added above.
                List<int> versionsList = patches[base2.IntValue].versions;
                foreach (int olderVersion in versionsList) {
                    if (olderVersion >= version2.IntValue)
                        continue;
                    item_id = t.GetNextItemId();
                    item = new patch54_item(item_id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                    item.base2 = new Oval5.Items.EntityItemIntType(base2.IntValue);
                    item.version2 = new Oval5.Items.EntityItemIntType(olderVersion);
                    CollectedItems.Add(item_id.ToString(), (ItemEntity)item);
                }

                //
                // return all obsoleted patches and their versions
                //
                List<FullPatch> obsoleteList = patches[base2.IntValue].obsoletes;
                // Every patch recorded as obsoleted on any showrev line for this base is added
                // with its own base and version, whatever version was requested.
                foreach (FullPatch obsolete in obsoleteList) {
                    item_id = t.GetNextItemId();
                    item = new patch54_item(item_id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                    item.base2 = new Oval5.Items.EntityItemIntType(obsolete.baseVal);
                    item.version2 = new Oval5.Items.EntityItemIntType(obsolete.versionVal);
                    CollectedItems.Add(item_id.ToString(), (ItemEntity)item);
                }
            }
            catch (Exception ex) {
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                retFlag = OvalEnum.Flag.ERROR_FLAG;
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "patch54_object({0}): {1}", t.IP, ex.ToString());
            }
            
            return retFlag;
        }

        /// <summary>
        /// Records that the requested base and version were not found; it reads base2 and version2,
        /// which DoCollect has already checked for null.
        /// </summary>
        private void AddNonExistentItem(UnixTarget ut) {
            int item_id = ut.GetNextItemId();
            patch54_item item = new patch54_item(item_id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
            item.base2 = new Oval5.Items.EntityItemIntType(base2.IntValue);
            item.version2 = new Oval5.Items.EntityItemIntType(version2.IntValue);
            CollectedItems.Add(item_id.ToString(), (ItemEntity)item);
        }
        
        /// <summary>
        /// sed removes everything from Requires to the end of each line, so 'Patch: 100001-05
        /// Obsoletes: 100002-01, 100003-02 Requires: ...' becomes 'Patch: 100001-05 Obsoletes:
        /// 100002-01, 100003-02'. That line records version 5 under base 100001, since "05" parses
        /// as 5, plus obsoletes (100002, 1) and (100003, 2). A non-zero exit throws, and output
        /// with no parsable patch returns null.
        /// </summary>
        private Dictionary<int, PatchData> GetPatches(UnixTarget ut) {
            string cmd = "showrev -p | sed s/Requires.*//g";
            string response = null;
            uint retval = ut.SSH_Session.DoCommand(cmd, ut.SSH_Session.CommandMode, out response);
            if (retval != 0) {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "isainfo_object({0}): Cannot execute '{1}', retval = {2}.", ut.IP, cmd, retval);
                throw new Exception(string.Format("Cannot execute '{0}', retval = {1}.", cmd, retval));
            }

            Dictionary<int, PatchData> patches = new Dictionary<int, PatchData>();
            char[] splitChar = new char[] { ' ' };
            char[] dashChar = new char[] { '-' };
            StringReader sr = new StringReader(response);
            while (true) {
                string line = sr.ReadLine();
                if (line == null)
                    break;
                line = line.Trim();
                // Parsing stops at the first blank line of the output, not only at its end.
                if (line.Length == 0)
                    break;

                int baseVal = 0;
                int versionVal = 0;
                PatchData data = null;
                string[] parms = line.Split(splitChar, StringSplitOptions.RemoveEmptyEntries);
                string[] pieces = null;
                showrev_parse_state parseState = showrev_parse_state.AWAITING_PATCH;
                // The token loop runs while this is true. Setting it to false on a misplaced or
                // unparsable token ends work on this line and keeps whatever was already recorded.
                bool parseError = true;
                for (int i = 0; i < parms.Length && parseError == true; i++) {
                    switch (parseState) {
                        case showrev_parse_state.AWAITING_PATCH:
                            // The first token must be Patch:, otherwise the whole line is dropped.
                            if (parms[i] == "Patch:") {
                                parseState = showrev_parse_state.IN_PATCH;
                                continue;
                            }
                            Log.Logger.TraceEvent(TraceEventType.Error, 0, "patch54_object({0}): Parser error 1.", ut.IP);
                            parseError = false;
                            break;
                        case showrev_parse_state.IN_PATCH:
                            // Tokens that do not split into exactly two dash-separated parts are
                            // skipped while the state stays IN_PATCH. The continue advances the
                            // for loop, not the switch.
                            pieces = parms[i].Split(dashChar, StringSplitOptions.RemoveEmptyEntries);
                            if (pieces.Length != 2)
                                continue;
                            try {
                                // Convert.ToInt32 throws on non-numeric text or values beyond
                                // Int32, which ends the line through the catch.
                                baseVal = Convert.ToInt32(pieces[0]);
                                versionVal = Convert.ToInt32(pieces[1]);
                            }
                            catch (Exception ex) {
                                Log.Logger.TraceEvent(TraceEventType.Error, 0, "patch54_object({0}): Parser error 2 : {1}", ut.IP, ex.ToString());
                                parseError = false;
                                break;
                            }
                            // Several showrev lines with the same base share one PatchData, so
                            // their versions and obsoletes accumulate.
                            if (patches.ContainsKey(baseVal) == false) {
                                data = new PatchData();
                                patches[baseVal] = data;
                            } else {
                                data = patches[baseVal];
                            }
                            if (data.versions.Contains(versionVal) == false)
                                data.versions.Add(versionVal);
                            parseState = showrev_parse_state.AWAITING_OBSOLETES;
                            break;
                        case showrev_parse_state.AWAITING_OBSOLETES:
                            // Only Obsoletes: may follow the patch id; anything else ends the
                            // line, though the patch itself is already recorded.
                            if (parms[i] == "Obsoletes:") {
                                parseState = showrev_parse_state.IN_OBSOLETES;
                                continue;
                            }
                            Log.Logger.TraceEvent(TraceEventType.Error, 0, "patch54_object({0}): Parser error 3.", ut.IP);
                            parseError = false;
                            break;
                        case showrev_parse_state.IN_OBSOLETES:
                            // The comma between listed patches is removed before splitting; the
                            // state stays IN_OBSOLETES for all remaining tokens.
                            if (parms[i].EndsWith(",") == true)
                                parms[i] = parms[i].Substring(0, parms[i].Length - 1);
                            pieces = parms[i].Split(dashChar, StringSplitOptions.RemoveEmptyEntries);
                            if (pieces.Length != 2)
                                continue;
                            int foundBase = 0;
                            int foundVersion = 0;
                            try {
                                foundBase = Convert.ToInt32(pieces[0]);
                                foundVersion = Convert.ToInt32(pieces[1]);
                            }
                            catch (Exception ex) {
                                Log.Logger.TraceEvent(TraceEventType.Error, 0, "patch54_object({0}): Parser error 4: {1}", ut.IP, ex.ToString());
                                parseError = false;
                                break;
                            }
                            FullPatch fp = new FullPatch(foundBase, foundVersion);
                            // Contains uses FullPatch.Equals, so a pair already listed for this
                            // base is not added twice.
                            if (data.obsoletes.Contains(fp) == false)
                                data.obsoletes.Add(fp);
                            break;
                    }
                }
            }
            if (patches.Count <= 0)
                return null;

            return patches;
        }
        /// <summary>
        /// Parsed data for one base number: its installed versions in order of first appearance,
        /// and the distinct patches that its lines list as obsoleted.
        /// </summary>
        private class PatchData {
            public PatchData() {
                versions = new List<int>();
                obsoletes = new List<FullPatch>();
            }
            public List<int> versions { get; set; }
            public List<FullPatch> obsoletes { get; set; }
        }
        /// <summary>
        /// A base and version pair. IEquatable equality compares both numbers, which List.Contains
        /// relies on to skip duplicates.
        /// </summary>
        private class FullPatch : IEquatable<FullPatch> {
            public FullPatch(int bv, int vv)
            {
                baseVal = bv;
                versionVal = vv;
            }
            public int baseVal { get; set; }
            public int versionVal { get; set; }
            public bool Equals(FullPatch other)
            {
                if (baseVal != other.baseVal)
                    return false;
                if (versionVal != other.versionVal)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Position within a showrev line: before Patch:, at the patch id, before Obsoletes:, or
        /// inside the obsoleted list.
        /// </summary>
        private enum showrev_parse_state {
            AWAITING_PATCH = 0,
            IN_PATCH,
            AWAITING_OBSOLETES,
            IN_OBSOLETES
        }
    }
}
