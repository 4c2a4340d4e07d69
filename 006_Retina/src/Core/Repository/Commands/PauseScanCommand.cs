/*
 * Command that pauses the scan for its group ID through the RPC PauseScan call, passing the ID as
 * an unmanaged ANSI string. The result, or -1 on an exception, becomes the status code.
 */
using System;
using System.Runtime.InteropServices;

namespace Retina.Core.Repository.Commands
{
    public class PauseScanCommand : BaseCommand
    {
        public PauseScanCommand(string messageId, string groupId)
            : base(messageId, groupId)
        {
        }

        public override CommandStatusCode Execute()
        {
            int result = -1;

            try
            {
                result = RetinaConfigHelper.RetRpcWrapper.PauseScan(Marshal.StringToHGlobalAnsi(this._groupID));
            
            }
            catch (Exception ex)
            {

            }
            return (CommandStatusCode)result;

        }
    }
}
