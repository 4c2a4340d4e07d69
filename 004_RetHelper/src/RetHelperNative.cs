using System;
using System.Runtime.InteropServices;

namespace RetHelper
{
    // The native half of RetHelper and ImpersonatedUser: the scanner engine's calls (retrpc_c.dll)
    // and the Windows impersonation calls (advapi32.dll).
    public partial class RetHelper
    {
        [DllImport("../scanner/retrpc_c.dll", EntryPoint = "RetExtServerMessage", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe uint InternalExtServerMessage(byte* ip, byte* job, byte* message);

        [DllImport("../scanner/retrpc_c.dll", EntryPoint = "RetIsValidScanWindow", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int InternalIsValidScanWindow(string scanRequestPath);

        /// <summary>
        /// Asks the engine whether the scan request's scan window is open now.
        /// </summary>
        public static ScanWindowAction IsValidScanWindow(string scanRequestPath)
        {
            return (ScanWindowAction)InternalIsValidScanWindow(scanRequestPath);
        }
    }

    public partial class ImpersonatedUser
    {
        [DllImport("../scanner/retrpc_c.dll", EntryPoint = "RetGetUserToken", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void* GetRetUserToken();

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool ImpersonateLoggedOnUser(IntPtr hToken);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool RevertToSelf();

        /// <summary>
        /// Runs the calling thread as the scan account whose token the engine handed over.
        /// </summary>
        public unsafe bool Impersonate()
        {
            return ImpersonateLoggedOnUser((IntPtr)token);
        }

        public void Revert()
        {
            RevertToSelf();
        }
    }
}
