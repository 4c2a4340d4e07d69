/*
 * Declares RetinaConfigFileMonitor, an internal class with no members.
 */
namespace Retina.Service.CoreManager.Monitors
{
    class RetinaConfigFileMonitor 
    {
    }
}
