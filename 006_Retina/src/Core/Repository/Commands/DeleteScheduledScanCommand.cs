/*
 * Command that passes its group ID as an unmanaged ANSI string to the RPC StopSchedule call. It
 * returns the result as a status code, or -1 when the call throws.
 */
using System;
using System.Runtime.InteropServices;

namespace Retina.Core.Repository.Commands
{
    public class DeleteScheduledScanCommand : BaseCommand
    {
        public DeleteScheduledScanCommand(string messageId, string groupId)
            : base(messageId, groupId)
        {
        }


        public override CommandStatusCode Execute()
        {
            int result = -1;
            try
            {                     
                result = RetinaConfigHelper.RetRpcWrapper.StopSchedule(Marshal.StringToHGlobalAnsi(this._groupID));
            }
            catch (Exception ex)
            {

            }
            return (CommandStatusCode)result;
        }
    }
}
