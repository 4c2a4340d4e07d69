/*
 * Command that stops the active scan for its group ID through the same RPC StopScan call as
 * AbortScanCommand. It returns the RPC result as a status code, or -1 when the call throws.
 */
using System;
using System.Runtime.InteropServices;

namespace Retina.Core.Repository.Commands
{
    public class DeleteActiveScanCommand : BaseCommand
    {
        public DeleteActiveScanCommand(string messageId, string groupId)
            : base(messageId, groupId)
        {
        }


        public override CommandStatusCode Execute()
        {
            int result = -1;
            try
            {
                result = RetinaConfigHelper.RetRpcWrapper.StopScan(Marshal.StringToHGlobalAnsi(this._groupID));
            }
            catch (Exception ex)
            {

            }
            return (CommandStatusCode)result;
        }
    }
}
