using System.Xml.Serialization;
using pelsaTro.Common;

namespace Oval5
{
    /// <summary>
    /// Reuses generic test behaviour with no members of its own.
    /// </summary>
    public class regkeyeffectiverights_testType : oval_testType
    {
    }
}
