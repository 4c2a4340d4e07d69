/*
 * Mirrors a native counted UTF-16 string, with both lengths in bytes. SetTo allocates unmanaged
 * memory that stays allocated until Clean frees it, and ToString reads back Length / 2 characters
 * from that buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace pelsaTro.Common.Helper
{
    //LSA_UNICODE_STRING
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct LSA_UNICODE_STRING
    {
        public UInt16 Length;
        public UInt16 MaximumLength;
        public IntPtr Buffer;

        public void SetTo(string str)
        {
            Buffer = Marshal.StringToHGlobalUni(str);
            Length = (UInt16)(str.Length * 2);
            // Example: "abc" gives Length 6 and MaximumLength 8, the extra two bytes counting a
            // terminating null.
            MaximumLength = (UInt16)((str.Length + 1) * 2);
        }

        public override string ToString()
        {
            string str = Marshal.PtrToStringUni(Buffer, Length / 2);
            return str;
        }

        public void Clean()
        {
            if (Buffer != IntPtr.Zero) Marshal.FreeHGlobal(Buffer);
            Buffer = IntPtr.Zero;
            Length = 0;
            MaximumLength = 0;
        }
    }
}
