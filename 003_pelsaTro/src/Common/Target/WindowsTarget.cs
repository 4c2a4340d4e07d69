/*
 * Models a Windows scan target and gathers its accounts and system facts. Init fills the user and
 * group lists through Net32Helper and then resolves each group's members.
 * GetTargetSystemInformation first collects network adapters over WMI, then reads OS, service
 * pack, architecture and Internet Explorer details from the registry, impersonating for remote
 * targets. The lookup methods scan those lists in insertion order and return the first match or
 * null. Dispose passes the target to MPR.CloseIPC.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using pelsaTro.Common;
using System.Security.Principal;
using pelsaTro.Common.Helper;

namespace Common.Target
{
    public class WindowsTarget : Target
    {
        #region " Variables "
        private List<UserGroup> _groups = new List<UserGroup>();
        private List<User> _users = new List<User>();
        public bool HaveGroups = false;
        public bool HaveUsers = false;
        public bool HaveIPC = false;
        /// <summary>
        /// Registry handles keyed by hive; the setter replaces the whole dictionary.
        /// </summary>
        private Dictionary<RegistryHive, RegistryHolder> _hivekey = new Dictionary<RegistryHive, RegistryHolder>();
        #endregion
        #region " Properties "
        public WindowsTarget()
            : base()
        {
            // Windows paths use a backslash, and the user and group lists start empty until
            // GatherTargetInformation appends to them.
            _pathSeparator = "\\";
        }
        public List<User> Users
        {
            get { return _users; }
        }
        public List<UserGroup> Groups
        {
            get { return _groups; }
        }
        public Dictionary<RegistryHive, RegistryHolder> hivekey
        {
            get { return _hivekey; }
            set { _hivekey = value; }
        }
        #endregion
        #region " Methods "
        /// <summary>
        /// Performs a linear scan with String.Equals, which is ordinal and case-sensitive, so
        /// "Administrator" does not match "administrator". The first match wins, so when a
        /// well-known and an enumerated account share a name, the well-known one is returned
        /// because it was added first.
        /// </summary>
        public User GetTargetUser(string username)
        {
            foreach (User u in _users)
            {
                if (u.Name.Equals(username))
                {
                    return u;
                }
            }

            return null;
        }

        /// <summary>
        /// SecurityIdentifier's == operator compares SID values rather than references, and users
        /// without a SID are skipped.
        /// </summary>
        public User GetTargetUser(SecurityIdentifier sid)
        {
            foreach (User u in _users)
            {
                if (u.Sid != null && u.Sid == sid)
                {
                    return u;
                }
            }
            return null;
        }

        /// <summary>
        /// Skips null entries in the group list; the name match is ordinal and case-sensitive, as
        /// in GetTargetUser.
        /// </summary>
        public UserGroup GetTargetGroup(string groupName)
        {
            foreach (UserGroup ug in _groups)
            {
                if (ug != null && ug.Name.Equals(groupName))
                {
                    return ug;
                }
            }
            return null;
        }

        /// <summary>
        /// Works like the name lookup but matches on SID value, and returns null when no group
        /// matches.
        /// </summary>
        public UserGroup GetTargetGroup(SecurityIdentifier sid)
        {
            foreach (UserGroup ug in _groups)
            {
                if (ug != null && ug.Sid != null && ug.Sid == sid)
                {
                    return ug;
                }
            }
            return null;
        }
        #endregion
        #region " Extensions "
        /// <summary>
        /// These are thin wrappers over System.IO.Path, so they follow the running platform's
        /// separator rules rather than _pathSeparator.
        /// </summary>
        public string PathCombine(string path1, string path2)
        {
            return System.IO.Path.Combine(path1, path2);
        }
        /// <summary>
        /// For C:\dir\file.txt the pair is (C:\dir, file.txt); a path ending in a separator gives
        /// an empty file name.
        /// </summary>
        public Pair<string, string> PathSplit(string path)
        {
            return new Pair<string,string>(System.IO.Path.GetDirectoryName(path), System.IO.Path.GetFileName(path));
        }
        #endregion

        #region " Parent Interface "
        public override void Dispose()
        {
            MPR.CloseIPC(this);
        }
        /// <summary>
        /// Each call appends to the lists, so a second call adds duplicate entries. Member
        /// resolution starts only after all three group sources are loaded, so well-known, local
        /// and global groups all get resolved.
        /// </summary>
        public override void GatherTargetInformation()
        {
            this._users.AddRange(Net32Helper.GetWellKnownUsers(this));
            this._users.AddRange(Net32Helper.GetAllUsers(this));
            this._groups.AddRange(Net32Helper.GetWellKnownUserGroups(this));
            this._groups.AddRange(Net32Helper.GetAllLocalGroups(this));
            this._groups.AddRange(Net32Helper.GetAllGlobalGroups(this));
            foreach (UserGroup grp in _groups)
            {
                Net32Helper.ResolveGroupMembers(this, grp);
            }
        }

        public override void GetTargetSystemInformation()
        {
            // Interfaces are gathered outside the try block because GetTargetNetworkInterfaces
            // catches and logs its own errors.
            GetTargetNetworkInterfaces();
            try
            {
                string server = Net32Helper.GetServer(this);

                this._targetSystemInformation.primary_host_name = getHostName();
                // For a local scan the server name is blanked before the registry is opened. A
                // host name that came back equal to the IP is replaced with this machine's name.
                if (local == true)
                {
                    server = string.Empty;
                    if (IP == this._targetSystemInformation.primary_host_name)
                        this._targetSystemInformation.primary_host_name = System.Environment.MachineName;
                }
                else
                {
                    // Remote registry reads run under the impersonated identity, which the finally
                    // block reverts.
                    pelsaTro.Common.RetinaDetails.iu.Impersonate();
                }

                #region " Get OS, SP and Internet Explore Information "
                using (RegistryKey64 hrkCurrentMachine = RegistryKey64.OpenRemoteBaseKey(RegistryHive.LocalMachine, server))
                {

                    using (RegistryKey64 hrkOS = hrkCurrentMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", false))
                    {
                        if (hrkOS != null)
                        {
                            this._targetSystemInformation.ServicePack = hrkOS.GetValue("CSDVersion") as string;
                            // Joins product name and service pack with a space, and CurrentVersion
                            // and CurrentBuildNumber with a dot. For example, 6.1 and 7601 give
                            // os_version 6.1.7601. If CSDVersion is absent, os_name ends with a
                            // trailing space.
                            this._targetSystemInformation.os_name = string.Format("{0} {1}", hrkOS.GetValue("ProductName"), this._targetSystemInformation.ServicePack);
                            this._targetSystemInformation.os_version = string.Format("{0}.{1}", hrkOS.GetValue("CurrentVersion"), hrkOS.GetValue("CurrentBuildNumber"));
                            hrkOS.Close();
                        }
                    }

                    using (RegistryKey64 hrkOSNew = hrkCurrentMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows NT\CurrentVersion", false))
                    {
                        // Architecture is inferred from whether the Wow6432Node key exists, which
                        // it does only on 64-bit Windows: present means AMD64, absent means
                        // INTEL32.
                        if (hrkOSNew == null)
                            this._targetSystemInformation.architecture = "INTEL32";
                        else
                        {
                            this._targetSystemInformation.architecture = "AMD64";
                            hrkOSNew.Close();
                        }
                    }

                    using (RegistryKey64 hrkIE = hrkCurrentMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer", false))
                    {
                        if (hrkIE != null)
                        {
                            // Version parses a dotted string such as 11.0.9600.0. A missing or
                            // non-numeric value throws, and since only IOException and
                            // SecurityException are caught below, such an exception leaves the
                            // method after the finally block runs.
                            this._targetSystemInformation.InternetExplorerVersion = new Version(hrkIE.GetValue("Version") as string);
                            hrkIE.Close();
                        }
                    }
                    hrkCurrentMachine.Close();
                }
                #endregion
            }
            catch (System.IO.IOException e)
            {
                pelsaTro.Common.Log.writeline(pelsaTro.Common.Log.LogArea.LogExecption, System.Diagnostics.TraceLevel.Error, e.ToString());
            }
            catch (System.Security.SecurityException se)
            {
                pelsaTro.Common.Log.writeline(pelsaTro.Common.Log.LogArea.LogExecption, System.Diagnostics.TraceLevel.Error, se.ToString());
            }
            finally
            {
                RetinaDetails.iu.Revert();
            }
        }
        #region Retina Network Security Scanner - Network Security Sanner 5 Changes - WMI interface for pulling network card information.
        public override void GetTargetNetworkInterfaces()
        {

            try
            {
                System.Management.ManagementScope scope = null;

                System.Management.ConnectionOptions options = new System.Management.ConnectionOptions();
                // Remote WMI connects to \\IP\root\cimv2 with the target's credentials. The local
                // scope leaves the credentials unset, because WMI rejects explicit credentials on
                // local connections.
                if (!local)
                {
                    options.Username = this.Username;
                    options.Password = this.Password;
                    scope = new System.Management.ManagementScope(string.Format(@"\\{0}\root\cimv2", IP), options);
                }
                else
                {
                    scope = new System.Management.ManagementScope(@"\root\CIMV2", options);
                }

                System.Management.ObjectQuery query = new System.Management.SelectQuery("SELECT * FROM Win32_NetworkAdapterConfiguration");
                using (System.Management.ManagementObjectSearcher obj = new System.Management.ManagementObjectSearcher(scope, query))
                {
                    using (System.Management.ManagementObjectCollection coll = obj.Get())
                    {
                        foreach (System.Management.ManagementObject rs in coll)
                        {
                            // Skips adapters with no IPAddress value and records only ips[0], so
                            // an adapter with several addresses yields a single entry.
                            if (rs["IPAddress"] != null)
                            {
                                string[] ips = (string[])rs["IPAddress"];
                                if (ips != null && ips.Length > 0)
                                {
                                    SystemInterface si = new SystemInterface();
                                    si.ip_address = ips[0];
                                    si.interface_name = (string)rs["Caption"];
                                    si.mac_address = (string)rs["MACAddress"];
                                    this._targetSystemInformation.SystemInterfaces.Add(si);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, such as access denied or an unreachable host, is logged as a
                // warning and keeps whatever interfaces were added before it.
                Log.writeline(Euler.Flog.LoggedLevel.Warning, 1, string.Format("Error retrieving network interface information for {0}. {1}", IP, e.Message));
            }
        }
        #endregion
        /// <summary>
        /// Init collects only users and groups; system information comes from a separate call to
        /// GetTargetSystemInformation.
        /// </summary>
        public override void Init()
        {
            GatherTargetInformation();
        }

        #endregion
    }
}
