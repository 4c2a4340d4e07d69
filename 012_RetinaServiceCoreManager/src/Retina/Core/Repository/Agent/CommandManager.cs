using Retina.Core.Repository;
using Retina.Core.Model;
using Retina.Core.Repository.Commands;
using Retina.Service.CoreManager.CentralPolicy;
using Retina.Service.CoreManager;

namespace Retina.Core.Repository.Agent
{
    public class CommandManager
    {
        MessageManager _messageManager;

        /// <summary>
        /// MessageManager opens its own data context here.
        /// </summary>
        public CommandManager()
        { 
            _messageManager = new MessageManager();
        }


        /// <summary>
        /// Loops forever and never returns, so it needs a thread of its own.
        /// </summary>
        public void RunCommands()
        {
            while (true)
            {
                BaseCommand command = AgentInformation.GetAgentInformation().CommandQueue.Dequeue();
                executeCommand(command);
            }
        }

        public void executeCommand(BaseCommand command)
        { 

        }

    }
}
