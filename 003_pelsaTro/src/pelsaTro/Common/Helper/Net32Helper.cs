using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.Text;
using Common;
using Common.Target;

namespace pelsaTro.Common.Helper
{
    public class Net32Helper
    {
        #region IMPORTS
        [DllImport("Netapi32.dll", EntryPoint = "NetGroupEnum", CharSet = CharSet.Unicode)]
        internal extern static int NetGroupEnum(string servername, int level, out IntPtr bufptr, int prefmaxlen, out int entriesread,
        out int totalentries, ref IntPtr resume_handle);

        [DllImport("Netapi32.dll", EntryPoint = "NetLocalGroupEnum", CharSet = CharSet.Unicode)]
        extern static int NetLocalGroupEnum(string servername, int level, out IntPtr bufptr, int prefmaxlen, out int entriesread,
        out int totalentries, ref IntPtr resume_handle);

        [DllImport("NetAPI32.dll", CharSet = CharSet.Unicode)]
        extern static int NetGroupGetUsers(string servername, string groupname, int level, out IntPtr bufptr, int prefmaxlen,
        out int entriesread, out int totalentries, ref IntPtr ResumeHandle);

        [DllImport("NetAPI32.dll", CharSet = CharSet.Unicode)]
        extern static int NetLocalGroupGetMembers(string servername, string localgroupname, int level, out IntPtr bufptr, int prefmaxlen,
        out int entriesread, out int totalentries, ref IntPtr resume_handle);

