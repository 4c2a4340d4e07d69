using System.Xml.Serialization;

namespace Oval5
{
	/// <summary>
	/// Summary description for regkeyauditedpermissions_objectType.
	/// </summary>
    public class regkeyauditedpermissions_objectType : registry_objectType
    {
    }
}
