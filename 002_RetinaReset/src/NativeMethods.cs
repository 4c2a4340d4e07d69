/*
 * Declares the native entry points: the cleanup export, which takes flag bits, and the kernel32
 * loader used to preload its DLL.
 */
using System;
using System.Runtime.InteropServices;

namespace RetinaReset
{
    internal sealed class NativeMethods
    {
        [DllImport("retrpc_c.dll", CharSet = CharSet.Ansi)]
        internal static extern int RetClean_t(RetinaClean Flags);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr LoadLibrary(string fileName);

        private NativeMethods() { }  
    }
}
