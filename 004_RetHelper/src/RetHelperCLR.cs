using System;

namespace RetHelper
{
    public partial class RetHelper
    {
        public enum ScanWindowAction
        {
            Continue = 0,
            Pause = 1,
            Abort = 2
        }

        /// <summary>
        /// Copies each string into unmanaged ANSI memory, passes the three byte pointers to
        /// InternalExtServerMessage and returns its result unchanged.
        /// </summary>
        public unsafe static uint ExtServerMessage(String IP, String Job, String Message)
        {
            unsafe
            {
                // StringToHGlobalAnsi allocates a new unmanaged buffer that must be released with
                // FreeHGlobal, as the finally block does.
                IntPtr pIP = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(IP);
                byte* pIP2 = (byte*)pIP.ToPointer();

                IntPtr pJob = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(Job);
                byte* pJob2 = (byte*)pJob.ToPointer();

                IntPtr pMessage = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(Message);
                byte* pMessage2 = (byte*)pMessage.ToPointer();

                try
                {
                    return (InternalExtServerMessage(pIP2, pJob2, pMessage2));
                }
                finally
                {
                    // The frees run whether the call returns or throws, so the pointers are valid
                    // only for the duration of that call.
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(pIP);
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(pJob);
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(pMessage);
                }
            }
        }


        private static uint GetV3License(uint dwAccessKey)
        {
            // Keeps only the low 16 bits of the key, for example 0x12345678 gives 0x5678.
            return (dwAccessKey & 0xFFFF);
        }

        public RetHelper()
        {
        }

    }

    public partial class ImpersonatedUser
    {
        /// <summary>
        /// Holds the raw pointer that the constructor gets from GetRetUserToken.
        /// </summary>
        public unsafe void* token;

        public unsafe ImpersonatedUser()
        {
            token = GetRetUserToken();
        }
    }
}
