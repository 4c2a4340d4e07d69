/*
 * Checks whether a collected file-effective-rights item matches a state: Compare first requires
 * the item to be exactly fileeffectiverights_itemType, then tests each state property in a fixed
 * order. It compares path, filename and trustee_sid as strings through
 * oval_testType.StringValueCompare and the nineteen rights flags as booleans through
 * oval_testType.BooleanValueCompare. A null property is skipped, the first result other than
 * TRUE_RESULT is returned at once, and a state with no properties set matches any item of the
 * right type. Any exception during the comparison becomes ERROR_RESULT and is written to the test
 * log.
 */
using System;
using System.Xml.Serialization;

using OvalEnum = Oval5.OvalEnum;
using pelsaTro.Common;
using global::Common.Target;
using Oval5.Items;

namespace Oval5
{
    /// <summary>
    /// State shape deserialized from XML; each property left null means that entity was not given
    /// in the state, and Compare treats it as no constraint.
    /// </summary>
    [XmlType]
    [Serializable]
    public class fileeffectiverights_stateType : oval_stateType
    {
        //path:The absolute path to the directory or file
        public EntityStateStringType path { get; set; }
        //filename:The file/directory name, including extension.
        public EntityStateStringType filename { get; set; }
        
        /// <summary>
        /// Compared as a string against the item's trustee_sid.Value, using the operation given in
        /// the state.
        /// </summary>
        public EntityStateStringType trustee_sid { get; set; }

        /// <summary>
        /// Standard and system-security rights; each set flag is compared with the item's matching
        /// flag's BoolValue, using the state's own _operation.
        /// </summary>
        public EntityStateBoolType standard_delete { get; set; }
        public EntityStateBoolType standard_read_control { get; set; }
        public EntityStateBoolType standard_write_dac { get; set; }
        public EntityStateBoolType standard_write_owner { get; set; }
        public EntityStateBoolType standard_synchronize { get; set; }
        public EntityStateBoolType access_system_security { get; set; }

        /// <summary>
        /// Generic rights flags, checked after all the standard rights and in this same declaration
        /// order.
        /// </summary>
        public EntityStateBoolType generic_read { get; set; }
        public EntityStateBoolType generic_write { get; set; }
        public EntityStateBoolType generic_execute { get; set; }
        public EntityStateBoolType generic_all { get; set; }

        /// <summary>
        /// File-specific rights flags, checked last; file_write_attributes is the final check
        /// before a TRUE_RESULT is returned.
        /// </summary>
        public EntityStateBoolType file_read_data { get; set; }
        public EntityStateBoolType file_write_data { get; set; }
        public EntityStateBoolType file_append_data { get; set; }
        public EntityStateBoolType file_read_ea { get; set; }
        public EntityStateBoolType file_write_ea { get; set; }
        public EntityStateBoolType file_execute { get; set; }
        public EntityStateBoolType file_delete_child { get; set; }
        public EntityStateBoolType file_read_attributes { get; set; }
        public EntityStateBoolType file_write_attributes { get; set; }

        /// <summary>
        /// Returns TRUE_RESULT only when every set property matches the item, the first non-TRUE
        /// comparison result otherwise, and ERROR_RESULT for a wrong item type or any exception.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            // Exact runtime type test, so an item of a subclass of fileeffectiverights_itemType is
            // also rejected; this early return writes nothing to the log.
            if (item.GetType() != typeof(fileeffectiverights_itemType))
            {
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }
            // Starts as TRUE_RESULT so that when every property is null no check runs and the item
            // counts as a match.
            OvalEnum.ResultEnumeration retRES = OvalEnum.ResultEnumeration.TRUE_RESULT;

