/*
 * Command that asks the engine over RPC to stop the scan named by its group ID, which is passed as
 * an ANSI string in unmanaged memory.
 */
using System;
using System.Runtime.InteropServices;
using RetinaConfigHelper;   

namespace Retina.Core.Repository.Commands
{
    public class AbortScanCommand : BaseCommand
    {
        public AbortScanCommand(string messageId, string groupId)
            : base(messageId, groupId)
        {
        }

        public override CommandStatusCode Execute()
        {
            int result = -1;

            try
            {
                result = RetRpcWrapper.StopScan(Marshal.StringToHGlobalAnsi(this._groupID));
            }
            catch (Exception ex)
            {

            }
            // If the call throws, result stays -1 and is cast to the status code.
            return (CommandStatusCode)result;
        }
    }
}
