using Retina.Core.Utilities;

namespace pelsaTro.Retina.Core.Utilities
{
    /// <summary>
    /// The product's folders, as the installer records them under
    /// HKLM\SOFTWARE\pelsaTro\Retina\5.0\Paths (one value per eRegistryPath name).
    /// </summary>
    public class RegistrySetting
    {
        /// <summary>
        /// The folder for the path type, or "" when the key or value is missing.
        /// </summary>
        public static string GetPath(eRegistryPath registryPath)
        {
            string path = "";
            using (RegistryKey64 key = RegistryKey64.LocalMachine.OpenSubKey(@"SOFTWARE\pelsaTro\Retina\5.0\Paths", false))
            {
                if (key != null)
                    path = (string)key.GetValue(registryPath.ToString()) ?? "";
            }
            return path;
        }
    }
}
