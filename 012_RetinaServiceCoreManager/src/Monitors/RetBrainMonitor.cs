/*
 * Declares RetBrainMonitor, an internal class with no members.
 */
using Retina.Core.Logging;

namespace Retina.Service.CoreManager.Monitors
{
    class RetBrainMonitor
    {
    }
}
