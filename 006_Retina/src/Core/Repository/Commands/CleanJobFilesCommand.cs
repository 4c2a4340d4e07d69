using System;

namespace Retina.Core.Repository.Commands
{
    /// <summary>
    /// Asks the engine to clean the job files named by the flags (queue, schedule, logs, jobs).
    /// </summary>
    public class CleanJobFilesCommand : BaseCommand
    {
        private eCleanFlags _flags;

        public CleanJobFilesCommand(string messageId, eCleanFlags flags)
            : base(messageId)
        {
            _flags = flags;
        }

        public override CommandStatusCode Execute()
        {
            int result = -1;
            try
            {
                result = RetinaConfigHelper.RetRpcWrapper.Clean((uint)_flags);
            }
            catch (Exception ex)
            {

            }
            return (CommandStatusCode)result;
        }
    }
}
