using System;
using Microsoft.Win32;

namespace Retina.Core.Utilities
{
    /// <summary>
    /// A registry key opened in the 64-bit view, so a 32-bit process reads the same keys as the
    /// 64-bit product.
    /// </summary>
    public class RegistryKey64 : IDisposable
    {
        private readonly RegistryKey _key;

        private RegistryKey64(RegistryKey key)
        {
            _key = key;
        }

        public static RegistryKey64 LocalMachine
        {
            get { return new RegistryKey64(RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)); }
        }

        /// <summary>
        /// Null when the key does not exist.
        /// </summary>
        public RegistryKey64 OpenSubKey(string name, bool writable)
        {
            RegistryKey key = _key.OpenSubKey(name, writable);
            return key == null ? null : new RegistryKey64(key);
        }

        public object GetValue(string name)
        {
            return _key.GetValue(name);
        }

        public void Dispose()
        {
            _key.Close();
        }
    }
}
