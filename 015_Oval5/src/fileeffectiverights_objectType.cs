/*
 * Collects effective file access rights on a Windows target for an OVAL object given by path,
 * filename and trustee name. DoCollect expands the path into values, rewrites drive paths to
 * administrative shares for remote targets under impersonation, and picks trustees by name and
 * operation. For each existing file, GetAccountFileRights asks GetTrusteeFileAccess for the rights
 * that the trustee and its groups gain from allow and deny rules. It then splits those rights into
 * one boolean per right on an item keyed by full path and SID. Missing files, unmatched trustees
 * and a missing path become placeholder items under the object's own key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO;
using pelsaTro.Common;
using global::Common.Target;
using static pelsaTro.Common.RetinaDetails;

using OvalEnum = Oval5.OvalEnum;
using Oval5.Items;
using Oval5.variables;

namespace Oval5
{
    [XmlType]
    [Serializable]
    public class fileeffectiverights_objectType : oval_objectType
    {
        private FileEffectiveRightsBehaviors _behaviors;
        private EntityObjectStringType _path;
        private EntityObjectStringType _filename;
        private EntityObjectStringType _trustee_name;

        [XmlElement("behaviors", typeof(FileEffectiveRightsBehaviors))]
        public FileEffectiveRightsBehaviors Behaviors { get { return _behaviors; } set { _behaviors = value; } }
        [XmlElement("path", typeof(EntityObjectStringType))]
        public EntityObjectStringType path { get { return _path; } set { _path = value; } }
        [XmlElement("filename", typeof(EntityObjectStringType))]
        public EntityObjectStringType filename { get { return _filename; } set { _filename = value; } }
        [XmlElement("trustee_name", typeof(EntityObjectStringType))]
        public EntityObjectStringType trustee_name { get { return _trustee_name; } set { _trustee_name = value; } }
        [XmlIgnore]
        public string file_path;
        
        /// <summary>
        /// Key for this object's placeholder items (does not exist, error); it depends only on id,
        /// so at most one such item is stored per object however many paths or lookups fail.
        /// </summary>
        private string GetObjectId()
        {
            return "fileeffectiverights53_object:" + id;
        }
        
        /// <summary>
        /// Returns COMPLETE_FLAG once any path value is handled, ERROR_FLAG on a missing path or an
        /// exception, and leaves NOT_COLLECTED_FLAG when the path yields no values.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag retFlag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            // These defaults match the behaviors' declared defaults, so an object without a
            // behaviors element acts as if it had one with no attributes.
            bool include_group = true;
            bool resolve_group = false;
            if (_behaviors != null)
            {
                include_group = _behaviors.include_group;
                resolve_group = _behaviors.resolve_group;
            }

            WindowsTarget wt = (WindowsTarget)t;
            List<variables.VariableValueType> v_parentpath;
            string subpath;
            try
            {
                if (path != null)
                {
                    // The path may expand to several values, each checked with the same filename.
                    v_parentpath = path.GetVariableValues(t);
                    // Remote files are read over administrative shares while impersonating; the
                    // finally block reverts on every exit, including exceptions.
                    if (!t.local)
                        WindowsImpersonate.Impersonate();
                    subpath = filename.text;
                    foreach (variables.VariableValueType pv in v_parentpath)
                    {
                        string value = pv.Value;
                        if (!t.local)
                        {
                            // Need to strip of the drive letter
                            // Example:
                            //  Converts "c:\Windows" to "\\127.0.0.1\c$\Windows"
                            string replace = @"\\" + t.IP + @"\$1$";
                            // The regex captures the drive letter and the replacement rebuilds it
                            // as a share: "c:\Windows" becomes "\\" + t.IP + "\c$\Windows", where
                            // $1 is the letter and the trailing $ is literal.
                            value = System.Text.RegularExpressions.Regex.Replace(value, @"^(.):", replace);
                        }
                        // Check if the file exists
                        if (!System.IO.File.Exists(System.IO.Path.Combine(value, subpath)))
                        {
                            // This placeholder records the requested trustee name rather than a
                            // SID, since no account was looked up; only the first missing path is
                            // stored under the object key.
                            if (!collectedItems.ContainsKey(GetObjectId()))
                            {

                                fileeffectiverights_itemType item = new fileeffectiverights_itemType(t.GetNextItemId(), "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                                item.trustee_name = new EntityItemStringType(trustee_name.text);
                                item.path = new EntityItemStringType(value);
                                item.filename = new EntityItemStringType(subpath);
                                collectedItems.Add(GetObjectId(), item);
                            }
                            retFlag = OvalEnum.Flag.COMPLETE_FLAG;
                        }
                        else
                        {
                            // Determine which Sids we need to collect
                            List<Trustee> listTrustees = new List<Trustee>();                            
                            // An empty trustee name selects every known user and group of the
                            // target.
                            if (String.IsNullOrEmpty(trustee_name.text))
                            {
                                // No trustee name was given, collect all users & groups
                                listTrustees.AddRange(wt.Users);
                                listTrustees.AddRange(wt.Groups);
                            }                            
                            else
                            {
                                // Get the list of trustees
                                switch (trustee_name._operation)
                                {
                                    // Users are searched before groups, so a name held by both a
                                    // user and a group yields only the user.
                                    case OvalEnum.Operation.EQUALS_OPERATION:
                                        {
                                            // Try to find a specific user based upon the name
                                            Trustee td = wt.GetTargetUser(trustee_name.text);
                                            if (td != null)
                                            {
                                                listTrustees.Add(td);
                                            }
                                            else
                                            {
                                                // If not found, search the groups
                                                td = wt.GetTargetGroup(trustee_name.text);
                                                if (td != null)
                                                    listTrustees.Add(td);
                                            }
                                        }
                                        break;

                                    // Both operations run the entity's own operation through
                                    // StringValueCompare over all users and groups; any other
                                    // operation leaves the list empty and leads to the
                                    // does-not-exist branch below.
                                    case OvalEnum.Operation.NOT_EQUAL_OPERATION:
                                    case OvalEnum.Operation.PATTERN_MATCH_OPERATION:
                                        {
                                            // Retrieve all of the users which match the pattern given
                                            foreach (Trustee ad in wt.Users)
                                            {
                                                if (ad != null
                                                    && oval_testType.StringValueCompare(ad.Name, trustee_name.text, trustee_name._operation) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                                                    listTrustees.Add(ad);
                                            }

                                            // Retrieve all of the groups which match the pattern given
                                            foreach (Trustee ad in wt.Groups)
                                            {
                                                if (ad != null
                                                    && oval_testType.StringValueCompare(ad.Name, trustee_name.text, trustee_name._operation) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                                                    listTrustees.Add(ad);
                                            }
                                        }
                                        break;
                                }
                            }

                            if (listTrustees.Count > 0)
                            {
                                // Collect all of the rights for the SIDs found
                                foreach (Trustee td in listTrustees)
                                {
                                    // Is this a trustee group ?
                                    if (td.GetType() == typeof(UserGroup))
                                    {
                                        // Check to see if we need to resolve groups to individual users
                                        if (resolve_group == true)
                                        {
                                            // With resolve_group set, the group's own rights are
                                            // collected only when include_group is true, then each
                                            // member's; continue skips the group-level call below.
                                            // Without resolve_group a group is collected as one
                                            // trustee and include_group has no effect.
                                            UserGroup ug = (UserGroup)td;

                                            // Should we include the group ?
                                            if (include_group == true)
                                                GetAccountFileRights(t, td, value, subpath);

                                            // Instead of collecting the group's SID, collect the users within the group.
                                            foreach (Trustee tmp in ug.users)
                                            {
                                                GetAccountFileRights(t, tmp, value, subpath);
                                            }
                                            continue;
                                        }
                                    }

                                    // Retrieve the computed file rights for the user
                                    GetAccountFileRights(t, td, value, subpath);
                                }
                            }
                            else
                            {
                                // No trustee matched the name, so the name itself is stored in
                                // trustee_sid on a single does-not-exist item for the object.
                                if (!collectedItems.ContainsKey(GetObjectId()))
                                {
                                    fileeffectiverights_itemType item = new fileeffectiverights_itemType(t.GetNextItemId(), "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                                    item.trustee_sid = new EntityItemStringType(trustee_name.text);
                                    item.path = new EntityItemStringType(value);
                                    item.filename = new EntityItemStringType(subpath);
                                    collectedItems.Add(GetObjectId(), item);
                                }
                            }                            
                            // Reached whether or not a trustee matched, so an unmatched trustee
                            // still counts as a completed collection.
                            retFlag = OvalEnum.Flag.COMPLETE_FLAG;
                        }
                    }
                }
                else
                {
                    //problem with object definition, it is set to error because
                    //the path is a required field in the file_effective_rights
                    //should return Error
                    collectedItems.Add(GetObjectId(), new fileeffectiverights_itemType(t.GetNextItemId(), "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.ERROR_STATUS));
                    // A missing path marks both the collection flag and the definition result as
                    // error.
                    retFlag = OvalEnum.Flag.ERROR_FLAG;
                    dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                }
            }
            catch (Exception ex)
            {
                // An exception from lookup, file checks or rule reading stops work on all
                // remaining path values; items already added stay in collectedItems.
                Log.writeline(Log.LogArea.TEST, System.Diagnostics.TraceLevel.Error, String.Format("Error collecting value:{0}:{1}:{2}", "fileeffectiverights53_objectype", id, ex));
                retFlag = OvalEnum.Flag.ERROR_FLAG;
            }
            finally
            {
                if (!t.local)
                    WindowsImpersonate.Revert();
            }

            
            return retFlag;
        }

        /// <summary>
        /// Retrieves the file access rights for the user/group
        /// </summary>
        /// <param name="path">Path to the file or directory</param>
        /// <param name="trustee">Trustee</param>
        private void GetAccountFileRights(Target t, pelsaTro.Common.Trustee trustee, string path, string filename)
        {
            // Make sure the item isn't already in the hash
            string fullpath = System.IO.Path.Combine(path, filename);
            // Keying by full path and SID means a user reached both directly and through a
            // resolved group, or listed twice, is collected only once.
            string itemid = String.Format("{0}:{1}", fullpath, trustee.Sid);
            if (collectedItems.ContainsKey(itemid))
                return;
            
            // Effective rights come from the file's access rules for this trustee and its groups,
            // with deny rules already removed.
            FileSystemRights access = GetTrusteeFileAccess(fullpath, trustee);

            // Construct the item
            fileeffectiverights_itemType item = new fileeffectiverights_itemType(t.GetNextItemId(), trustee.Sid.ToString(), OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
            item.path = new EntityItemStringType(path);
            item.filename = new EntityItemStringType(filename);
            item.trustee_sid = new EntityItemStringType(trustee.Sid.ToString());

            // Single-bit rights are true when the bit is present at all.
            item.standard_delete = new EntityItemBoolType((access & FileSystemRights.Delete) != 0);
            item.standard_read_control = new EntityItemBoolType((access & FileSystemRights.ReadPermissions) != 0);
            item.standard_write_dac = new EntityItemBoolType((access & FileSystemRights.ChangePermissions) != 0);
            item.standard_write_owner = new EntityItemBoolType((access & FileSystemRights.TakeOwnership) != 0);
            item.standard_synchronize = new EntityItemBoolType((access & FileSystemRights.Synchronize) != 0);
            // The rights are computed from access rules only, so this right is never derived and
            // is reported false.
            item.access_system_security = new EntityItemBoolType(false);
            
            // Composite rights need every bit: Read combines ReadData, ReadExtendedAttributes,
            // ReadAttributes and ReadPermissions, so access holding only ReadData and
            // ReadAttributes gives generic_read false while file_read_data is true.
            item.generic_read = new EntityItemBoolType((access & FileSystemRights.Read) == FileSystemRights.Read);
            item.generic_write = new EntityItemBoolType((access & FileSystemRights.Write) == FileSystemRights.Write);
            item.generic_execute = new EntityItemBoolType((access & fileeffectiverights_itemType.GenericExecute) == fileeffectiverights_itemType.GenericExecute);
            item.generic_all = new EntityItemBoolType((access & FileSystemRights.FullControl) == FileSystemRights.FullControl);

            // File-specific rights are single bits and use the same any-overlap test as the
            // standard rights.
            item.file_read_data = new EntityItemBoolType((access & FileSystemRights.ReadData) != 0);
            item.file_write_data = new EntityItemBoolType((access & FileSystemRights.WriteData) != 0);
            item.file_append_data = new EntityItemBoolType((access & FileSystemRights.AppendData) != 0);
            item.file_read_ea = new EntityItemBoolType((access & FileSystemRights.ReadExtendedAttributes) != 0);
            item.file_write_ea = new EntityItemBoolType((access & FileSystemRights.WriteExtendedAttributes) != 0);
            item.file_execute = new EntityItemBoolType((access & FileSystemRights.ExecuteFile) != 0);
            item.file_delete_child = new EntityItemBoolType((access & FileSystemRights.DeleteSubdirectoriesAndFiles) != 0);
            item.file_read_attributes = new EntityItemBoolType((access & FileSystemRights.ReadAttributes) != 0);
            item.file_write_attributes = new EntityItemBoolType((access & FileSystemRights.WriteAttributes) != 0);
                                
            // Add the item
            collectedItems.Add(itemid, item);
        }

        /// <summary>
        /// Retrieves all file access rights for specific trustee SIDs
        /// </summary>
        private static System.Security.AccessControl.FileSystemRights GetTrusteeFileAccess(string path, pelsaTro.Common.Trustee trustee)
        {
            // ret gathers allowed rights and denyret denied rights across all matching rules; both
            // start empty, so a trustee with no matching rule gets no rights.
            System.Security.AccessControl.FileSystemRights ret = 0;
            System.Security.AccessControl.FileSystemRights denyret = 0;

            // Include groups
            List<SecurityIdentifier> listSids = new List<SecurityIdentifier>();
            // The trustee's own SID plus the SIDs of its groups, so rights granted to any group it
            // belongs to count toward its effective rights.
            listSids.Add(trustee.Sid);
            foreach (pelsaTro.Common.UserGroup ug in trustee.Groups)
            {
                listSids.Add(ug.Sid);
            }
            
            FileInfo fi = new FileInfo(path);
            FileSecurity filesecurity = fi.GetAccessControl();            
            // Both explicit and inherited rules are read, with identities given as
            // SecurityIdentifier so the cast below holds and Contains compares SIDs.
            foreach (FileSystemAccessRule fsar in filesecurity.GetAccessRules(true, true, typeof(SecurityIdentifier)))
            {
                if (listSids.Contains((SecurityIdentifier)fsar.IdentityReference))
                {
                    if (fsar.AccessControlType == AccessControlType.Allow)
                        ret |= fsar.FileSystemRights;
                    else
                        denyret |= fsar.FileSystemRights;
                }
            }
            // Deny is applied after every rule is seen, regardless of rule order: allow
            // FullControl through a group plus deny WriteData for the user leaves FullControl
            // without WriteData.
            ret &= ~denyret;
            return ret;            
        }
    }
}
