using Microsoft.Win32;
using pelsaTro.Common;

namespace Oval5
{
    /// <summary>
    /// Reuses registry state behaviour with no members of its own.
    /// </summary>
    public class regkeyeffectiverights_stateType : registry_stateType
    {
    }
}
