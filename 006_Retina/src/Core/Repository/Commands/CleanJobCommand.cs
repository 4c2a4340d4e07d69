/*
 * Command that calls the RPC Clean function with the constant 8 and returns its result as a status
 * code, or -1 when the call throws.
 */
using System;
using RetinaConfigHelper;   

namespace Retina.Core.Repository.Commands
{
    public class CleanJobCommand : BaseCommand
    {


        public CleanJobCommand(string messageId)
            : base(messageId)
        {
        }


        public override CommandStatusCode Execute()
        {
            int result = -1;
            try
            {
                result = RetRpcWrapper.Clean(8u);
            }
            catch (Exception ex)
            {

            }
            return (CommandStatusCode)result;
        }
    }
}
