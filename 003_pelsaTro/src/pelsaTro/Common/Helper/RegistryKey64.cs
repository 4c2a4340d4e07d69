using System;
using Microsoft.Win32;

namespace pelsaTro.Common.Helper
{
    /// <summary>
    /// A registry key opened in the 64-bit view, so a 32-bit engine reads a 64-bit target's
    /// registry as it is and not its Wow6432Node redirection.
    /// </summary>
    public class RegistryKey64 : IDisposable
    {
        private RegistryKey _key;

        private RegistryKey64(RegistryKey key)
        {
            _key = key;
        }

        /// <summary>HKEY_USERS of this machine.</summary>
        public static RegistryKey64 Users
        {
            get { return new RegistryKey64(RegistryKey.OpenBaseKey(RegistryHive.Users, RegistryView.Registry64)); }
        }

        /// <summary>
        /// A hive of the named machine; an empty or null name opens this machine's.
        /// </summary>
        public static RegistryKey64 OpenRemoteBaseKey(RegistryHive hive, string machineName)
        {
            if (string.IsNullOrEmpty(machineName))
            {
                return new RegistryKey64(RegistryKey.OpenBaseKey(hive, RegistryView.Registry64));
            }
            return new RegistryKey64(RegistryKey.OpenRemoteBaseKey(hive, machineName, RegistryView.Registry64));
        }

        public RegistryKey64 OpenSubKey(string name)
        {
            return OpenSubKey(name, false);
        }

        public RegistryKey64 OpenSubKey(string name, bool writable)
        {
            RegistryKey key = _key.OpenSubKey(name, writable);
            return key == null ? null : new RegistryKey64(key);
        }

        public object GetValue(string name)
        {
            return _key.GetValue(name);
        }

        public RegistryValueKind GetValueKind(string name)
        {
            return _key.GetValueKind(name);
        }

        public void Close()
        {
            _key.Close();
        }

        public void Dispose()
        {
            _key.Close();
        }
    }
}
