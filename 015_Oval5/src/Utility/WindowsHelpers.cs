using System.Runtime.InteropServices;
using pelsaTro.Common;

namespace Oval5
{
    /// <summary>
    /// Runs the calling thread as the scan account (the token the engine handed over, RetinaDetails.iu)
    /// while a collector reads a remote Windows target's LSA policy.
    /// </summary>
    public static class PrivilegedProxyFactory
    {
        public static void Impersonate()
        {
            RetinaDetails.iu.Impersonate();
        }

        public static void Revert()
        {
            RetinaDetails.iu.Revert();
        }
    }

    /// <summary>
    /// Runs the calling thread as the scan account while a collector reads a remote Windows target's files.
    /// </summary>
    public static class WindowsImpersonate
    {
        public static void Impersonate()
        {
            RetinaDetails.iu.Impersonate();
        }

        public static void Revert()
        {
            RetinaDetails.iu.Revert();
        }
    }

    internal static class NativeMethods
    {
        /// <summary>
        /// imagehlp's checksum of a PE file; 0 (CHECKSUM_SUCCESS) when it was read.
        /// </summary>
        [DllImport("imagehlp.dll", EntryPoint = "MapFileAndCheckSumW", CharSet = CharSet.Unicode)]
        public static extern int MapFileAndCheckSum(string filename, ref int headerSum, ref int checkSum);
    }
}
