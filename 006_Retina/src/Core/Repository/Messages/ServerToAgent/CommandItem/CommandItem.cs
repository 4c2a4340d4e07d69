/*
 * Holds the command id strings and the message items that turn server command elements into queued
 * agent commands. Each constructor pulls its parameters from child elements of the item: a GroupID
 * string for the scan commands and a numeric Flags value for the clean command. Process then wraps
 * the inherited _id and those values in a BaseCommand and enqueues it on the queue held by the
 * shared AgentInformation instance. Process reports Success as soon as the command is queued, so
 * the returned code says nothing about whether the command later succeeds.
 */
using System;
using System.Collections.Concurrent;
using System.Xml.Linq;
using Retina.Service.CoreManager.CentralPolicy.Messages;
using Retina.Core.Repository.Commands;

namespace Retina.Core.Repository.Messages.ServerToAgent.CommandItem
{
    /// <summary>
    /// These id strings are compared in MessageItemFactory.GetCommandItem against the upper-cased
    /// id attribute, and each is already upper case, so the match ignores the sender's casing.
    /// </summary>
    public struct COMMANDS
    {
        /// <summary>
        /// No factory case uses this id, so an item carrying it yields null there.
        /// </summary>
        public const string GET_LATEST_ITEMS = "ID_GET_LATEST_ITEMS";
        public const string GET_ENGINE_STATE = "ID_GET_ENGINE_STATE";
        public const string SCHEDULE_SCAN_POLICY = "ID_SCHEDULE_SCAN_POLICY";
        public const string SCHEDULE_OPEN_SEC_SCAN_POLICY = "ID_SCHEDULE_OPEN_SEC_SCAN_POLICY";
        public const string RESET_ENGINE = "ID_RESET_ENGINE";
        public const string CLEAN_JOB_FILES = "ID_CLEAN_JOB_FILES";
        public const string PAUSE_SCAN_POLICY = "ID_PAUSE_SCAN_POLICY";
        public const string ABORT_SCAN_POLICY = "ID_ABORT_SCAN_POLICY";
        public const string RESUME_SCAN_POLICY = "ID_RESUME_SCAN_POLICY";
        public const string DELETE_SCAN_POLICY = "ID_DELETE_SCAN_POLICY";
        public const string DELETE_SCHEDULED_SCAN_POLICY = "ID_DELETE_SCHEDULED_SCAN_POLICY";        
    }
    
    public class DeleteActiveScanMessageItem : MessageItem
    {
        private string _groupId;

        public DeleteActiveScanMessageItem(XElement itemElement)
            : base(itemElement)
        {
            // A missing GroupID element gives an empty string, not null, so the command always
            // receives a non-null group id.
            _groupId = (itemElement.Element("GroupID") == null) ? "" : itemElement.Element("GroupID").Value;
        }

        public override MessageProcessStatusCode Process()
        {
            BaseCommand cmd = new DeleteActiveScanCommand(this._id, _groupId);
            // Enqueues on the agent-wide queue and returns at once, so Success here means the
            // command was queued, not that it was carried out.
            AgentInformation.GetAgentInformation().CommandQueue.Enqueue(cmd);

            return MessageProcessStatusCode.Success;
        }
    }

    public class DeleteScheduledScanMessageItem : MessageItem
    {
        private string _groupId;

        public DeleteScheduledScanMessageItem(XElement itemElement)
            : base(itemElement)
        {
            _groupId = (itemElement.Element("GroupID") == null) ? "" : itemElement.Element("GroupID").Value;

        }

        public override MessageProcessStatusCode Process()
        {
            BaseCommand cmd = new DeleteScheduledScanCommand(this._id, _groupId);
            AgentInformation.GetAgentInformation().CommandQueue.Enqueue(cmd);

            return MessageProcessStatusCode.Success;
        }
    }

    public class GetEngineStateMessageItem : MessageItem
    {
        public GetEngineStateMessageItem(XElement itemElement)
            : base(itemElement)
        {
        }

        public override MessageProcessStatusCode Process()
        {
            // No group id is read for this command; only the inherited _id travels with it.
            BaseCommand cmd = new GetEngineStateCommand(this._id);
            AgentInformation.GetAgentInformation().CommandQueue.Enqueue(cmd);            
           
            return MessageProcessStatusCode.Success;
        }
    }

