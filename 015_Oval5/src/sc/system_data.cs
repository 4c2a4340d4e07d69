using Microsoft.Win32;
using pelsaTro.Common;
using System.Xml.Serialization;

namespace Oval5.sc
{
    /// <summary>
    /// Holds no state; only a default constructor is present.
    /// </summary>
    class system_data
    {
        public system_data()
        {
        }
    }

}
