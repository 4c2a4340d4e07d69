/*
 * Holds the collected values for one file of an rpm package as an XML-serializable item in the
 * linux system-characteristics namespace. It pairs name and filepath strings with nine rpm verify
 * result entities and five boolean file-flag entities, each behind a plain get/set property.
 * rpmverify_state.Compare reads these properties, using Value for the strings and verify results
 * and BoolValue for the booleans.
 */
#region Using directives

using System;
using System.Xml.Serialization;
using pelsaTro.Common;
using global::Common.Target;
using Oval5.Items;
using ItemEntity = Oval5.ItemEntity;

#endregion

namespace Oval5
{
    /// <summary>
    /// Items use the system-characteristics namespace, while rpmverify_state uses the definitions
    /// namespace.
    /// </summary>
    [XmlRoot("rpmverify_item", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux", IsNullable = false)]
    [XmlType(AnonymousType=true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
    [Serializable]
    public class rpmverify_item : ItemEntity
    {
        /// <summary>
        /// Fields are declared alphabetically while the properties follow another order; each
        /// property reads and writes only its own field.
        /// </summary>
        private EntityItemRpmVerifyResultType capabilities_differField;

        /// <summary>
        /// The five boolean entities are the configuration, documentation, ghost, license and
        /// readme file flags, which rpmverify_state compares through BoolValue rather than Value.
        /// </summary>
        private EntityItemBoolType configuration_fileField;

        private EntityItemRpmVerifyResultType device_differsField;

        private EntityItemBoolType documentation_fileField;

        private EntityItemStringType filepathField;

        private EntityItemBoolType ghost_fileField;

        private EntityItemRpmVerifyResultType group_differsField;

        private EntityItemBoolType license_fileField;

        private EntityItemRpmVerifyResultType link_mismatchField;

        /// <summary>
        /// The nine RpmVerifyResult entities are size, mode, md5, device, link, ownership, group,
        /// mtime and capabilities. rpmverify_state compares their Value as a string.
        /// </summary>
        private EntityItemRpmVerifyResultType md5_differsField;

        private EntityItemRpmVerifyResultType mode_differsField;

        private EntityItemRpmVerifyResultType mtime_differsField;

        private EntityItemStringType nameField;

        private EntityItemRpmVerifyResultType ownership_differsField;

        private EntityItemBoolType readme_fileField;

        private EntityItemRpmVerifyResultType size_differsField;

        /// <summary>
        /// Any property left null makes rpmverify_state.Compare throw when the state sets the
        /// matching entity, and that exception becomes ERROR_RESULT.
        /// </summary>
        public EntityItemStringType name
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

        /// <summary>
        /// The filepath is checked right after name in rpmverify_state.Compare, before any of the
        /// verify results.
        /// </summary>
        public EntityItemStringType filepath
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

        public EntityItemRpmVerifyResultType size_differs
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

        public EntityItemRpmVerifyResultType mode_differs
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

        public EntityItemRpmVerifyResultType md5_differs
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

        public EntityItemRpmVerifyResultType device_differs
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

        public EntityItemRpmVerifyResultType link_mismatch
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

        public EntityItemRpmVerifyResultType ownership_differs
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

        public EntityItemRpmVerifyResultType group_differs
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

        public EntityItemRpmVerifyResultType mtime_differs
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

        /// <summary>
        /// With no XmlElement attribute, the element name is the property name as written,
        /// capabilities_differ.
        /// </summary>
        public EntityItemRpmVerifyResultType capabilities_differ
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

        /// <summary>
        /// The configuration_file property begins the boolean group, and in rpmverify_state.Compare
        /// these flags come after all the verify results.
        /// </summary>
        public EntityItemBoolType configuration_file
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

        public EntityItemBoolType documentation_file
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

        public EntityItemBoolType ghost_file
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

        public EntityItemBoolType license_file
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

        public EntityItemBoolType readme_file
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
    }
}
