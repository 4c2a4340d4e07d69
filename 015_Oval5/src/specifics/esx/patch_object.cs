/*
 * Collects patch records from a VM target whose patch number matches patch_number, producing one
 * patch_item per match. DoCollect validates the target and patch_number and returns early once
 * items exist. It then splits each listed patch string on '-' and tests the trimmed second piece
 * by regex or StringValueCompare, falling back to PatchSupersedes when supersedence is on. Only
 * that piece is stored, and strings without it are skipped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Xml.Schema;
using static pelsaTro.Common.Log;

using global::Common.Target;



using OType = Oval5.Items;


namespace Oval5.specifics.esx
{
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#esx")]
    public  class PatchBehaviors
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

        public PatchBehaviors()
        {
            m_supersedence = false;
        }   // default ctor
    }//PatchBehaviors

    public class patch_object : oval_objectType
    {
        public EntityObjectStringType patch_number
        {
            get;
            set;
        }

        public PatchBehaviors behaviors
        {
            get;
            set;
        }

        protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag colFlag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            VMTarget vmt;

            if (!(t is VMTarget))
            {
                Logger.TraceEvent(TraceEventType.Error, 0,
                String.Format("esx_patch_object({0}): target is not VMware.", t.IP));
                return colFlag;
            }

            if (this.patch_number == null)
            {
                Logger.TraceEvent(TraceEventType.Error, 0,
                    String.Format("esx_patch_object({0}): patch_number not specified.", t.IP));
                return colFlag;
            }

            vmt = (VMTarget)t;

            /* The object can only collect the information about the current system. */
            if (CollectedItems.Count > 0)
            {
                // Items from an earlier call mean collection already happened, so repeat calls
                // return success without rereading the patch list.
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                return (OvalEnum.Flag.COMPLETE_FLAG);
            }

            try
            {
                List<String> patches;
                int itemId;
                patch_item item;

                patches = vmt.Patches;
                // A missing or empty patch list yields a single DOES_NOT_EXIST item with status
                // false and no patch_number, and collection still completes.
                if (patches == null || patches.Count == 0)
                {
                    itemId = vmt.GetNextItemId();
                    item = new patch_item(itemId, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                    item.status = new OType.EntityItemBoolType(false);
                    CollectedItems.Add(itemId.ToString(), item);
                    dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    return OvalEnum.Flag.COMPLETE_FLAG;
                }

                char[] h = new char[1];
                h[0] = '-';
                foreach (String s in patches)
                {
                    // "ESXi-201605002-SG" splits into "ESXi", "201605002" and "SG", so the number
                    // compared is "201605002". A string without a dash, or whose second piece is
                    // blank after trimming, adds no item.
                    String[] pieces = s.Split(h, StringSplitOptions.RemoveEmptyEntries);
                    if (pieces.Length >= 2)
                    {
                        String patchNumber = pieces[1].Trim();
                        if (patchNumber.Length > 0)
                        {
                            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.FALSE_RESULT;
                            // The match runs on the extracted number only, not on the full patch
                            // string.
                            if (this.patch_number._operation == OvalEnum.Operation.PATTERN_MATCH_OPERATION)
                            {
                                if (Regex.IsMatch(patchNumber,
                                        Oval5.Common.Common.TransformPosixRegex(this.patch_number.text)))
                                {
                                    result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                                }
                            }
                            else
                            {
                                result = oval_testType.StringValueCompare(patchNumber, this.patch_number.text, this.patch_number._operation);
                            }

                            /* Esx 6.0: non-superseding is the new rule by default */
                            if (result != OvalEnum.ResultEnumeration.TRUE_RESULT &&
                                behaviors != null && behaviors.supersedence)
                            {
                                // Reached only after a non-match with supersedence on. An
                                // all-digit number greater than the requested one then counts as a
                                // match.
                                result = PatchSupersedes(patchNumber, this.patch_number.text);
                            }

                            if (result == OvalEnum.ResultEnumeration.TRUE_RESULT)
                            {
                                itemId = vmt.GetNextItemId();
                                item = new patch_item(itemId, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                                // Stores the trimmed piece, so state comparisons see the same text
                                // that was matched.
                                item.patch_number = new OType.EntityItemStringType(patchNumber);
                                item.status = new OType.EntityItemBoolType(true);
                                CollectedItems.Add(itemId.ToString(), item);
                            }
                        }//if (patchNumber.Length > 0)
                    }//if (pieces.Length >= 2)
                }//foreach (String s in patches)

                // Set after the loop even when nothing matched, so zero items still means a
                // complete, successful collection.
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                return OvalEnum.Flag.COMPLETE_FLAG;
            }
            catch (Exception ex)
            {
                // A throw, such as an overflow inside PatchSupersedes, ends the collection with
                // ERROR. Items added earlier remain, and they make a later call take the early
                // return.
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                colFlag = OvalEnum.Flag.ERROR_FLAG;
                Logger.TraceEvent(TraceEventType.Error, 0,
                    String.Format("esx_patch_object({0}): {1}", vmt.IP, ex.ToString()));
            }//catch

            return colFlag;
        }//DoCollect

        /// <summary>
        /// Return true if all characters are digits.
        /// </summary>
        /// <param name="s">String to test.</param>
        /// <returns>True if all characters in s are digits.</returns>
        private bool AllDigits(String s)
        {
            // Null and empty return false, so PatchSupersedes never parses an empty number. Length
            // is unbounded, so the caller's Convert.ToInt32 can still overflow on long digit
            // strings.
            if (s == null || s.Length == 0)
                return false;
            for (int i = 0; i < s.Length; ++i)
            {
                if (!Char.IsDigit(s[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Determine if the esxPatchNumber supersedes the
        /// testPatchNumber for ESX 6.0
        /// </summary>
        private OvalEnum.ResultEnumeration 
            PatchSupersedes(String esxPatchNumber, String testPatchNumber)
        {
            OvalEnum.ResultEnumeration result =
                OvalEnum.ResultEnumeration.FALSE_RESULT;

            // "201605002" against "201601001" gives TRUE, and equal values give FALSE. Any
            // non-digit character in either string, such as a dot, gives FALSE.
            if (AllDigits(esxPatchNumber) && AllDigits(testPatchNumber))
            {
                if (Convert.ToInt32(esxPatchNumber) > Convert.ToInt32(testPatchNumber))
                    result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            }

            return result;
        }//PatchSupersedes
    }//patch_object

}
