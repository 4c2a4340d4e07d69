using System;

namespace Retina.Core.Repository.Commands
{
    public partial class GetEngineStateCommand
    {
        public override CommandStatusCode Execute()
        {
            int result = -1;
            try
            {
                result = RetinaConfigHelper.RetRpcWrapper.GetEngineStatus();
            }
            catch (Exception ex)
            {

            }
            return (CommandStatusCode)result;
        }
    }
}
