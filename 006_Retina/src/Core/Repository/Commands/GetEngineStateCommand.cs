/*
 * Command built from a message ID alone, leaving the group ID null.
 */
namespace Retina.Core.Repository.Commands
{
    public partial class GetEngineStateCommand : BaseCommand
    {
        public GetEngineStateCommand(string messageId)
            : base(messageId)
        {
        }
    }
}