            try
            {
                // Cannot fail after the exact type test above.
                fileeffectiverights_itemType ftitem = (fileeffectiverights_itemType)item;

                // If the state sets path but the item's path entity is null, reading .Value throws
                // NullReferenceException and the catch below turns it into ERROR_RESULT.
                if (path != null)
                {
                    retRES = oval_testType.StringValueCompare(ftitem.path.Value, path.text, path._operation);
                    // Any non-TRUE result ends the comparison, so later properties are never
                    // evaluated; with path giving FALSE_RESULT and filename one that would give
                    // ERROR_RESULT, FALSE_RESULT is what the caller sees.
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                // Same pattern as path, applied to the file or directory name.
                if (filename != null)
                {
                    retRES = oval_testType.StringValueCompare(ftitem.filename.Value, filename.text, filename._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                // Same string comparison for the trustee SID, the last string property checked
                // before the rights flags.
                if (trustee_sid != null)
                {
                    retRES = oval_testType.StringValueCompare(ftitem.trustee_sid.Value, trustee_sid.text, trustee_sid._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                // Boolean checks pass the item's BoolValue first and the state's Value second, the
                // same argument order as the string comparisons above.
                if (standard_delete != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.standard_delete.BoolValue, standard_delete.Value, standard_delete._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                if (standard_read_control != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.standard_read_control.BoolValue, standard_read_control.Value, standard_read_control._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                if (standard_write_dac != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.standard_write_dac.BoolValue, standard_write_dac.Value, standard_write_dac._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                if (standard_write_owner != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.standard_write_owner.BoolValue, standard_write_owner.Value, standard_write_owner._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                if (standard_synchronize != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.standard_synchronize.BoolValue, standard_synchronize.Value, standard_synchronize._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                // Ends the standard-rights group; passing it leaves retRES as TRUE_RESULT going
                // into the generic flags.
                if (access_system_security != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.access_system_security.BoolValue, access_system_security.Value, access_system_security._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }

                // Checked only after all six standard and system-security flags have returned
                // TRUE_RESULT.
                if (generic_read != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.generic_read.BoolValue, generic_read.Value, generic_read._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                if (generic_write != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.generic_write.BoolValue, generic_write.Value, generic_write._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                if (generic_execute != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.generic_execute.BoolValue, generic_execute.Value, generic_execute._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                // Last generic flag; it is compared on its own and is not combined with
                // generic_read, generic_write or generic_execute.
                if (generic_all != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.generic_all.BoolValue, generic_all.Value, generic_all._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }

                // Checked only after the three strings, six standard flags and four generic flags
                // have all matched.
                if (file_read_data != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.file_read_data.BoolValue, file_read_data.Value, file_read_data._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                if (file_write_data != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.file_write_data.BoolValue, file_write_data.Value, file_write_data._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                if (file_append_data != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.file_append_data.BoolValue, file_append_data.Value, file_append_data._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                if (file_read_ea != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.file_read_ea.BoolValue, file_read_ea.Value, file_read_ea._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                if (file_write_ea != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.file_write_ea.BoolValue, file_write_ea.Value, file_write_ea._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                if (file_execute != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.file_execute.BoolValue, file_execute.Value, file_execute._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                if (file_delete_child != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.file_delete_child.BoolValue, file_delete_child.Value, file_delete_child._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                if (file_read_attributes != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.file_read_attributes.BoolValue, file_read_attributes.Value, file_read_attributes._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
                // If this last set check returns TRUE_RESULT, that value falls through and is what
                // the method returns.
                if (file_write_attributes != null)
                {
                    retRES = oval_testType.BooleanValueCompare(ftitem.file_write_attributes.BoolValue, file_write_attributes.Value, file_write_attributes._operation);
                    if (retRES != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return retRES;
                    }
                }
            }
            catch (Exception ex)
            {
                // Replaces whatever result the comparison had reached, so a partial run never
                // counts as a match.
                retRES = OvalEnum.ResultEnumeration.ERROR_RESULT;
                // Logs under the TEST area at Error level with a fixed type label, the state's id
                // and the full exception text.
                Log.writeline(Log.LogArea.TEST, System.Diagnostics.TraceLevel.Error, String.Format("Error Compare value:{0} :StateID:{1}:Exception:{2}", "fileeffectiverights53_stateType", id, ex));
            }
            // Reached after every set property matched, when no property was set, or after the
            // catch has set ERROR_RESULT.
            return retRES;
        }
    }
}
