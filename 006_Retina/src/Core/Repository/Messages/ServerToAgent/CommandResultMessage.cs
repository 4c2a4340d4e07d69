/*
 * Builds a CommandResult message that reports a command's outcome. The two-argument constructor
 * adds CommandMessageID and StatusCode fields and writes the status as its number, so
 * BadCredential becomes "5".
 */
using System;
using Retina.Service.CoreManager.CentralPolicy.Messages;

namespace Retina.Core.Repository.Messages.ServerToAgent
{
    public class CommandResultMessage : Message
    {
        public CommandResultMessage()
        {
            _type = "CommandResult";
        }

        public CommandResultMessage(String messageId, CommandStatusCode commandStatus)
        {
            _type = "CommandResult";
            _messageFields.Add(new SimpleMessageField("CommandMessageID", messageId));
            _messageFields.Add(new SimpleMessageField("StatusCode", ((int) commandStatus).ToString()));
        }
    }
}