    public class PauseScanMessageItem : MessageItem
    {
        private string _groupId;

        public PauseScanMessageItem(XElement itemElement)
            : base(itemElement)
        {
            _groupId = (itemElement.Element("GroupID") == null) ? "" : itemElement.Element("GroupID").Value;
        }

        public override MessageProcessStatusCode Process()
        {
            BaseCommand cmd = new PauseScanCommand(this._id, _groupId);
            AgentInformation.GetAgentInformation().CommandQueue.Enqueue(cmd);

            return MessageProcessStatusCode.Success;
        }
    }

    public class ResetEngineMessageItem : MessageItem
    {
        public ResetEngineMessageItem(XElement itemElement)
            : base(itemElement)
        {
        }

        public override MessageProcessStatusCode Process()
        {
            // Like the engine-state item, this carries only the inherited _id.
            BaseCommand cmd = new ResetEngineCommand(this._id);
            AgentInformation.GetAgentInformation().CommandQueue.Enqueue(cmd);            
           
            return MessageProcessStatusCode.Success;
        }
    }

    public class ResumeScanMessageItem : MessageItem
    {
        private string _groupId;

        public ResumeScanMessageItem(XElement itemElement)
            : base(itemElement)
        {
            _groupId = (itemElement.Element("GroupID") == null) ? "" : itemElement.Element("GroupID").Value;
        }

        public override MessageProcessStatusCode Process()
        {
            BaseCommand cmd = new ResumeScanCommand(this._id, _groupId);
            AgentInformation.GetAgentInformation().CommandQueue.Enqueue(cmd);

            return MessageProcessStatusCode.Success;
        }
    }

    public class ScheduleScanMessageItem : MessageItem
    {
        private string _groupId;

        public ScheduleScanMessageItem(XElement itemElement)
            : base(itemElement)
        {
            _groupId = (itemElement.Element("GroupID") == null) ? "" : itemElement.Element("GroupID").Value;
        }

        public override MessageProcessStatusCode Process()
        {
            // Built for both schedule ids that the factory maps to this class.
            BaseCommand cmd = new ScheduleScanCommand(this._id, _groupId);
            AgentInformation.GetAgentInformation().CommandQueue.Enqueue(cmd);            
            
            return MessageProcessStatusCode.Success;
        }
    }

    public class AbortScanMessageItem : MessageItem
    {
        private string _groupId;

        public AbortScanMessageItem(XElement itemElement)
            : base(itemElement)
        {

            _groupId = (itemElement.Element("GroupID") == null) ? "" : itemElement.Element("GroupID").Value; 
        }

        public override MessageProcessStatusCode Process()
        {
            BaseCommand cmd = new AbortScanCommand(this._id, _groupId);
            AgentInformation.GetAgentInformation().CommandQueue.Enqueue(cmd);

            return MessageProcessStatusCode.Success;
        }
    }

    public class CleanJobFileMessageItem : MessageItem
    {
        /// <summary>
        /// Stays None when the Flags element is absent, since the field keeps its default of zero.
        /// </summary>
        private eCleanFlags _flags;

        public CleanJobFileMessageItem(XElement itemElement) : base(itemElement) 
        {
            uint val = 0;
            if(itemElement.Element("Flags") != null)
            {
                string strVal = itemElement.Element("Flags").Value;
                // Non-numeric, negative or hex text such as "0x0C" fails to parse and clears all
                // flags, while "12" gives LOGS | JOBS.
                if(UInt32.TryParse(strVal, out val) == false) val = 0;
                // The cast keeps bits that have no named flag, so "16" yields an eCleanFlags value
                // of 16 that matches none of the names.
                _flags = (eCleanFlags) val;
            }
        }

        public override MessageProcessStatusCode Process()
        {
            // The parsed flags go to the command unchanged; no combination is checked here.
            BaseCommand cmd = new CleanJobFilesCommand(this._id, _flags);
            AgentInformation.GetAgentInformation().CommandQueue.Enqueue(cmd);
            return MessageProcessStatusCode.Success;
        }
    }
}