        [DllImport("netapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern uint NetUserModalsGet(
            string server, int level, out IntPtr BufPtr);

        [DllImport("Netapi32.dll", SetLastError = true)]
        static extern int NetApiBufferFree(IntPtr Buffer);

        [DllImport("Netapi32.dll", EntryPoint = "NetUserEnum", SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern int NetUserEnum(
            [MarshalAs(UnmanagedType.LPWStr)] string servername,
            int level,
            int filter,
            out IntPtr bufptr,
            int prefmaxlen,
            out int entriesread,
            out int totalentries,
            ref IntPtr resume_handle);

        [DllImport("Netapi32.dll")]
        internal static extern int NetUserGetLocalGroups([MarshalAs(UnmanagedType.LPWStr)] string servername,
                [MarshalAs(UnmanagedType.LPWStr)] string username, int level, int flags, out IntPtr bufptr,
                int prefmaxlen, out int entriesread, out int totalentries);

        #endregion
        #region Constants
        private const int NO_ERROR = 0;

        private const int ERROR_INSUFFICIENT_BUFFER = 122;
        #endregion
        #region STRUCTS
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct USER_MODALS_INFO_3
        {
            public Int32 usrmod3_lockout_duration;
            public Int32 usrmod3_lockout_observation_window;
            public Int32 usrmod3_lockout_threshold;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct USER_MODALS_INFO_0
        {
            public Int32 usrmod0_min_passwd_len;
            public Int32 usrmod0_max_passwd_age;
            public Int32 usrmod0_min_passwd_age;
            public Int32 usrmod0_force_logoff;
            public Int32 usrmod0_password_hist_len;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct USER_INFO_1
        {
            public string usri1_name;
            public string usri1_password;
            public Int32 usri1_password_age;
            public Int32 usri1_priv;
            public string usri1_home_dir;
            public string usri1_comment;
            public Int32 usri1_flags;
            public string usri1_script_path;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct USER_INFO_1003
        {
            public string usri1_password;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct LOCALGROUP_MEMBERS_INFO_1
        {
            public System.IntPtr lgrmi2_sid;
            public Int32 lgrmi2_sidusage;
            public string lgrmi2_name;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct GROUP_INFO_0
        {
            internal string grpi0_name;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct GROUP_INFO_1
        {
            public string grpi1_name;
            public string grpi1_comment;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct GROUP_USERS_INFO_0
        {
            internal String grui0_name;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct LOCALGROUP_USERS_INFO_0
        {
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string name;
        }

        internal struct LOCALGROUP_USERS_INFO_1
        {
            [MarshalAs(UnmanagedType.LPWStr)]
            public string name;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string comment;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SID
        {
            public byte Revision;
            public byte SubAuthorityCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte IdentifierAuthority;
            public uint SubAuthority;

        }

        #endregion

        private Net32Helper()
        {
            // hide contructor
        }
        public static NTAccount[] GetAssignedLocalUserGroups(string machineName, Trustee trustee)
        {
            int entriesread, totalentries;
            IntPtr buffer;
            NTAccount[] localGroups = null;
            int result = NetUserGetLocalGroups(machineName, trustee.Name, 0, 1, out buffer, 1024, out entriesread, out totalentries);
            if (result == 0 && entriesread > 0)
            {
                localGroups = new NTAccount[entriesread + 1];

                LOCALGROUP_USERS_INFO_0[] localGroupUserData = new LOCALGROUP_USERS_INFO_0[entriesread];
                IntPtr current = buffer;
                for (int index = 0; index < entriesread; index++)
                {
                    localGroupUserData[index] = (LOCALGROUP_USERS_INFO_0)Marshal.PtrToStructure(current, typeof(LOCALGROUP_USERS_INFO_0));
                    current = (IntPtr)(current.ToInt64() + Marshal.SizeOf(typeof(LOCALGROUP_USERS_INFO_0)));
                    localGroups[index] = new NTAccount(localGroupUserData[index].name);
                } 
                NetApiBufferFree(buffer);
                localGroups[entriesread] = new NTAccount("Everyone");
           
            }else if(System.Environment.OSVersion.Version >= new Version(5,2) &&
                    trustee.Sid == new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null))
            {
                localGroups = new NTAccount[] { new NTAccount("Everyone") };
            }
            
            return localGroups;
        }

        public static NTAccount GetWellKnownUserAccount(WellKnownSidType wellKnownSid)
        {
            NTAccount account = null;
            try
            {
                SecurityIdentifier sid = new SecurityIdentifier(wellKnownSid, null);
                account = (NTAccount)sid.Translate(typeof(NTAccount));
            }
            catch (IdentityNotMappedException)
            {
                //not a real user
            }
            return account;
        }
        #region GetTrustees
        public static List<User> GetAllUsers(WindowsTarget t)
        {
            IntPtr entriesPtr = IntPtr.Zero;
            int entriesread = 0;
            int totalentries = 0;
            IntPtr resume_handle = IntPtr.Zero;
            int retval = 0;
            Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, "Getting users for " + t.IP); 
            List<User> users = new List<User>();
            do
            {
                retval = NetUserEnum(GetServer(t), 1, 0, out entriesPtr, -1, out entriesread, out totalentries, ref resume_handle);
                if (retval == NO_ERROR || retval == 234)
                {
                    USER_INFO_1 tmp = new USER_INFO_1();
                    IntPtr next = entriesPtr;
                    t.HaveUsers = true;
                    for (int i = 0; i < entriesread; i++)
                    {
                        tmp = (USER_INFO_1)Marshal.PtrToStructure(next, typeof(USER_INFO_1));
                        string name = tmp.usri1_name;
                        string domain;
                        SecurityIdentifier sid;
                        bool isGroup;
                        User user = null;
                        if (LSAPolicy.LookupTrusteeName(t.local ? null : GetServer(t), ref name, out domain, out sid, out isGroup))
                        {
                            user = t.GetTargetUser(sid);
                            if (user == null)
                            {
                                user = new User(tmp.usri1_name, (tmp.usri1_flags & 0x2) == 0, domain, sid);
                                users.Add(user);
                            }
                        }
                        else 
                        {
                            Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, String.Format("Error {0}: Failed to get Sid for {1}.", Marshal.GetLastWin32Error(), name));
                            user = t.GetTargetUser(tmp.usri1_name);
                            if (user == null)
                            {
                                user = new User(tmp.usri1_name, (tmp.usri1_flags & 0x2) == 0, null, null);
                                users.Add(user);
                            }
                        }
                       
                        Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, "\tUser:" + user.Name);
                        next = (IntPtr)(next.ToInt64() + Marshal.SizeOf(typeof(USER_INFO_1)));
                    }
                    NetApiBufferFree(entriesPtr);
                }
                else
                {
                    t.HaveUsers = false;
                    Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, "Error Getting Users " + retval); 
                }
            } while (retval == 234);
            return users;
        }

        public static List<User> GetWellKnownUsers(WindowsTarget target)
        {
            List<User> users = new List<User>();
            Log.writeline(Log.LogArea.LogEngine, TraceLevel.Verbose, "Getting wellknown users"); 
            User user = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.WorldSid, null)) as User;
            if (user != null)
                users.Add(user);
            user = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.CreatorOwnerSid, null)) as User;
            if (user != null)
                users.Add(user);
            user = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.CreatorGroupSid, null)) as User;
            if (user != null)
                users.Add(user);
            user = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.CreatorOwnerServerSid, null)) as User;
            if (user != null)
                users.Add(user);
            user = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.CreatorGroupServerSid, null)) as User;
            if (user != null)
                users.Add(user);
            user = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.DialupSid, null)) as User;
            if (user != null)
                users.Add(user);
            user = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.NetworkSid, null)) as User;
            if (user != null)
                users.Add(user);
            user = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.BatchSid, null)) as User;
            if (user != null)
                users.Add(user);
            user = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.InteractiveSid, null)) as User;
            if (user != null)
                users.Add(user);
            user = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.ServiceSid, null)) as User;
            if (user != null)
                users.Add(user);
            user = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.AnonymousSid, null)) as User;
            if (user != null)
                users.Add(user);
            user = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.ProxySid, null)) as User;
            if (user != null)
                users.Add(user);
            user = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.EnterpriseControllersSid, null)) as User;
            if (user != null)
                users.Add(user);
            user = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null)) as User;
            if (user != null)
                users.Add(user);
            user = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.TerminalServerSid, null)) as User;
            if (user != null)
                users.Add(user);
            user = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null)) as User;
            if (user != null)
                users.Add(user);
            user = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null)) as User;
            if (user != null)
                users.Add(user);
            user = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null)) as User;
            if (user != null)
                users.Add(user);
            Log.writeline(Log.LogArea.LogEngine, TraceLevel.Verbose, "Done getting wellknown users"); 
            return users;
        }

        public static List<UserGroup> GetWellKnownUserGroups(WindowsTarget target)
        {
            List<UserGroup> usergroups = new List<UserGroup>();
            Log.writeline(Log.LogArea.LogEngine, TraceLevel.Verbose, "Getting wellknown usergroups"); 
            UserGroup usergroup = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null)) as UserGroup;
            usergroups.Add(usergroup);
            usergroup = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null)) as UserGroup;
            usergroups.Add(usergroup);
            usergroup = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.BuiltinGuestsSid, null)) as UserGroup;
            usergroups.Add(usergroup);
            usergroup = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.BuiltinPowerUsersSid, null)) as UserGroup;
            usergroups.Add(usergroup);
            usergroup = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.BuiltinBackupOperatorsSid, null)) as UserGroup;
            usergroups.Add(usergroup);
            usergroup = GetTrusteeFromSid(target, new SecurityIdentifier(WellKnownSidType.BuiltinReplicatorSid, null)) as UserGroup;
            usergroups.Add(usergroup);
            Log.writeline(Log.LogArea.LogEngine, TraceLevel.Verbose, "Done getting wellknown usergroups");
            return usergroups;
        }

        private static Trustee GetTrusteeFromSid(WindowsTarget target, SecurityIdentifier sid)
        {
            Log.writeline(Log.LogArea.LogEngine, TraceLevel.Verbose, "GetTrusteeFromSid: " + sid);
            StringBuilder name = new StringBuilder();
            StringBuilder domain = new StringBuilder();
            int cchName = 0;
            int cchDomain = 0;
            LSAPolicy.SID_NAME_USE sidUse = LSAPolicy.SID_NAME_USE.None;
            byte[] byteSid = new byte[sid.BinaryLength];
            sid.GetBinaryForm(byteSid, 0);
            Trustee trustee = null;
            int Errorcode = 0;
            if (!LSAPolicy.LookupAccountSid(target.local ? null : GetServer(target), byteSid, name, ref cchName, domain, ref cchDomain, ref sidUse))
            {
                Errorcode = Marshal.GetLastWin32Error();
                if (Errorcode == ERROR_INSUFFICIENT_BUFFER)
                {
                    name.EnsureCapacity(cchName);
                    domain.EnsureCapacity(cchDomain);
                    Errorcode = 0;
                    if (!LSAPolicy.LookupAccountSid(target.local ? null : GetServer(target), byteSid, name, ref cchName, domain, ref cchDomain, ref sidUse))
                    {
                        Errorcode = Marshal.GetLastWin32Error();
                        Log.writeline(Log.LogArea.LogEngine, TraceLevel.Error, String.Format("Error looking up SID for: {0} {1}", target.IP, sid));
                    }
                    else if (sidUse == LSAPolicy.SID_NAME_USE.SidTypeAlias ||
                             sidUse == LSAPolicy.SID_NAME_USE.SidTypeGroup)
                    {
                        trustee = CreateUserGroup(target, name.ToString(), domain.ToString(), sid);
                    }
                    else
                    {
                        trustee = new User(name.ToString(), true, domain.ToString(), sid);
                    }
                }
            }
            else
            {
                Log.writeline(Log.LogArea.LogEngine, TraceLevel.Warning, "Failed to get account name from sid. " + sid.Value); 
            }
            return trustee;

        }

        public static List<UserGroup> GetAllLocalGroups(WindowsTarget t)
        {
            IntPtr buffer = IntPtr.Zero;
            int entriesread = 0;
            int totalentries = 0;
            IntPtr resume_handle = IntPtr.Zero;
            int retval;
            Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, "Getting Local Groups for " + t.IP);
            List<UserGroup> ugs = new List<UserGroup>();
            try
            {
                retval = NetLocalGroupEnum(GetServer(t), 0, out buffer, -1, out entriesread, out totalentries, ref resume_handle);
                if (retval == 0)
                {
                    LOCALGROUP_USERS_INFO_0 tmp = new LOCALGROUP_USERS_INFO_0();
                    IntPtr next = buffer;
                    t.HaveGroups = true;
                    Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, "Getting Local Groups:Number of Entries: " + entriesread);
                    for (int i = 0; i < entriesread; i++)
                    {
                        tmp = (LOCALGROUP_USERS_INFO_0)Marshal.PtrToStructure(next, typeof(LOCALGROUP_USERS_INFO_0));
                        string name = tmp.name;
                        string domain;
                        SecurityIdentifier sid;
                        bool isgroup;
                        UserGroup ug;
                        if (LSAPolicy.LookupTrusteeName(t.local ? null : GetServer(t), ref name, out domain, out sid, out isgroup))
                        {
                            ug = t.GetTargetGroup(sid);
                            if (ug == null)
                            {
                                ug = CreateUserGroup(t, tmp.name, domain, sid);
                                ugs.Add(ug);
                            }
                        }
                        else
                        {
                            ug = t.GetTargetGroup(tmp.name);
                            if (ug == null)
                            {
                                ug = CreateUserGroup(t, tmp.name, domain, null);
                                ugs.Add(ug);
                            }
                        }
                        Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, "\tGroup:" + ug.Name);
                        next = (IntPtr)(next.ToInt64() + Marshal.SizeOf(typeof(LOCALGROUP_USERS_INFO_0)));
                    }
                }
                else
                {
                    t.HaveGroups = false;
                    Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, "Error Getting Local Groups:" + retval);
                }
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                {
                    NetApiBufferFree(buffer);
                }
            }
            return ugs;
        }

        public static List<UserGroup> GetAllGlobalGroups(WindowsTarget t)
        {
            IntPtr buffer = IntPtr.Zero;
            int entriesread = 0;
            int totalentries = 0;
            IntPtr resume_handle = IntPtr.Zero;
            int retval = 0;
            Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, "Getting Global Groups for " + t.IP);
            List<UserGroup> ugs = new List<UserGroup>();
            try
            {
                retval = NetGroupEnum(GetServer(t), 0, out buffer, -1, out entriesread, out totalentries, ref resume_handle);
                if (retval == 0)
                {
                    GROUP_INFO_0 tmp = new GROUP_INFO_0();
                    IntPtr next = buffer;
                    for (int i = 0; i < entriesread; i++)
                    {
                        tmp = (GROUP_INFO_0)Marshal.PtrToStructure(next, typeof(GROUP_INFO_0));
                        UserGroup ug;
                        string name = tmp.grpi0_name;
                        string domain;
                        SecurityIdentifier sid;
                        bool isgroup;

                        if (LSAPolicy.LookupTrusteeName(t.local ? null : GetServer(t), ref name, out domain, out sid, out isgroup))
                        {
                            ug = t.GetTargetGroup(sid);
                            if (ug == null)
                            {
                                ug = CreateUserGroup(t, tmp.grpi0_name, domain, sid);
                                ugs.Add(ug);
                            }
                        }
                        else
                        {
                            ug = t.GetTargetGroup(tmp.grpi0_name);
                            if (ug == null)
                            {
                                ug = CreateUserGroup(t, tmp.grpi0_name, domain, null);
                                ugs.Add(ug);
                            }
                        }
                        next = (IntPtr)(next.ToInt64() + Marshal.SizeOf(typeof(GROUP_INFO_0)));
                    }
                }
                else
                {
                    Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, "Error Getting Global Groups:" + retval);
                }
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                {
                    NetApiBufferFree(buffer);
                }
            }
            return ugs;
        }
        #endregion
        #region Handling Group and User Indirection
        public static void ResolveGroupMembers(WindowsTarget t, UserGroup group)
        {
            if (group == null) return;
            foreach (Trustee trustee in group.users)
            {
                if (!trustee.Groups.Contains(group))
                    trustee.Groups.Add(group);
            }
                     
        }

        private static bool ExpandGlobalGroupMembers(WindowsTarget t, UserGroup group)
        {
            int entriesread = 0;
            int totalentries = 0;
            IntPtr resume_handle = IntPtr.Zero;
            IntPtr buffer = IntPtr.Zero;
            int retval = 0;
            Log.writeline(Log.LogArea.LogEngine, TraceLevel.Error, "\tExpand Global Group Members:" + group.Name);
            bool result = false;
            try
            {
                retval = NetGroupGetUsers(GetServer(t), group.Name, 0, out buffer, -1, out entriesread, out totalentries, ref resume_handle);
                if (retval == 0)
                {
                    result = true;
                    if (entriesread > 0)
                    {
                        IntPtr current = buffer;
                        for (int index = 0; index < entriesread; index++)
                        {
                            GROUP_USERS_INFO_0 groupUsersSlot = (GROUP_USERS_INFO_0)Marshal.PtrToStructure(current, typeof(GROUP_USERS_INFO_0));
                            current = (IntPtr)(current.ToInt64() + Marshal.SizeOf(typeof(GROUP_USERS_INFO_0)));
                            User user = t.GetTargetUser(groupUsersSlot.grui0_name);
                            if (user != null)
                            {
                                Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, "\t\tGot user " + user.Name);
                            }
                            else
                            {
                                string name = groupUsersSlot.grui0_name;
                                string domain;
                                SecurityIdentifier sid;
                                bool isGroup;
                                if (LSAPolicy.LookupTrusteeName(t.local ? null : GetServer(t), ref name, out domain, out sid, out isGroup))
                                {
                                    user = new User(groupUsersSlot.grui0_name, true, domain, sid);
                                }
                                else
                                {
                                    user = new User(groupUsersSlot.grui0_name, true, null, null);
                                }
                                t.Users.Add(user);
                            }
                            group.users.Add(user);
                        }
                    }
                }
                else
                {
                    Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, "Error Enumerating Group:" + retval);
                }
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                {
                    NetApiBufferFree(buffer);
                }
            }
            Log.writeline(Log.LogArea.LogEngine, TraceLevel.Error, "\t~Expand Global Group Members result " + result);
            return result;
        }

        private static bool ExpandLocalGroupMembers(WindowsTarget t, UserGroup group)
        {
            int entriesread = 0;
            int totalentries = 0;
            IntPtr resume_handle = IntPtr.Zero;
            IntPtr buffer = IntPtr.Zero;
            int retval = 0;
            Log.writeline(Log.LogArea.LogEngine, TraceLevel.Error, "\tExpand Local Group Members:" + group.Name);
            bool result = false;
            try
            {
                retval = NetLocalGroupGetMembers(GetServer(t), group.Name, 1, out buffer, -1, out entriesread, out totalentries, ref resume_handle);
                if (retval == 0)
                {
                    result = true;
                    Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, String.Format("ExpandLocalGroupMembers({0}): No. of entries({1})", group.Name, entriesread));
                    if (entriesread > 0)
                    {
                        IntPtr current = buffer;
                        for (int index = 0; index < entriesread; index++)
                        {
                            LOCALGROUP_MEMBERS_INFO_1 localGroupMemberSlot = (LOCALGROUP_MEMBERS_INFO_1)Marshal.PtrToStructure(current, typeof(LOCALGROUP_MEMBERS_INFO_1));
                            current = (IntPtr)(current.ToInt64() + Marshal.SizeOf(typeof(LOCALGROUP_MEMBERS_INFO_1)));
                            User user = t.GetTargetUser(localGroupMemberSlot.lgrmi2_name);
                            Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, String.Format("ExpandLocalGroupMembers({0}): Getting existing Member User{1}", group.Name, localGroupMemberSlot.lgrmi2_name));
                            if (user != null)
                            {
                                Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, "\t\tGot user " + user.Name);
                                group.users.Add(user);
                            }
                            else
                            {
                                Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, String.Format("ExpandLocalGroupMembers({0}): Getting existing Member Group{1}", group.Name, localGroupMemberSlot.lgrmi2_name));
                                UserGroup ug = t.GetTargetGroup(localGroupMemberSlot.lgrmi2_name);
                                if (ug != null)
                                {
                                    group.Groups.Add(ug);
                                    Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, "\t\tGot group " + ug.Name);
                                }
                                else
                                {
                                    Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, String.Format("ExpandLocalGroupMembers({0}): Getting 'NEW' Member Group{1}", group.Name, localGroupMemberSlot.lgrmi2_name));
                                    string groupname = localGroupMemberSlot.lgrmi2_name;
                                    if (!String.Equals(groupname, group.Name, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        string domain;
                                        SecurityIdentifier sid;
                                        bool isgroup;
                                        Trustee trustee;
                                        if (LSAPolicy.LookupTrusteeName(t.local ? null : GetServer(t), ref groupname, out domain, out sid, out isgroup))
                                        {
                                            if (isgroup)
                                            {
                                                trustee = CreateUserGroup(t, localGroupMemberSlot.lgrmi2_name, domain, sid);
                                                group.Groups.Add((UserGroup)trustee);
                                                t.Groups.Add((UserGroup)trustee);
                                            }
                                            else
                                            {
                                                trustee = new User(localGroupMemberSlot.lgrmi2_name, true, domain, sid);
                                                group.users.Add((User)trustee);
                                                t.Users.Add((User)trustee);
                                            }

                                        }
                                        else
                                        {
                                            trustee = new User(localGroupMemberSlot.lgrmi2_name, true, null, null);
                                            group.users.Add((User)trustee);
                                            t.Users.Add((User)trustee);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, "Error Enumerating Group:" + retval);
                }
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                {
                    NetApiBufferFree(buffer);
                }
            }
            Log.writeline(Log.LogArea.LogEngine, TraceLevel.Error, "\t~Expand Local Group Members result " + result);
            return result;
        }
        #endregion
        #region General Helper methods
        public static USER_MODALS_INFO_0 GetUserModalsInfo0(WindowsTarget t)
        {
            USER_MODALS_INFO_0 info;
            info = new USER_MODALS_INFO_0();
            IntPtr data = new IntPtr();
            // Call the function.
            uint success = NetUserModalsGet(GetServer(t), 0, out data);
            if (success == 0)
            {
                info = (USER_MODALS_INFO_0)Marshal.PtrToStructure(data,
                    typeof(USER_MODALS_INFO_0));
            }

            if (data != IntPtr.Zero)
            {
                NetApiBufferFree(data);
                data = IntPtr.Zero;
            }
            return info;
        }

        public static UserGroup CreateUserGroup(WindowsTarget t, string name, string domain, SecurityIdentifier sid)
        {
            UserGroup ug = new UserGroup(name, domain, sid);
            if (!ExpandLocalGroupMembers(t, ug))
                ExpandGlobalGroupMembers(t, ug);
            return ug;
        }
        /// <summary>
        /// Prepends "\\" and the server name of the given target for pinvoke calls
        /// </summary>
        /// <param name="t">The Target object for which we are getting the name</param>
        /// <returns></returns>
        public static string GetServer(Target t)
        {
            if (t.IPv6)
                return String.Format(@"\\{0}.ipv6-literal.net", t.IP.Replace(':', '-').Replace('%', 's'));
            return @"\\" + (t.local ? Environment.MachineName : t.IP);
        }
        public static USER_MODALS_INFO_3 GetUserModalsInfo3(WindowsTarget t)
        {
            USER_MODALS_INFO_3 info;
            info = new USER_MODALS_INFO_3();

            IntPtr data;
            // Call the function.
            uint success = NetUserModalsGet(GetServer(t), 3, out data);
            if (success == 0)
            {
                info = (USER_MODALS_INFO_3)Marshal.PtrToStructure(
                    data, typeof(USER_MODALS_INFO_3));
            }

            NetApiBufferFree(data);
            data = IntPtr.Zero;
            return info;
        }

        #endregion

    }
}
