using System.Xml.Serialization;
using pelsaTro.Common;
using Microsoft.Win32;

namespace Oval5
{
    /// <summary>
    /// Reuses registry object behaviour with no members of its own.
    /// </summary>
    public class regkeyeffectiverights_objectType : registry_objectType
    {
    }
}
