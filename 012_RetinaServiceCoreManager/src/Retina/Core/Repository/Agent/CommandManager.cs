/*
 * Drains the agent's command queue on a dedicated thread. RunCommands loops without end, taking
 * each command from AgentInformation's CommandQueue and passing it to executeCommand.
 * executeCommand runs the command and reports its status to the central policy server through the
 * one MessageManager kept for the manager's lifetime.
 */
using Retina.Core.Repository;
using Retina.Core.Model;
using Retina.Core.Repository.Commands;
using Retina.Service.CoreManager.CentralPolicy;
using Retina.Service.CoreManager;
using Retina.Core.Repository.Messages.ServerToAgent;

namespace Retina.Core.Repository.Agent
{
    public class CommandManager
    {
        MessageManager _messageManager;

        public CommandManager()
        { 
            _messageManager = new MessageManager();
        }


        public void RunCommands()
        {
            while (true)
            {
                BaseCommand command = AgentInformation.GetAgentInformation().CommandQueue.Dequeue();
                executeCommand(command);
            }
        }

        /// <summary>
        /// Runs the command on the engine and sends its result to the central policy server; a
        /// failed send is logged and the loop goes on.
        /// </summary>
        public void executeCommand(BaseCommand command)
        { 
            // Execute runs outside the try, so only send failures are caught here; an exception
            // from Execute leaves executeCommand and RunCommands.
            CommandStatusCode status = command.Execute();
            var messages = new Retina.Service.CoreManager.CentralPolicy.Messages.CPMessages();
            // The result pairs the command's CommandMessageId with the status that Execute
            // returned.
            messages.Messages.Add(new CommandResultMessage(command.CommandMessageId, status));
            try
            {
                _messageManager.SendMessages(messages);
            }
            catch (System.Exception ex)
            {
                Retina.Core.Logging.Log.LogError(this.GetType().ToString(), "executeCommand", new object[] { command.CommandMessageId }, ex);
            }
        }

    }
}
