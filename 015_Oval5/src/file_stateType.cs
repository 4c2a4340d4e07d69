/*
 * Describes the expected properties of a Windows file for an OVAL state and matches a collected
 * file_itemType against them. Each of the seventeen properties is optional. Compare checks only
 * those that are set, handing each one to its entity's own Compare along with the target, the
 * item's matching value and CurrentTestId. Checking stops at the first result other than TRUE, a
 * state with nothing set yields TRUE, and an exception during checking is logged and yields ERROR.
 * The version element binds to myversion but is compared with the item's version property.
 */
using global::Common.Target;
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using pelsaTro.Common;
using static pelsaTro.Common.RetinaDetails;
using Oval5.Items;
using OvalEnum = Oval5.OvalEnum;

// ReSharper disable once CheckNamespace
namespace Oval5
{
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    [Serializable]
    public class file_stateType : oval_stateType
    {
        // Occurrences="0..1" IDREF references
        public EntityStateStringType path { get; set; }
        // Occurrences="0..1" IDREF references
        public EntityStateStringType filename { get; set; }
        // Occurrences="0..1" IDREF references
        public EntityStateStringType owner { get; set; }
        // Occurrences="0..1" IDREF references
        public EntityStateStringType size { get; set; }
        // Occurrences="0..1" IDREF references 
        public EntityStateStringType a_time { get; set; }
        // Occurrences="0..1" IDREF references
        public EntityStateStringType c_time { get; set; }
        // Occurrences="0..1" IDREF references
        public EntityStateStringType m_time { get; set; }
        // Occurrences="0..1" IDREF references
        public EntityStateStringType ms_checksum { get; set; }
        // Occurrences="0..1" IDREF references
        [XmlElement("version")]
        public EntityStateStringType myversion { get; set; }
        // Occurrences="0..1" IDREF references
        public EntityStateStringType type { get; set; }
        // Occurrences="0..1" IDREF references
        public EntityStateStringType development_class { get; set; }
        // Occurrences="0..1" IDREF references
        public EntityStateStringType company { get; set; }
        // Occurrences="0..1" IDREF references
        public EntityStateStringType internal_name { get; set; }
        // Occurrences="0..1" IDREF references
        public EntityStateStringType language { get; set; }
        // Occurrences="0..1" IDREF references
        public EntityStateStringType original_filename { get; set; }
        // Occurrences="0..1" IDREF references
        public EntityStateStringType product_name { get; set; }
        // Occurrences="0..1" IDREF references
        public EntityStateStringType product_version { get; set; }


        /// <summary>
        /// Checks run in a fixed order that differs from the declaration order: path, filename and
        /// version first, then owner through product_version. The order matters only for which
        /// result other than TRUE is returned when several properties would fail.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity collectedItem)
        {
            // The cast comes before the try, so an item that is not a file_itemType throws
            // InvalidCastException to the caller rather than producing ERROR.
            file_itemType fCItem = (file_itemType)collectedItem;
            // The result starts as TRUE, so a state with no property set reaches the final return
            // with TRUE without running any check.
            OvalEnum.ResultEnumeration retVal = OvalEnum.ResultEnumeration.TRUE_RESULT;
            try
            {
                if (path != null)
                {
                    // The entity's Compare receives the item's raw value and the current test id.
                    // If fCItem.path were null, reading Value would throw and the catch would
                    // return ERROR.
                    retVal = path.Compare(t, fCItem.path.Value, CurrentTestId);
                    // For example, with path and size both set, a FALSE result for path is
                    // returned at once and size is never compared.
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (filename != null)
                {
                    retVal = filename.Compare(t, fCItem.filename.Value, CurrentTestId);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (myversion != null)
                {
                    // The state's myversion, read from the XML element named version, is matched
                    // with the item's version property; renaming either side breaks this pairing.
                    retVal = myversion.Compare(t, fCItem.version.Value, CurrentTestId);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (owner != null)
                {
                    // From owner onward, the item properties have no constructor default. A set
                    // state property whose item counterpart was never collected therefore throws
                    // here and ends as ERROR_RESULT.
                    retVal = owner.Compare(t, fCItem.owner.Value, CurrentTestId);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (size != null)
                {
                    retVal = size.Compare(t, fCItem.size.Value, CurrentTestId);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (a_time != null)
                {
                    retVal = a_time.Compare(t, fCItem.a_time.Value, CurrentTestId);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (c_time != null)
                {
                    retVal = c_time.Compare(t, fCItem.c_time.Value, CurrentTestId);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (m_time != null)
                {
                    retVal = m_time.Compare(t, fCItem.m_time.Value, CurrentTestId);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (ms_checksum != null)
                {
                    retVal = ms_checksum.Compare(t, fCItem.ms_checksum.Value, CurrentTestId);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (type != null)
                {
                    // On the state side, type is a string entity, while on the item side it is an
                    // EntityItemFileTypeType; only the item's Value is passed to the comparison.
                    retVal = type.Compare(t, fCItem.type.Value, CurrentTestId);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (development_class != null)
                {
                    retVal = development_class.Compare(t, fCItem.development_class.Value, CurrentTestId);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (company != null)
                {
                    retVal = company.Compare(t, fCItem.company.Value, CurrentTestId);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (internal_name != null)
                {
                    retVal = internal_name.Compare(t, fCItem.internal_name.Value, CurrentTestId);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (language != null)
                {
                    retVal = language.Compare(t, fCItem.language.Value, CurrentTestId);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (original_filename != null)
                {
                    retVal = original_filename.Compare(t, fCItem.original_filename.Value, CurrentTestId);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (product_name != null)
                {
                    retVal = product_name.Compare(t, fCItem.product_name.Value, CurrentTestId);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (product_version != null)
                {
                    retVal = product_version.Compare(t, fCItem.product_version.Value, CurrentTestId);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                // Execution reaches this return only when every set property gave TRUE, or when no
                // property was set.
                return retVal;
            }
            catch (Exception ex)
            {
                // The log line records the class name, the state id and the exception. ERROR
                // replaces any result from earlier checks.
                Log.writeline(Log.LogArea.Capability, TraceLevel.Error, String.Format("Error comparing value:{0}:{1}:{2}", "file_stateType", id, ex));
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }
        }
    }
}
