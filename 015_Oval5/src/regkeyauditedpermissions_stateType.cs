/*
 * Reuses registry_stateType unchanged as the state type for audited-permission checks.
 */
using System.Xml.Serialization;

namespace Oval5
{
	public class regkeyauditedpermissions_stateType : registry_stateType 
    {
    }
}
