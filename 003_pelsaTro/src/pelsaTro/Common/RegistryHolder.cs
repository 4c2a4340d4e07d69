using pelsaTro.Common.Helper;

namespace pelsaTro.Common
{
    /// <summary>
    /// A target's opened registry hive: success tells whether the hive could be opened.
    /// </summary>
    public class RegistryHolder
    {
        public bool success;
        public RegistryKey64 regkey;
    }
}
