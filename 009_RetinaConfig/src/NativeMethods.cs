/*
 * Declares native PKI entry points for choosing a certificate store, creating a CA, and creating a
 * certificate given a CA name and a certificate name.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace Retina.Config {
    /// <summary>
    ///     P/Invoke API prototypes.
    /// </summary>
    internal class NativeMethods {
        /// <summary>
        /// ANSI marshaling with best-fit mapping off throws on characters the ANSI code page cannot
        /// represent, and SetLastError keeps the Win32 error readable through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("pelsaTroPki.dll", CharSet=CharSet.Ansi, BestFitMapping=false, ThrowOnUnmappableChar=true, SetLastError=true)]
        public static extern int pelsaTroPKISetStore(string store, uint type);

        [DllImport("pelsaTroPki.dll", CharSet=CharSet.Ansi, BestFitMapping=false, ThrowOnUnmappableChar=true, SetLastError=true)]
        public static extern int pelsaTroPKICreateCA(string name);

        [DllImport("pelsaTroPki.dll", CharSet=CharSet.Ansi, BestFitMapping=false, ThrowOnUnmappableChar=true, SetLastError=true)]
        public static extern int pelsaTroPKICreateCert(string CA, string name);

        private NativeMethods() {
        }
    }
}
