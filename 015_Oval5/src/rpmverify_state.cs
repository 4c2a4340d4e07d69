/*
 * Defines the linux rpmverify state as a set of optional constraints on a package file's name,
 * path, verify results and file flags, and checks an rpmverify_item against it. XmlSerializer
 * fills the properties from the definitions document and leaves absent elements null. Compare
 * checks each present constraint in declaration order, from name and filepath through the nine
 * verify results to the five booleans. It returns the first result that is not TRUE, or
 * TRUE_RESULT when all match or none is set. Any exception during the comparison becomes
 * ERROR_RESULT and is logged.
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
    /// Both attributes bind to the linux definitions namespace with the element name
    /// rpmverify_state, while the matching item type uses the system-characteristics namespace.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
    [System.Xml.Serialization.XmlRootAttribute("rpmverify_state", Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux", IsNullable = false)]
    [Serializable]
    public class rpmverify_state : oval_stateType
    {
        /// <summary>
        /// Each field stays null unless its element appears in the state, and null means Compare
        /// skips that entity.
        /// </summary>
        private EntityStateRpmVerifyResultType capabilities_differField;

        /// <summary>
        /// The boolean constraints are typed EntityStateBoolType and are read in Compare through
        /// Value, not text.
        /// </summary>
        private EntityStateBoolType configuration_fileField;

        private EntityStateRpmVerifyResultType device_differsField;

        private EntityStateBoolType documentation_fileField;

        /// <summary>
        /// The name and filepath values are plain string constraints and are the first two checks
        /// in Compare.
        /// </summary>
        private EntityStateStringType filepathField;

        private EntityStateBoolType ghost_fileField;

        private EntityStateRpmVerifyResultType group_differsField;

        private EntityStateBoolType license_fileField;

        /// <summary>
        /// This field and the other eight RpmVerifyResultType fields hold expected verify outcomes
        /// that Compare checks as strings.
        /// </summary>
        private EntityStateRpmVerifyResultType link_mismatchField;

        private EntityStateRpmVerifyResultType md5_differsField;

        private EntityStateRpmVerifyResultType mode_differsField;

        private EntityStateRpmVerifyResultType mtime_differsField;

        private EntityStateStringType nameField;

        private EntityStateRpmVerifyResultType ownership_differsField;

        private EntityStateBoolType readme_fileField;

        private EntityStateRpmVerifyResultType size_differsField;

        /// <summary>
        /// The public properties carry no XmlElement attribute, so each element name is the
        /// property name as written.
        /// </summary>
        public EntityStateStringType name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public EntityStateStringType filepath
        {
            get
            {
                return this.filepathField;
            }
            set
            {
                this.filepathField = value;
            }
        }

        public EntityStateRpmVerifyResultType size_differs
        {
            get
            {
                return this.size_differsField;
            }
            set
            {
                this.size_differsField = value;
            }
        }

        public EntityStateRpmVerifyResultType mode_differs
        {
            get
            {
                return this.mode_differsField;
            }
            set
            {
                this.mode_differsField = value;
            }
        }

        public EntityStateRpmVerifyResultType md5_differs
        {
            get
            {
                return this.md5_differsField;
            }
            set
            {
                this.md5_differsField = value;
            }
        }

        public EntityStateRpmVerifyResultType device_differs
        {
            get
            {
                return this.device_differsField;
            }
            set
            {
                this.device_differsField = value;
            }
        }

        public EntityStateRpmVerifyResultType link_mismatch
        {
            get
            {
                return this.link_mismatchField;
            }
            set
            {
                this.link_mismatchField = value;
            }
        }

        public EntityStateRpmVerifyResultType ownership_differs
        {
            get
            {
                return this.ownership_differsField;
            }
            set
            {
                this.ownership_differsField = value;
            }
        }

        public EntityStateRpmVerifyResultType group_differs
        {
            get
            {
                return this.group_differsField;
            }
            set
            {
                this.group_differsField = value;
            }
        }

        public EntityStateRpmVerifyResultType mtime_differs
        {
            get
            {
                return this.mtime_differsField;
            }
            set
            {
                this.mtime_differsField = value;
            }
        }

        public EntityStateRpmVerifyResultType capabilities_differ
        {
            get
            {
                return this.capabilities_differField;
            }
            set
            {
                this.capabilities_differField = value;
            }
        }

        public EntityStateBoolType configuration_file
        {
            get
            {
                return this.configuration_fileField;
            }
            set
            {
                this.configuration_fileField = value;
            }
        }

        public EntityStateBoolType documentation_file
        {
            get
            {
                return this.documentation_fileField;
            }
            set
            {
                this.documentation_fileField = value;
            }
        }

        public EntityStateBoolType ghost_file
        {
            get
            {
                return this.ghost_fileField;
            }
            set
            {
                this.ghost_fileField = value;
            }
        }

        public EntityStateBoolType license_file
        {
            get
            {
                return this.license_fileField;
            }
            set
            {
                this.license_fileField = value;
            }
        }

        public EntityStateBoolType readme_file
        {
            get
            {
                return this.readme_fileField;
            }
            set
            {
                this.readme_fileField = value;
            }
        }

        /// <summary>
        /// Returns the first non-TRUE result in a fixed order: name, filepath, size, mode, md5,
        /// device, link, ownership, group, mtime and capabilities, then configuration,
        /// documentation, ghost, license and readme.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            // Starts as TRUE_RESULT so that a state with no constraint set matches every
            // rpmverify_item.
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;

            // Exact type equality is required, so a derived item type also returns ERROR_RESULT,
            // and it does so without logging because the check sits before the try.
            if (item.GetType() != typeof(rpmverify_item))
                return OvalEnum.ResultEnumeration.ERROR_RESULT;

            try
            {
                rpmverify_item ti = (rpmverify_item)item;

                // Example: a state whose name matches but whose md5_differs does not returns the
                // md5_differs result at once, and the boolean constraints are never evaluated.
                if (this.name != null)
                {
                    result = oval_testType.StringValueCompare(ti.name.Value, this.name.text, this.name._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                // The filepath is compared only after name has matched, so a state naming a
                // different package reports the name result even when the path also differs.
                if (this.filepath != null)
                {
                    result = oval_testType.StringValueCompare(ti.filepath.Value, this.filepath.text, this.filepath._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                // Verify results are compared as strings: the item's Value against the state's
                // text under the state's operation.
                if (this.size_differs != null)
                {
                    // If the item's size_differs is null while this constraint is set, reading
                    // Value throws and the catch turns it into ERROR_RESULT.
                    result = oval_testType.StringValueCompare((ti.size_differs.Value), this.size_differs.text, this.size_differs._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.mode_differs != null)
                {
                    result = oval_testType.StringValueCompare((ti.mode_differs.Value), this.mode_differs.text, this.mode_differs._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.md5_differs != null)
                {
                    result = oval_testType.StringValueCompare((ti.md5_differs.Value), this.md5_differs.text, this.md5_differs._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.device_differs != null)
                {
                    result = oval_testType.StringValueCompare((ti.device_differs.Value), this.device_differs.text, this.device_differs._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.link_mismatch != null)
                {
                    result = oval_testType.StringValueCompare((ti.link_mismatch.Value), this.link_mismatch.text, this.link_mismatch._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.ownership_differs != null)
                {
                    result = oval_testType.StringValueCompare(ti.ownership_differs.Value, this.ownership_differs.text, this.ownership_differs._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.group_differs != null)
                {
                    result = oval_testType.StringValueCompare((ti.group_differs.Value), this.group_differs.text, this.group_differs._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.mtime_differs != null)
                {
                    result = oval_testType.StringValueCompare((ti.mtime_differs.Value), this.mtime_differs.text, this.mtime_differs._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.capabilities_differ != null)
                {
                    // This is the last verify-result check, and any mismatch here returns before
                    // the boolean group starts.
                    result = oval_testType.StringValueCompare((ti.capabilities_differ.Value), this.capabilities_differ.text, this.capabilities_differ._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                // Boolean flags use BooleanValueCompare with the item's BoolValue and the state's
                // Value, so these five are compared as booleans, not as text.
                if (this.configuration_file != null)
                {
                    result = oval_testType.BooleanValueCompare(ti.configuration_file.BoolValue, this.configuration_file.Value, this.configuration_file._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.documentation_file != null)
                {
                    result = oval_testType.BooleanValueCompare(ti.documentation_file.BoolValue, this.documentation_file.Value, this.documentation_file._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.ghost_file != null)
                {
                    result = oval_testType.BooleanValueCompare(ti.ghost_file.BoolValue, this.ghost_file.Value, this.ghost_file._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.license_file != null)
                {
                    result = oval_testType.BooleanValueCompare(ti.license_file.BoolValue, this.license_file.Value, this.license_file._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                // Passing this last check leaves result at TRUE_RESULT, either from its initial
                // value or from the last comparison made.
                if (this.readme_file != null)
                {
                    result = oval_testType.BooleanValueCompare(ti.readme_file.BoolValue, this.readme_file.Value, this.readme_file._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
            }
            catch (Exception ex)
            {
                // The log entry records the target IP, this state's id and the full exception
                // text, and the outcome of earlier checks is replaced by ERROR_RESULT.
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "rpmverify_state({0}): Error Compare: StateID:{1} , Exception:{2}", t.IP, this.id, ex.ToString());
            }
            return result;
        }//End Compare(Target t, ItemEntity item)
    }
}
