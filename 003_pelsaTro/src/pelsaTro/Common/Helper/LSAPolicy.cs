using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace pelsaTro.Common.Helper
{
    /// <summary>
    /// A policy handle on a machine's Local Security Authority (advapi32.dll): private data (the
    /// stored scan credentials), account names and SIDs, account rights and the audit policy.
    /// </summary>
    public class LSAPolicy : IDisposable
    {
        #region IMPORTS
        [DllImport("advapi32.dll", PreserveSig = true)]
        private static extern uint LsaOpenPolicy(ref LSA_UNICODE_STRING SystemName, ref LSA_OBJECT_ATTRIBUTES ObjectAttributes,
            int DesiredAccess, out IntPtr PolicyHandle);

        [DllImport("advapi32.dll")]
        private static extern uint LsaRetrievePrivateData(IntPtr PolicyHandle, ref LSA_UNICODE_STRING KeyName, out IntPtr PrivateData);

        [DllImport("advapi32.dll")]
        private static extern uint LsaQueryInformationPolicy(IntPtr PolicyHandle, int InformationClass, out IntPtr Buffer);

        [DllImport("advapi32.dll")]
        private static extern uint LsaEnumerateAccountRights(IntPtr PolicyHandle, byte[] AccountSid, out IntPtr UserRights, out uint CountOfRights);

        [DllImport("advapi32.dll")]
        private static extern uint LsaFreeMemory(IntPtr Buffer);

        [DllImport("advapi32.dll")]
        private static extern uint LsaClose(IntPtr ObjectHandle);

        [DllImport("advapi32.dll")]
        private static extern int LsaNtStatusToWinError(uint Status);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LookupAccountName(string lpSystemName, string lpAccountName, byte[] Sid, ref int cbSid,
            StringBuilder ReferencedDomainName, ref int cchReferencedDomainName, out SID_NAME_USE peUse);

        /// <summary>Fails with ERROR_INSUFFICIENT_BUFFER (122) and the needed sizes when the buffers are too small.</summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool LookupAccountSid(string lpSystemName, byte[] Sid, StringBuilder lpName, ref int cchName,
            StringBuilder ReferencedDomainName, ref int cchReferencedDomainName, ref SID_NAME_USE peUse);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool AuditEnumerateSubCategories(IntPtr pAuditCategoryGuid, bool bRetrieveAllSubCategories,
            out IntPtr ppAuditSubCategoriesArray, out uint pCountReturned);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool AuditQuerySystemPolicy(IntPtr pSubCategoryGuids, uint PolicyCount, out IntPtr ppAuditPolicy);

        [DllImport("advapi32.dll")]
        private static extern void AuditFree(IntPtr Buffer);
        #endregion

        #region STRUCTS
        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_OBJECT_ATTRIBUTES
        {
            public int Length;
            public IntPtr RootDirectory;
            public IntPtr ObjectName;
            public int Attributes;
            public IntPtr SecurityDescriptor;
            public IntPtr SecurityQualityOfService;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct POLICY_AUDIT_EVENTS_INFO
        {
            [MarshalAs(UnmanagedType.U1)]
            public bool AuditingMode;
            public IntPtr EventAuditingOptions;
            public int MaximumAuditEventCount;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct AUDIT_POLICY_INFORMATION
        {
            public Guid AuditSubCategoryGuid;
            public int AuditingInformation;
            public Guid AuditCategoryGuid;
        }
        #endregion

        public enum SID_NAME_USE
        {
            None = 0,
            SidTypeUser,
            SidTypeGroup,
            SidTypeDomain,
            SidTypeAlias,
            SidTypeWellKnownGroup,
            SidTypeDeletedAccount,
            SidTypeInvalid,
            SidTypeUnknown,
            SidTypeComputer,
            SidTypeLabel
        }

        /// <summary>The audit event categories, in the order of the policy's options.</summary>
        public enum PEOenum
        {
            System = 0,
            Logon,
            ObjectAccess,
            PrivilegeUse,
            DetailedTracking,
            PolicyChange,
            AccountManagement,
            DirectoryServiceAccess,
            AccountLogon
        }

        /// <summary>An audit setting: bit 1 audits success, bit 2 failure.</summary>
        public enum PEOValsenum
        {
            AUDIT_NONE = 0,
            AUDIT_SUCCESS = 1,
            AUDIT_FAILURE = 2,
            AUDIT_SUCCESS_FAILURE = 3
        }

        private const int POLICY_VIEW_LOCAL_INFORMATION = 0x1;
        private const int POLICY_VIEW_AUDIT_INFORMATION = 0x2;
        private const int POLICY_GET_PRIVATE_INFORMATION = 0x4;
        private const int POLICY_LOOKUP_NAMES = 0x800;
        private const int PolicyAuditEventsInformation = 2;
        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        private IntPtr _handle = IntPtr.Zero;

        public LSAPolicy()
            : this(null)
        {
        }

        public LSAPolicy(string server)
        {
            _handle = Open(server, POLICY_VIEW_LOCAL_INFORMATION | POLICY_VIEW_AUDIT_INFORMATION |
                                   POLICY_GET_PRIVATE_INFORMATION | POLICY_LOOKUP_NAMES);
        }

        /// <summary>
        /// The policy of a remote server; the caller runs impersonated as the account named, whose
        /// session the connection uses.
        /// </summary>
        public LSAPolicy(string server, string user, string pw)
            : this(server)
        {
        }

        private static IntPtr Open(string server, int access)
        {
            LSA_OBJECT_ATTRIBUTES attributes = new LSA_OBJECT_ATTRIBUTES();
            LSA_UNICODE_STRING system = new LSA_UNICODE_STRING();
            if (!string.IsNullOrEmpty(server))
            {
                system.SetTo(server);
            }
            IntPtr handle;
            uint status = LsaOpenPolicy(ref system, ref attributes, access, out handle);
            system.Clean();
            if (status != 0)
            {
                Log.writeline(Log.LogArea.LogEngine, TraceLevel.Error, String.Format("LsaOpenPolicy({0}) failed: {1}", server, LsaNtStatusToWinError(status)));
                return IntPtr.Zero;
            }
            return handle;
        }

        /// <summary>
        /// The private data stored under the key, or null when there is none or it can't be read.
        /// </summary>
        public string RetrievePrivateData(string key)
        {
            if (_handle == IntPtr.Zero)
            {
                return null;
            }
            LSA_UNICODE_STRING keyName = new LSA_UNICODE_STRING();
            keyName.SetTo(key);
            IntPtr data;
            uint status = LsaRetrievePrivateData(_handle, ref keyName, out data);
            keyName.Clean();
            if (status != 0)
            {
                Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, String.Format("No private data {0}: {1}", key, LsaNtStatusToWinError(status)));
                return null;
            }
            LSA_UNICODE_STRING value = (LSA_UNICODE_STRING)Marshal.PtrToStructure(data, typeof(LSA_UNICODE_STRING));
            string s = value.ToString();
            LsaFreeMemory(data);
            return s;
        }

        /// <summary>
        /// The audit setting of each category (PEOenum order); empty when the policy can't be read.
        /// </summary>
        public PEOValsenum[] QueryAuditInformationPolicy()
        {
            IntPtr buffer;
            if (_handle == IntPtr.Zero || LsaQueryInformationPolicy(_handle, PolicyAuditEventsInformation, out buffer) != 0)
            {
                return new PEOValsenum[0];
            }
            POLICY_AUDIT_EVENTS_INFO info = (POLICY_AUDIT_EVENTS_INFO)Marshal.PtrToStructure(buffer, typeof(POLICY_AUDIT_EVENTS_INFO));
            PEOValsenum[] values = new PEOValsenum[info.MaximumAuditEventCount];
            for (int i = 0; i < values.Length; i++)
            {
                int options = Marshal.ReadInt32(info.EventAuditingOptions, i * 4);
                values[i] = info.AuditingMode ? (PEOValsenum)(options & 3) : PEOValsenum.AUDIT_NONE;
            }
            LsaFreeMemory(buffer);
            return values;
        }

        /// <summary>
        /// The audit setting of each subcategory, keyed by its OVAL name (Lookup).
        /// </summary>
        public Dictionary<string, PEOValsenum> GetAuditPolicySubCategories()
        {
            Dictionary<string, PEOValsenum> result = new Dictionary<string, PEOValsenum>();
            IntPtr guids, policies;
            uint count;
            if (!AuditEnumerateSubCategories(IntPtr.Zero, true, out guids, out count))
            {
                Log.writeline(Log.LogArea.LogEngine, TraceLevel.Error, "AuditEnumerateSubCategories failed: " + Marshal.GetLastWin32Error());
                return result;
            }
            if (AuditQuerySystemPolicy(guids, count, out policies))
            {
                int size = Marshal.SizeOf(typeof(AUDIT_POLICY_INFORMATION));
                for (int i = 0; i < count; i++)
                {
                    AUDIT_POLICY_INFORMATION api = (AUDIT_POLICY_INFORMATION)Marshal.PtrToStructure(
                        new IntPtr(policies.ToInt64() + i * size), typeof(AUDIT_POLICY_INFORMATION));
                    string name = Lookup.GetCategoryEntityName(api.AuditSubCategoryGuid);
                    if (name != null)
                    {
                        result[name] = (PEOValsenum)(api.AuditingInformation & 3);
                    }
                }
                AuditFree(policies);
            }
            AuditFree(guids);
            return result;
        }

        /// <summary>
        /// Name to SID on the server (null: this machine). False when the name is unknown.
        /// </summary>
        public static bool LookupTrusteeName(string server, ref string name, out string domain, out SecurityIdentifier sid, out bool isGroup)
        {
            domain = null;
            sid = null;
            isGroup = false;
            int cbSid = 0;
            int cchDomain = 0;
            SID_NAME_USE use;
            StringBuilder domainName = new StringBuilder();
            if (!LookupAccountName(server, name, null, ref cbSid, domainName, ref cchDomain, out use) &&
                Marshal.GetLastWin32Error() != ERROR_INSUFFICIENT_BUFFER)
            {
                return false;
            }
            byte[] sidBytes = new byte[cbSid];
            domainName.EnsureCapacity(cchDomain);
            if (!LookupAccountName(server, name, sidBytes, ref cbSid, domainName, ref cchDomain, out use))
            {
                return false;
            }
            domain = domainName.ToString();
            sid = new SecurityIdentifier(sidBytes, 0);
            isGroup = (use == SID_NAME_USE.SidTypeGroup || use == SID_NAME_USE.SidTypeAlias || use == SID_NAME_USE.SidTypeWellKnownGroup);
            return true;
        }

        /// <summary>
        /// The rights (privileges and logon rights) granted to the trustee on the server; returns 0
        /// on success, else the LSA status.
        /// </summary>
        public static long GetAccountRights(string server, Trustee trustee, ref List<string> rights)
        {
            if (trustee.Sid == null)
            {
                return -1;
            }
            IntPtr handle = Open(server, POLICY_LOOKUP_NAMES);
            if (handle == IntPtr.Zero)
            {
                return -1;
            }
            byte[] sid = new byte[trustee.Sid.BinaryLength];
            trustee.Sid.GetBinaryForm(sid, 0);
            IntPtr buffer;
            uint count;
            uint status = LsaEnumerateAccountRights(handle, sid, out buffer, out count);
            if (status == 0)
            {
                int size = Marshal.SizeOf(typeof(LSA_UNICODE_STRING));
                for (int i = 0; i < count; i++)
                {
                    LSA_UNICODE_STRING right = (LSA_UNICODE_STRING)Marshal.PtrToStructure(
                        new IntPtr(buffer.ToInt64() + i * size), typeof(LSA_UNICODE_STRING));
                    rights.Add(right.ToString());
                }
                LsaFreeMemory(buffer);
            }
            LsaClose(handle);
            return status;
        }

        public void Dispose()
        {
            if (_handle != IntPtr.Zero)
            {
                LsaClose(_handle);
                _handle = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }

        ~LSAPolicy()
        {
            if (_handle != IntPtr.Zero)
            {
                LsaClose(_handle);
            }
        }
    }
}
