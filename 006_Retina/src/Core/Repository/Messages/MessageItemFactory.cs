/*
 * Turns one XML item element into a MessageItem subclass chosen by its attributes. GetMessageItem
 * reads the type attribute, upper-cases it and picks a handler class, passing the whole element to
 * that class's constructor. COMMAND items go on to GetCommandItem, which chooses by the id
 * attribute instead. Unrecognised types fall back to a plain MessageItem, but unrecognised command
 * ids yield null, so callers of GetMessageItem must allow for a null result.
 */
using System;
using System.Xml.Linq;
using Retina.Service.CoreManager.CentralPolicy.Messages;
using Retina.Core.Repository.Messages.ServerToAgent;
using Retina.Core.Repository.Messages.ServerToAgent.CommandItem;

namespace Retina.Core.Repository.Messages
{
    public class MessageItemFactory
    {
        public MessageItemFactory()
        { }

        public static MessageItem GetMessageItem(XElement itemElement)
        {
            // A missing type attribute becomes an empty string, which reaches the default branch
            // instead of throwing.
            string typeVal = (itemElement.Attribute("type") == null) ? "" : itemElement.Attribute("type").Value;

            MessageItem retVal = null;
            // Upper-casing makes the match case-insensitive, so "policy" and "Policy" both pick
            // PolicyMessageItem.
            switch (typeVal.ToUpper())
            {
                case "ADDERESSGROUP":
                    retVal = new AddressGroupMessgeItem(itemElement);
                    break;

                case "AUDITGROUP":
                    retVal = new AuditGroupMessageItem(itemElement);
                    break;

                case "CUSTOMAUDIT":
                    retVal = new CustomAuditMessageItem(itemElement);
                    break;

                case "OPTIONS":
                    retVal = new OptionMessageItem(itemElement);
                    break;

                case "POLICY":
                    retVal = new PolicyMessageItem(itemElement);
                    break;

                case "PORTGROUP":
                    retVal = new PortGroupMessageItem(itemElement);
                    break;
                case "COMMAND":
                    retVal = GetCommandItem(itemElement);
                    break;
                default:
                    // The base MessageItem is built for any type not listed, including the empty
                    // string from a missing attribute.
                    retVal = new MessageItem(itemElement);
                    break;
            }

            return retVal;
        }

        public static MessageItem GetCommandItem(XElement itemElement)
        {
            MessageItem retCmdItem = null;

            // As with type, a missing id becomes an empty string, which matches no case and so
            // returns null.
            string cmdId = (itemElement.Attribute("id") == null) ? "" : itemElement.Attribute("id").Value;
            switch (cmdId.ToUpper())
            {
                case COMMANDS.ABORT_SCAN_POLICY:
                    retCmdItem = new AbortScanMessageItem(itemElement);
                    break;

                case COMMANDS.CLEAN_JOB_FILES:
                    retCmdItem = new CleanJobFileMessageItem(itemElement);
                    break;

                case COMMANDS.DELETE_SCAN_POLICY:
                    retCmdItem = new DeleteActiveScanMessageItem(itemElement);
                    break;

                case COMMANDS.DELETE_SCHEDULED_SCAN_POLICY:
                    retCmdItem = new DeleteScheduledScanMessageItem(itemElement);
                    break;

                case COMMANDS.GET_ENGINE_STATE:
                    retCmdItem = new GetEngineStateMessageItem(itemElement);
                    break;

                case COMMANDS.PAUSE_SCAN_POLICY:
                    retCmdItem = new PauseScanMessageItem(itemElement);
                    break;

                case COMMANDS.RESET_ENGINE:
                    retCmdItem = new ResetEngineMessageItem(itemElement);
                    break;

                case COMMANDS.RESUME_SCAN_POLICY:
                    retCmdItem = new ResumeScanMessageItem(itemElement);
                    break;

                // Both scheduling ids build a ScheduleScanMessageItem, so after this point only
                // the element itself tells them apart.
                case COMMANDS.SCHEDULE_SCAN_POLICY:
                case COMMANDS.SCHEDULE_OPEN_SEC_SCAN_POLICY:
                    retCmdItem = new ScheduleScanMessageItem(itemElement);
                    break;
            }
            // Null when no case matched, for example an id of ID_GET_LATEST_ITEMS, which has a
            // constant but no case here.
            return retCmdItem;
        }
    }
}
