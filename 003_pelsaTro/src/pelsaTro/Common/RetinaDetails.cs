using System;
using System.IO;
using RetHelper;

namespace pelsaTro.Common
{
    /// <summary>
    /// What one engine run shares: the product folder, the scan account and the status log.
    /// </summary>
    public static class RetinaDetails
    {
        private static string _retinaPath;

        /// <summary>
        /// The product folder (registry value root under HKLM\SOFTWARE\pelsaTro\Retina\5.0\Paths),
        /// ending in a separator.
        /// </summary>
        public static string RetinaPath
        {
            get
            {
                if (_retinaPath == null)
                {
                    string root = "";
                    using (Microsoft.Win32.RegistryKey regKey =
                        Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\pelsaTro\Retina\5.0\Paths"))
                    {
                        if (regKey != null)
                        {
                            root = (regKey.GetValue("root") as string) ?? "";
                        }
                    }
                    if (root.Length > 0 && !root.EndsWith("\\") && !root.EndsWith("/"))
                    {
                        root += Path.DirectorySeparatorChar;
                    }
                    _retinaPath = root;
                }
                return _retinaPath;
            }
        }

        public static ImpersonatedUser iu;

        public static StatusLog sl = new StatusLog();

        /// <summary>
        /// Reverses the byte order, turning an address read in network order into a number that
        /// counts up, and back.
        /// </summary>
        public static uint SwapUnsignedInt(uint value)
        {
            return ((value & 0x000000FFu) << 24) | ((value & 0x0000FF00u) << 8) |
                   ((value & 0x00FF0000u) >> 8) | ((value & 0xFF000000u) >> 24);
        }

        public static uint ExtServerMessage(string ip, string job, string message)
        {
            return global::RetHelper.RetHelper.ExtServerMessage(ip, job, message);
        }
    }
}
