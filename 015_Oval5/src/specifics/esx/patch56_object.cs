/*
 * Collects patch strings from a VM target and turns each one that matches patch_name into a
 * patch56_item. DoCollect checks the target type and patch_name, returns early once items exist,
 * and builds a numeric measure from the target version. It then tests each entry of vmt.Patches by
 * regex or by StringValueCompare; with supersedence on, a non-match gets a second chance through
 * PatchSupersedes. Matching strings are split on '-' to fill the id, classification and
 * support-level fields, with NineDigits recognising bundle numbers. Any exception marks the whole
 * collection as an error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using static pelsaTro.Common.Log;

using global::Common.Target;



using OType = Oval5.Items;
using Oval5.Behaviors.FileBehaviors;
using System.ComponentModel;

namespace Oval5.specifics.esx
{
    /// <summary>
    /// Option block for patch56_object; supersedence is false in both the constructor and the
    /// DefaultValue attribute, so it appears in XML only when true.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#esx")]
    public  class Patch56Behaviors
    {
        private bool m_supersedence;

        #region properties
        [System.ComponentModel.DefaultValue(false)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool supersedence
        {
            get
            {
                return m_supersedence;
            }
            set
            {
                m_supersedence = value;
            }
        }
        #endregion

        public Patch56Behaviors()
        {
            m_supersedence = false;
        }   // default ctor
    }//Patch56Behaviors

    public class patch56_object : oval_objectType
    {
        public EntityObjectStringType patch_name
        {
            get;
            set;
        }

        public Patch56Behaviors behaviors
        {
            get;
            set;
        }

        /// <summary>
        /// Returns NOT_COLLECTED_FLAG for a non-VM target or a missing patch_name. It returns
        /// COMPLETE_FLAG with dr.result TRUE when collection succeeds, even if no patch matched.
        /// When any step throws, it returns ERROR_FLAG with ERROR_RESULT.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag colFlag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            VMTarget vmt;

            if (!(t is VMTarget))
            {
                Logger.TraceEvent(TraceEventType.Error, 0,
                String.Format("esx_patch56_object({0}): target is not VMware.", t.IP));
                return colFlag;
            }

            if (this.patch_name == null)
            {
                Logger.TraceEvent(TraceEventType.Error, 0,
                    String.Format("esx_patch56_object({0}): patch_name not specified.", t.IP));
                return colFlag;
            }

            vmt = (VMTarget)t;

            /* The object can only collect the information about the current system. */
            if (CollectedItems.Count > 0)
            {
                // Items left by an earlier call mean this target was already collected, so the
                // call reports success again without reading the patch list.
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                return (OvalEnum.Flag.COMPLETE_FLAG);
            }

            try
            {
                String target_version = vmt.Version;
                int ESXMeasure = 0; // Supports comparisons easier with Strings
                // Builds 100*major + 10*minor + third part: "6.0.0" gives 600, "5.5.0" gives 550
                // and "3.0" gives 300. Parts past the third are ignored. A non-numeric part or a
                // null version throws into the catch.
                String[] dot = target_version.Split(
                    new char[1] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                if (dot.Length > 0)
                    ESXMeasure += 100 * Convert.ToInt32(dot[0]);
                if (dot.Length > 1)
                    ESXMeasure += 10 * Convert.ToInt32(dot[1]);
                if (dot.Length > 2)
                    ESXMeasure += Convert.ToInt32(dot[2]);     // 600 = 6.0.0, 501 = 5.0.1

                List<String> patches;
                int itemId;
                patch56_item item;

                patches = vmt.Patches;
                // With no patch list, one DOES_NOT_EXIST item is recorded, with status false and
                // no patch_name, and collection still completes.
                if (patches == null || patches.Count == 0)
                {
                    itemId = vmt.GetNextItemId();
                    item = new patch56_item(itemId, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                    item.status = new OType.EntityItemBoolType(false);
                    CollectedItems.Add(itemId.ToString(), item);
                    dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    return OvalEnum.Flag.COMPLETE_FLAG;
                }

                foreach (String s in patches)
                {
                    OvalEnum.ResultEnumeration result =
                        OvalEnum.ResultEnumeration.FALSE_RESULT;
                    // A pattern_match operation runs the pattern, converted by
                    // TransformPosixRegex, against the full patch string. Every other operation
                    // goes to StringValueCompare, so the whole string, not one piece of it, is
                    // compared with patch_name.
                    if (this.patch_name._operation == OvalEnum.Operation.PATTERN_MATCH_OPERATION)
                    {
                        if (Regex.IsMatch(s,
                                Oval5.Common.Common.TransformPosixRegex(this.patch_name.text)))
                        {
                            result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                        }
                    }
                    else
                    {
                        result = oval_testType.StringValueCompare(s, this.patch_name.text, this.patch_name._operation);
                    }

                    /* Esx 6.0: non-superseding is the new rule by default */
                    if (behaviors != null && behaviors.supersedence &&
                        result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        // Only a non-match reaches this call, so enabling supersedence can add
                        // items but never drops a direct match.
                        result = PatchSupersedes(s, this.patch_name.text);
                    }

                    if (result == OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        itemId = vmt.GetNextItemId();
                        // A matched patch gets an EXISTS item whose patch_name is the full string
                        // and whose status is true. The other fields are filled below only when
                        // the string has enough pieces.
                        item = new patch56_item(itemId, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                        item.patch_name = new OType.EntityItemStringType(s);
                        item.status = new OType.EntityItemBoolType(true);

                        /* Esx 6.0: added fields for knowledge_base_id, bundle_id, classification, and
                         *          and support_level 
                         */
                        char[] h = new char[1];
                        h[0] = '-';
                        // RemoveEmptyEntries drops empty runs between adjacent dashes, but spaces
                        // stay on each piece: "A - 201605002 - SG" splits into "A ", " 201605002 "
                        // and " SG".
                        String[] pieces = s.Split(h, StringSplitOptions.RemoveEmptyEntries);
                        // Ex: ESXi<whitespace>-<whitespace>600-000302<whitespace>-<whitespace>BG
                        /* or:
                         * ESXi<whitespace>-<whitespace>600-201605002<whitespace>-<whitespace>SG <whitespace><whitespace> VMware_bootbank_tools-light_9.0.0-0.0.2502872
                         * ESXi<whitespace>-<whitespace>550-<whitespace>ESXi550-201611001<whitespace>-<whitespace>BG <whitespace><whitespace> VMware_bootbank_esx-base_5.5.0-3.54.4179633
                         */
                        if (pieces.Length >= 2)
                        {
                            // At a measure of 302 or less, the second piece must parse as an
                            // integer; Convert.ToInt32 tolerates surrounding spaces, and any other
                            // text throws and fails the whole collection. Above 302, bundle_id is
                            // set only when the trimmed piece is exactly nine digits, and
                            // otherwise stays null.
                            if (ESXMeasure <= 302)
                            {
                                /* The bundle or knowledge base comes after the dash.
                                 * Extract it.
                                 */
                                item.knowledge_base_id = new OType.EntityItemIntType(
                                    Convert.ToInt32(pieces[1]));
                            }
                            else
                            {
                                /* Esx 6.0 or above. Find item after dash (if any). Either a knowledge base 
                                 * of nine digits or a string.
                                 */
                                String bb = pieces[1].Trim();
                                // ex: "201605002 "
                                if (NineDigits(bb))     // ex: "201605002"
                                    item.bundle_id = new OType.EntityItemIntType(Convert.ToInt32(bb));
                            }

                            // Item after the item (after dashes) is class & support
                            if (pieces.Length >= 3 && pieces[2].Length >= 1)
                            {
                                // Uses the first character of the untrimmed third piece. A piece
                                // "SG" gives classification "S" and support_level "G". A second
                                // character other than G, H, D or C leaves support_level null, and
                                // any other first character sets neither field.
                                switch (pieces[2][0])
                                {
                                    case 'B':   // Bug fix
                                    case 'U':   // Unknown
                                    case 'S':   // Security fix
                                    case 'R':   // Recall
                                        item.classification = new OType.EntityItemClassificationType(pieces[2][0].ToString());
                                        if (pieces[2].Length >= 2)
                                        {
                                            char s2 = pieces[2][1];
                                            if(s2 == 'G' || s2 == 'H' || s2 == 'D' || s2 == 'C')
                                                item.support_level = new OType.EntityItemSupportLevelType(s2.ToString());
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        CollectedItems.Add(itemId.ToString(), item);
                    }// if test condition occurred
                }//foreach (String s in patches)

                // Reached after the loop whether or not anything matched, so zero items still
                // counts as a complete, successful collection.
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                return OvalEnum.Flag.COMPLETE_FLAG;
            }
            catch (Exception ex)
            {
                // Items added before the throw stay in CollectedItems, so a later call takes the
                // early return above.
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                colFlag = OvalEnum.Flag.ERROR_FLAG;
                Logger.TraceEvent(TraceEventType.Error, 0,
                    String.Format("esx_patch56_object({0}): {1}", vmt.IP, ex.ToString()));
            }//catch

            return colFlag;
        }//DoCollect

        /// <summary>
        /// Return true if string is a nine digit bundle. Ex: "201605002"
        /// </summary>
        /// <param name="s">String to test.</param>
        /// <returns>True if s consists of exactly nine digits.</returns>
        private bool NineDigits(String s)
        {
            // Null or any length other than nine returns false. Nine digits always fit in Int32,
            // so the callers' Convert.ToInt32 cannot overflow.
            if (s == null || s.Length != 9)
                return false;
            for (int i = 0; i < s.Length; ++i)
            {
                if (!Char.IsDigit(s[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Determine if the esxPatch supersedes the
        /// testPatch.
        /// Ex: esxPatch:  ESXi-6.0.0-201605002 represents server port 6.0, year 2016, month 05,
        ///                    request number 002.
        /// </summary>
        private OvalEnum.ResultEnumeration
            PatchSupersedes(String esxPatch, String testPatch)
        {
            // Compares only the untrimmed second '-' segments as integers. "X-201605002" against
            // "Y-201601001" gives TRUE, and equal numbers give FALSE. Fewer than two segments, or
            // a segment that is not exactly nine digits (a space counts against it), also gives
            // FALSE.
            OvalEnum.ResultEnumeration result =
                OvalEnum.ResultEnumeration.FALSE_RESULT;
            char[] h = new char[1];
            h[0] = '-';
            String[] esxSegments = esxPatch.Split(h, 
                StringSplitOptions.RemoveEmptyEntries);
            String[] testSegments = testPatch.Split(h,
                StringSplitOptions.RemoveEmptyEntries);
            if (esxSegments.Length < 2 || testSegments.Length < 2)
                return result;
            if (!NineDigits(esxSegments[1]) || !NineDigits(testSegments[1]))
                return result;
            if (Convert.ToInt32(esxSegments[1]) > Convert.ToInt32(testSegments[1]))
                    result = OvalEnum.ResultEnumeration.TRUE_RESULT;

            return result;
        }//PatchSupersedes
    }//patch56_object

}
