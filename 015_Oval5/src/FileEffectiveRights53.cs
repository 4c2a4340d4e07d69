/*
 * Collects the effective access rights that selected trustees hold on a Windows file, and
 * evaluates those rights against an expected state. DoCollect resolves the path, either as literal
 * text or as variable values, and rewrites drive letters to administrative shares for remote
 * targets. It then picks trustees by SID, optionally expands groups into their members, and calls
 * GetAccountFileRights for each trustee. GetAccountFileRights builds one item from the
 * allow-minus-deny mask that GetTrusteeFileAccess reads from the file's ACL. Items accumulate in
 * collectedItems, keyed by full file path plus SID, or by the object id for error and not-found
 * placeholders. The state type's Compare checks each boolean right it sets against an item and
 * stops at the first result that is not true.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using pelsaTro.Common;
using pelsaTro.Common.Helper;
using RetHelper;
using global::Common.Target;
using Oval5.Items;
using Oval5.variables;

namespace Oval5
{
    /// <summary>
    /// Object naming a path, a filename and a trustee SID entity; DoCollect turns them into
    /// fileeffectiverights_itemType items, one per file and trustee, stored in the inherited
    /// collectedItems.
    /// </summary>
    [Serializable, XmlType]
    public class fileeffectiverights53_objectType : oval_objectType
    {
        [XmlIgnore]
        public string file_path;

        /// <summary>
        /// Stays null when the XML has no behaviors element, and DoCollect then uses include_group
        /// true and resolve_group false.
        /// </summary>
        private FileEffectiveRights53Behaviors _behaviors = null;
        [XmlElement("behaviors", typeof(FileEffectiveRights53Behaviors))]
        public FileEffectiveRights53Behaviors Behaviors
        {
            get { return _behaviors; }
            set { this._behaviors = value; }
        }
        /// <summary>
        /// The path entity can reference variables; DoCollect treats each variable value as a
        /// separate directory and falls back to the literal text when there are none.
        /// </summary>
        private EntityObjectStringType _path;
        [XmlElement("path", typeof(EntityObjectStringType))]
        public EntityObjectStringType path
        {
            get { return _path; }
            set { this._path = value; }
        }
        /// <summary>
        /// Used only as literal text: unlike path it is not resolved through variables, and it is
        /// joined to every directory with Path.Combine.
        /// </summary>
        private EntityObjectStringType _filename;
        [XmlElement("filename", typeof(EntityObjectStringType))]
        public EntityObjectStringType filename
        {
            get { return _filename; }
            set { this._filename = value; }
        }
        /// <summary>
        /// Empty text selects every user and group on the target; otherwise its _operation chooses
        /// between an exact SID lookup and a string comparison over all SIDs.
        /// </summary>
        private EntityObjectStringType _trustee_sid;
        [XmlElement("trustee_sid", typeof(EntityObjectStringType))]
        public EntityObjectStringType trustee_sid
        {
            get { return _trustee_sid; }
            set { this._trustee_sid = value; }
        }

        /// <summary>
        /// Key for the single error or does-not-exist placeholder of this object, e.g. id 5 gives
        /// "fileeffectiverights53_object:5", so at most one such placeholder exists per object.
        /// </summary>
        private string GetObjectId()
        {
            return "fileeffectiverights53_object:" + this.id;
        }

        /// <summary>
        /// Every route through the try overwrites the initial NOT_COLLECTED_FLAG: ERROR_FLAG when
        /// path is absent or anything throws, otherwise COMPLETE_FLAG after each directory is
        /// handled, whether the file exists or not.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            // Defaults when no behaviors are given: groups are reported as single trustees and are
            // not expanded into members.
            bool include_group = true;
            bool resolve_group = false;
            if (this._behaviors != null)
            {
                include_group = this._behaviors.include_group;
                resolve_group = this._behaviors.resolve_group;
            }
            // The cast sits outside the try, so a target that is not a WindowsTarget throws to the
            // caller instead of yielding ERROR_FLAG.
            WindowsTarget windowsTarget = (WindowsTarget)t;
            try
            {
                // Without a path nothing can be looked up, so an ERROR_STATUS item is stored under
                // the object id and the definition result is forced to ERROR_RESULT.
                if (this.path == null)
                {
                    this.collectedItems.Add(
                        this.GetObjectId(),
                        new fileeffectiverights_itemType(
                            t.GetNextItemId(),
                            "",
                            OvalEnum.Datatype.STRING_TYPE,
                            true,
                            OvalEnum.SCStatus.ERROR_STATUS));
                    flag = OvalEnum.Flag.ERROR_FLAG;
                    dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                }
                else
                {
                    // Resolved before any impersonation; each returned value becomes one directory
                    // to check.
                    List<VariableValueType> varValues = this.path.GetVariableValues(t);
                    // For remote targets the file and ACL reads run after
                    // RetinaDetails.iu.Impersonate, and the finally block calls Revert under the
                    // same remote condition.
                    if (!t.local)
                    {
                        RetinaDetails.iu.Impersonate();
                    }
                    string file_name = this.filename.text;
                    List<string> paths = new List<string>();
                    // E.g. a variable yielding "C:\a" and "D:\b" gives two directories, while a
                    // plain path "C:\a" gives one.
                    if (varValues.Count > 0)
                    {
                        foreach (VariableValueType var in varValues)
                        {
                            paths.Add(var.Value);
                        }
                    }
                    else
                    {
                        paths.Add(this.path.text);
                    }
                    foreach (string path in paths)
                    {
                        // temp holds the local or share-rewritten directory, and it is what every
                        // item records as its path.
                        string temp = path;
                        if (!t.local)
                        {
                            // Rewrites a leading drive letter to the target's administrative
                            // share, so "C:\Windows" becomes "\\<IP>\C$\Windows"; a path that does
                            // not start with a letter and a colon is left unchanged.
                            string replacement = @"\\" + t.IP + @"\$1$";
                            temp = Regex.Replace(temp, @"^(.):", replacement);
                        }
                        // For a missing file, the ContainsKey check lets only the first missing
                        // directory add a DOES_NOT_EXIST placeholder under the object id, and
                        // collection still counts as complete.
                        if (!System.IO.File.Exists(Path.Combine(temp, file_name)))
                        {
                            if (!this.collectedItems.ContainsKey(GetObjectId()))
                            {
                                fileeffectiverights_itemType item = new fileeffectiverights_itemType(t.GetNextItemId(), "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                                // The placeholder echoes the requested SID text, the rewritten
                                // directory and the file name, so a report shows what was looked
                                // for.
                                item.trustee_sid = new EntityItemStringType(this.trustee_sid.text);
                                item.path = new EntityItemStringType(temp);
                                item.filename = new EntityItemStringType(file_name);
                                this.collectedItems.Add(GetObjectId(), item);
                            }
                            flag = OvalEnum.Flag.COMPLETE_FLAG;
                        }
                        else
                        {
                            List<pelsaTro.Common.Trustee> trustees = new List<pelsaTro.Common.Trustee>();

                            // No SID given, so every user and then every group of the target is
                            // examined.
                            if (string.IsNullOrEmpty(this.trustee_sid.text))
                            {
                                trustees.AddRange(windowsTarget.Users);
                                trustees.AddRange(windowsTarget.Groups);
                            }
                            else
                            {
                                switch (this.trustee_sid._operation)
                                {
                                    // The SID text is parsed by SecurityIdentifier, which throws
                                    // on malformed input and ends in ERROR_FLAG through the catch;
                                    // users are searched before groups, and an unknown SID leaves
                                    // the list empty.
                                    case (OvalEnum.Operation.EQUALS_OPERATION):
                                        {
                                            SecurityIdentifier sid = new SecurityIdentifier(this.trustee_sid.text);
                                            pelsaTro.Common.Trustee trustee = windowsTarget.GetTargetUser(sid);
                                            if (trustee != null)
                                            {
                                                trustees.Add(trustee);
                                            }
                                            else
                                            {
                                                trustee = windowsTarget.GetTargetGroup(sid);
                                                if (trustee != null)
                                                {
                                                    trustees.Add(trustee);
                                                }
                                            }
                                            break;
                                        }
                                    // Both operations compare every user and group SID as a string
                                    // through StringValueCompare and keep those that give
                                    // TRUE_RESULT, skipping null entries; any other operation
                                    // matches nothing.
                                    case (OvalEnum.Operation.NOT_EQUAL_OPERATION):
                                    case (OvalEnum.Operation.PATTERN_MATCH_OPERATION):
                                        {
                                            foreach (pelsaTro.Common.Trustee trustee in windowsTarget.Users)
                                            {
                                                if (trustee != null && oval_testType.StringValueCompare(trustee.Sid.ToString(), this.trustee_sid.text, this.trustee_sid._operation) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                                                {
                                                    trustees.Add(trustee);
                                                }
                                            }
                                            foreach (pelsaTro.Common.Trustee trustee in windowsTarget.Groups)
                                            {
                                                if (trustee != null && oval_testType.StringValueCompare(trustee.Sid.ToString(), this.trustee_sid.text, this.trustee_sid._operation) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                                                {
                                                    trustees.Add(trustee);
                                                }
                                            }
                                            break;
                                        }
                                }
                            }
                            if (trustees.Count > 0)
                            {
                                foreach (pelsaTro.Common.Trustee trustee in trustees)
                                {
                                    // Only an object whose exact type is UserGroup is expanded,
                                    // and only when resolve_group is set. The group's own rights
                                    // are added if include_group is true, then each member's
                                    // rights. For example, resolve_group true and include_group
                                    // false on a group of two users gives two items and none for
                                    // the group.
                                    if (trustee.GetType() == typeof(UserGroup) && resolve_group == true)
                                    {
                                        UserGroup group = (UserGroup)trustee;
                                        if (include_group)
                                        {
                                            GetAccountFileRights(t, trustee, temp, file_name);
                                        }
                                        foreach (pelsaTro.Common.Trustee member in group.users)
                                        {
                                            GetAccountFileRights(t, member, temp, file_name);
                                        }
                                    }
                                    else
                                    {
                                        GetAccountFileRights(t, trustee, temp, file_name);
                                    }
                                }
                            }
                            else
                            {
                                // The file exists but no trustee matched, so a DOES_NOT_EXIST
                                // placeholder is stored under the object id, once per object, as
                                // for a missing file.
                                if (!this.collectedItems.ContainsKey(GetObjectId()))
                                {
                                    fileeffectiverights_itemType item = new fileeffectiverights_itemType(t.GetNextItemId(), "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                                    item.trustee_sid = new EntityItemStringType(this.trustee_sid.text);
                                    item.path = new EntityItemStringType(temp);
                                    item.filename = new EntityItemStringType(file_name);
                                    this.collectedItems.Add(GetObjectId(), item);
                                }
                            }
                            flag = OvalEnum.Flag.COMPLETE_FLAG;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed ACL read for one trustee, ends the loop over
                // directories. Items already added stay in collectedItems, the flag becomes
                // ERROR_FLAG, and dr.result is left as it was.
                Log.writeline(Log.LogArea.OvalProcessing, TraceLevel.Error, String.Format("Error collecting value:{0}:{1}:{2}", "fileeffectiverights53_objectype", this.id, ex));
                flag = OvalEnum.Flag.ERROR_FLAG;
            }
            finally
            {
                // Runs on success and on exception alike, so the Impersonate call made for a
                // remote target is always followed by Revert.
                if (!t.local)
                {
                    RetinaDetails.iu.Revert();
                }
            }
            return flag;
        }

        /// <summary>
        /// Adds one EXISTS item for a trustee on one file, keyed by full path and SID. A trustee
        /// reached twice, directly and as a group member or through two groups, is therefore
        /// collected once. For example, directory "C:\data", file "a.txt" and SID s give the key
        /// "C:\data\a.txt:s".
        /// </summary>
        private void GetAccountFileRights(Target t, pelsaTro.Common.Trustee trustee, string path, string filename)
        {
            string fullFilePath = Path.Combine(path, filename);

            //check to see if we've already collected this trustee's file info
            string fileId = string.Format("{0}:{1}", fullFilePath, trustee.Sid);
            if (this.collectedItems.ContainsKey(fileId))
            {
                return;
            }
            // Effective mask with denied bits already removed; every right flag on the item is
            // read from this one value.
            FileSystemRights accountRights = GetTrusteeFileAccess(fullFilePath, trustee);
            // The item's value is the SID string. Single-bit rights are true when their bit is
            // present, while generic_read, generic_write, generic_execute and generic_all need
            // every bit of their composite mask. access_system_security is fixed at false rather
            // than read from the mask. For example, a mask lacking only WriteData gives
            // file_append_data true but generic_write false.
            fileeffectiverights_itemType item = new fileeffectiverights_itemType(t.GetNextItemId(), trustee.Sid.ToString(), OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);

            //path
            item.path = new EntityItemStringType(path);
            //filename
            item.filename = new EntityItemStringType(filename);
            //trustee sid
            item.trustee_sid = new EntityItemStringType(trustee.Sid.ToString());

            //standard_delete
            item.standard_delete = new EntityItemBoolType((accountRights & FileSystemRights.Delete) != 0);
            //standard_read_control
            item.standard_read_control = new EntityItemBoolType((accountRights & FileSystemRights.ReadPermissions) != 0);
            //standard_write_dac
            item.standard_write_dac = new EntityItemBoolType((accountRights & FileSystemRights.ChangePermissions) != 0);
            //standard_write_owner
            item.standard_write_owner = new EntityItemBoolType((accountRights & FileSystemRights.TakeOwnership) != 0);
            //standard_synchronize
            item.standard_synchronize = new EntityItemBoolType((accountRights & FileSystemRights.Synchronize) != 0);
            //access_system_security
            item.access_system_security = new EntityItemBoolType(false);
            //generic_read
            item.generic_read = new EntityItemBoolType((accountRights & FileSystemRights.Read) == FileSystemRights.Read);
            //generic_write
            item.generic_write = new EntityItemBoolType((accountRights & FileSystemRights.Write) == FileSystemRights.Write);
            //generic_execute
            item.generic_execute = new EntityItemBoolType((accountRights & fileeffectiverights_itemType.GenericExecute) == fileeffectiverights_itemType.GenericExecute);
            //generic_all
            item.generic_all = new EntityItemBoolType((accountRights & FileSystemRights.FullControl) == FileSystemRights.FullControl);
            //file_read_data
            item.file_read_data = new EntityItemBoolType((accountRights & FileSystemRights.ReadData) != 0);
            //file_write_data
            item.file_write_data = new EntityItemBoolType((accountRights & FileSystemRights.WriteData) != 0);
            //file_append_data
            item.file_append_data = new EntityItemBoolType((accountRights & FileSystemRights.AppendData) != 0);
            //file_read_ea
            item.file_read_ea = new EntityItemBoolType((accountRights & FileSystemRights.ReadExtendedAttributes) != 0);
            //file_write_ea
            item.file_write_ea = new EntityItemBoolType((accountRights & FileSystemRights.WriteExtendedAttributes) != 0);
            //file_execute
            item.file_execute = new EntityItemBoolType((accountRights & FileSystemRights.ExecuteFile) != 0);
            //file_delete_child
            item.file_delete_child = new EntityItemBoolType((accountRights & FileSystemRights.DeleteSubdirectoriesAndFiles) != 0);
            //file_read_attributes
            item.file_read_attributes = new EntityItemBoolType((accountRights & FileSystemRights.ReadAttributes) != 0);
            //file_write_attributes
            item.file_write_attributes = new EntityItemBoolType((accountRights & FileSystemRights.WriteAttributes) != 0);

            // Added last, so an exception from GetTrusteeFileAccess leaves no item under this key
            // and a later attempt is not skipped.
            this.collectedItems.Add(fileId, item);
        }

        /// <summary>
        /// Builds rights from the file's ACL for the trustee's own SID and the SIDs in
        /// trustee.Groups. Allow bits from all matching rules are ORed, deny bits are ORed
        /// separately, and denied bits are masked out at the end. Rule order is not considered, so
        /// Allow Modify plus Deny WriteData yields Modify without WriteData.
        /// </summary>
        private static FileSystemRights GetTrusteeFileAccess(string path, pelsaTro.Common.Trustee trustee)
        {

            FileSystemRights accountRights = (FileSystemRights)0;
            FileSystemRights deniedRights = (FileSystemRights)0;

            List<SecurityIdentifier> groupSIDs = new List<SecurityIdentifier>();
            groupSIDs.Add(trustee.Sid);
            foreach (pelsaTro.Common.UserGroup group in trustee.Groups)
            {
                groupSIDs.Add(group.Sid);
            }
            FileInfo fi = new FileInfo(path);
            FileSecurity fs = fi.GetAccessControl();
            // Asking for SecurityIdentifier as the identity type makes every IdentityReference a
            // SID, which the cast and the Contains lookup rely on; inherited rules count the same
            // as explicit ones.
            AuthorizationRuleCollection rules = fs.GetAccessRules(true /* include explicit */, true /* include inherited */, typeof(SecurityIdentifier) /* SID over NT acct */);
            foreach (FileSystemAccessRule rule in rules)
            {
                // Rules for SIDs outside the trustee and its listed groups contribute nothing, so
                // rights granted only to other principals are not counted.
                if (groupSIDs.Contains((SecurityIdentifier)rule.IdentityReference))
                {
                    if (rule.AccessControlType == AccessControlType.Allow)
                    {
                        accountRights |= rule.FileSystemRights;
                    }
                    else
                    {
                        deniedRights |= rule.FileSystemRights;
                    }
                }
            }
            // Example: allowed ReadAndExecute | Write and denied Write leave exactly
            // ReadAndExecute, because those two masks share no bits.
            accountRights &= ~deniedRights;
            return accountRights;
        }
    }

    /// <summary>
    /// Expected values for a fileeffectiverights item. Each entity left null is not checked, so a
    /// state with none set compares TRUE for any item of the right type.
    /// </summary>
    [Serializable, XmlType]
    public class fileeffectiverights53_stateType : oval_stateType
    {
        /// <summary>
        /// Read from the state XML but not consulted by Compare, which looks only at the boolean
        /// entities.
        /// </summary>
        public EntityStateStringType path { get; set; }
        public EntityStateStringType filename { get; set; }
        public EntityStateStringType trustee_sid { get; set; }
        public EntityStateBoolType standard_delete { get; set; }
        public EntityStateBoolType standard_read_control { get; set; }
        public EntityStateBoolType standard_write_dac { get; set; }
        public EntityStateBoolType standard_write_owner { get; set; }
        public EntityStateBoolType standard_synchronize { get; set; }
        public EntityStateBoolType access_system_security { get; set; }
        public EntityStateBoolType generic_read { get; set; }
        public EntityStateBoolType generic_write { get; set; }
        public EntityStateBoolType generic_execute { get; set; }
        public EntityStateBoolType generic_all { get; set; }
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
        /// Checks the set boolean entities in declaration order and returns the first result that
        /// is not TRUE_RESULT, so a FALSE on standard_delete skips all later checks. An item of any
        /// other type gives ERROR_RESULT at once.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            if (item.GetType() != typeof(fileeffectiverights_itemType))
            {
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }

            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            // A null entity on the item, or an exception from BooleanValueCompare, is caught,
            // logged and returned as ERROR_RESULT.
            try
            {
                fileeffectiverights_itemType PEI = (fileeffectiverights_itemType)item;
                if (this.standard_delete != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.standard_delete.BoolValue, this.standard_delete.Value, this.standard_delete._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.standard_read_control != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.standard_read_control.BoolValue, this.standard_read_control.Value, this.standard_read_control._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.standard_write_dac != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.standard_write_dac.BoolValue, this.standard_write_dac.Value, this.standard_write_dac._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.standard_write_owner != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.standard_write_owner.BoolValue, this.standard_write_owner.Value, this.standard_write_owner._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.standard_synchronize != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.standard_synchronize.BoolValue, this.standard_synchronize.Value, this.standard_synchronize._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.access_system_security != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.access_system_security.BoolValue, this.access_system_security.Value, this.access_system_security._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.generic_read != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.generic_read.BoolValue, this.generic_read.Value, this.generic_read._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.generic_write != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.generic_write.BoolValue, this.generic_write.Value, this.generic_write._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.generic_execute != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.generic_execute.BoolValue, this.generic_execute.Value, this.generic_execute._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.generic_all != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.generic_all.BoolValue, this.generic_all.Value, this.generic_all._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.file_read_data != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.file_read_data.BoolValue, this.file_read_data.Value, this.file_read_data._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.file_write_data != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.file_write_data.BoolValue, this.file_write_data.Value, this.file_write_data._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.file_append_data != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.file_append_data.BoolValue, this.file_append_data.Value, this.file_append_data._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.file_read_ea != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.file_read_ea.BoolValue, this.file_read_ea.Value, this.file_read_ea._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.file_write_ea != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.file_write_ea.BoolValue, this.file_write_ea.Value, this.file_write_ea._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.file_execute != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.file_execute.BoolValue, this.file_execute.Value, this.file_execute._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.file_delete_child != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.file_delete_child.BoolValue, this.file_delete_child.Value, this.file_delete_child._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.file_read_attributes != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.file_read_attributes.BoolValue, this.file_read_attributes.Value, this.file_read_attributes._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.file_write_attributes != null)
                {
                    result = oval_testType.BooleanValueCompare(PEI.file_write_attributes.BoolValue, this.file_write_attributes.Value, this.file_write_attributes._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
            }
            catch (Exception e)
            {
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.writeline(Log.LogArea.OvalProcessing, TraceLevel.Error, String.Format("Error Compare value:{0} :StateID:{1}:Exception:{2}", "fileeffectiverights53_stateType", this.id, e));
            }

            return result;
        }
    }

    /// <summary>
    /// One trustee's effective rights on one file. Its value is the trustee SID string for
    /// collected items and empty for error or does-not-exist placeholders.
    /// </summary>
    [Serializable, XmlType]
    public class fileeffectiverights_itemType : ItemEntity
    {
        /// <summary>The rights that Windows maps generic execute to on a file (FILE_GENERIC_EXECUTE).</summary>
        public const FileSystemRights GenericExecute = FileSystemRights.ExecuteFile | FileSystemRights.ReadAttributes | FileSystemRights.ReadPermissions | FileSystemRights.Synchronize;

        /// <summary>
        /// Parameterless constructor that XmlSerializer needs to rebuild items from XML.
        /// </summary>
        public fileeffectiverights_itemType()
            : base()
        {
        }
        /// <summary>
        /// Collection passes the target's next item id, the SID or an empty string as the value,
        /// STRING_TYPE, true, and the item status.
        /// </summary>
        public fileeffectiverights_itemType(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        {
        }

        /// <summary>
        /// Every element is written in the Windows system-characteristics namespace rather than the
        /// item type's own.
        /// </summary>
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType path { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType filename { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType trustee_sid { get; set; }
        /// <summary>
        /// Not set by DoCollect or GetAccountFileRights, so collected items leave it null.
        /// </summary>
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType trustee_name { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType standard_delete { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType standard_read_control { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType standard_write_dac { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType standard_write_owner { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType standard_synchronize { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType access_system_security { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType generic_read { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType generic_write { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType generic_execute { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType generic_all { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType file_read_data { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType file_write_data { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType file_append_data { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType file_read_ea { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType file_write_ea { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType file_execute { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType file_delete_child { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType file_read_attributes { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemBoolType file_write_attributes { get; set; }
    }
}
