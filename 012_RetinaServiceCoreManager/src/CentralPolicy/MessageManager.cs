/*
 * Turns job changes into CPMessageQueue rows and later drains those rows to the central policy
 * server. CreateMessageFromJob compares an incoming job with the stored copy read through the
 * manager's own context and returns unsaved rows for the caller to add. SendJobMessages loads one
 * job's rows and rebuilds a protocol message from each through buildMessage. It sends them all in
 * one CPMessages batch, then either deletes the rows or records the error and raises Attempts, and
 * saves. Each reply is parsed and its items processed. The nested enums give the codes stored in
 * queue rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Retina.Core.Model;
using Retina.Service.CoreManager.CentralPolicy.Messages;
using Retina.Core.Repository;
using Retina.Core.Repository.Messages.AgentToServer;
using Retina.Core.Repository.Messages.ServerToAgent;
using System.Data;
using Retina.Service.CoreManager.PolicyServiceReference;
using Retina.Core.Logging;

namespace Retina.Service.CoreManager.CentralPolicy
{
    public class MessageManager
    {
        /// <summary>
        /// One context for the manager's lifetime. Rows loaded by SendJobMessages or
        /// GetEngineMessages are tracked here, so the deletes and edits SendJobMessages makes are
        /// written by its own SaveChanges.
        /// </summary>
        private readonly CoreEntities _context = new CoreEntities();
        private int _maxRetry = 3;

        /// <summary>
        /// A job not yet stored gets two rows, a status row and a progress row. For a stored job, a
        /// status row is added only when JobStatus differs, and a progress row only when the
        /// completed or total IP count differs. For example, stored 10 of 50 and incoming 12 of 50
        /// yields one progress row; an unchanged job yields an empty list.
        /// </summary>
        public List<CPMessageQueue> CreateMessageFromJob(Job _job)
        {
            Job currentJob = null;
            var messages =  new List<CPMessageQueue>();
            currentJob = _context.Jobs.Where(j => j.ID == _job.ID && j.JobInstance == _job.JobInstance).FirstOrDefault();
            if (currentJob == null)
            {
                var scanPolicyMessage = new Retina.Core.Repository.Messages.AgentToServer.ScanPolicyStatusMessage(_job);
                var scanProgressMessage = new Retina.Core.Repository.Messages.AgentToServer.ScanProgressMessage(_job);
                // JobID on the queue row holds the job's JobInstance, not its ID. SendJobMessages
                // and the command-queue timer select rows by that value. New rows start unsent (0)
                // with Default priority (0).
                CPMessageQueue spMessageQueue = new CPMessageQueue()
                {
                    CreateDate = DateTime.Now,
                    Status = (int)MessageStatus.unsent,
                    Message = scanPolicyMessage.ToXElement().ToString(),
                    MessageType = (byte)MessageManager.MessageType.ScanPolicyStatus,
                    Priority = (byte)MessagePriority.Default,
                    JobID = _job.JobInstance
                };
                CPMessageQueue spMessageQueue1 = new CPMessageQueue()
                {
                    CreateDate = DateTime.Now,
                    Status = (int)MessageStatus.unsent,
                    Message = scanProgressMessage.ToXElement().ToString(),
                    MessageType = (byte)MessageManager.MessageType.ScanProgress,
                    Priority = (byte)MessagePriority.Default,
                    JobID = _job.JobInstance
                };

                messages.Add(spMessageQueue);
                messages.Add(spMessageQueue1);
            }
            else
            {

                if (_job.JobStatus != currentJob.JobStatus)
                {
                    var scanPolicyMessage = new Retina.Core.Repository.Messages.AgentToServer.ScanPolicyStatusMessage(_job);
                    CPMessageQueue spMessageQueue = new CPMessageQueue()
                    {
                        CreateDate = DateTime.Now,
                        Status = (int)MessageStatus.unsent,
                        Message = scanPolicyMessage.ToXElement().ToString(),
                        MessageType = (byte)MessageManager.MessageType.ScanPolicyStatus,
                        Priority = (byte)MessagePriority.Default,
                        JobID = currentJob.JobInstance
                    };
                    messages.Add(spMessageQueue);
                }
                //total ip and completed ip
                if (_job.JobCompletedIP != currentJob.JobCompletedIP || currentJob.JobTotalIP != _job.JobTotalIP)
                {
                    var scanProgressMessage = new Retina.Core.Repository.Messages.AgentToServer.ScanProgressMessage(_job);
                    CPMessageQueue spMessageQueue = new CPMessageQueue()
                    {
                        CreateDate = DateTime.Now,
                        Status = (int)MessageStatus.unsent,
                        Message = scanProgressMessage.ToXElement().ToString(),
                        MessageType = (byte)MessageManager.MessageType.ScanProgress,
                        Priority = (byte)MessagePriority.Default,
                        JobID = currentJob.JobInstance
                    };
                    messages.Add(spMessageQueue);
                }
            }

            return messages;
        }

        public void SendJobMessages(Guid jobId)
        {
            // Highest Priority first, then oldest CreateDate. For example, a Critical (100) row
            // created later goes ahead of a Default (0) row created earlier.
            var queuedMessages =  _context.CPMessageQueues.OrderByDescending(m => m.Priority).ThenBy(m => m.CreateDate).Where(m => m.JobID == jobId).ToList();

            var msgs = new CPMessages();
            // A row that fails to build is logged and gets the error text in its Exception field.
            // The loop continues, so the other rows still go into the batch.
            foreach (var queuedMessage in queuedMessages)
            {
                try
                {
                    var builtMessages = buildMessage(queuedMessage);
                    if (builtMessages != null && builtMessages.Count > 0)
                    {
                        msgs.Messages.AddRange(builtMessages);
                    }
                }
                catch (Exception ex)
                {
                    Log.LogError(this.GetType().ToString(), "SendJobMessages:BuildMessage", new object[] { jobId }, ex);
                    queuedMessage.Exception = ex.ToString();

                }
            }
            

            // An empty string marks success; a throwing SendMessages replaces it with the
            // exception text.
            string exception = "";
            try
            {
                SendMessages(msgs);
            }
            catch (Exception ex)
            {
                Log.LogError(this.GetType().ToString(), "SendJobMessages:SendMessage", new object[] { jobId }, ex);
                exception = ex.ToString();
            }

            // On success, every row loaded for this job is marked for deletion.
            if (String.IsNullOrEmpty(exception))
            {
                foreach (var queuedMessage in queuedMessages)
                {
                    _context.CPMessageQueues.DeleteObject(queuedMessage);
                }
            }
            else
            {
                foreach (var queuedMessage in queuedMessages)
                {
                    // A newline separates earlier text from the send error. A row whose build
                    // failed ends up with the build error, a newline, then the send error.
                    if (!string.IsNullOrEmpty(queuedMessage.Exception))
                    {
                        queuedMessage.Exception += System.Environment.NewLine;
                    }
                    // A null Attempts counts as zero, so a row's first failed send stores 1.
                    queuedMessage.Attempts = (byte)((queuedMessage.Attempts ?? 0) + 1);
                    queuedMessage.Exception += exception;
                }

            }

            // One save writes the deletes, or the updated Attempts and Exception values, including
            // the text recorded by build failures.
            _context.SaveChanges();
        }
        
        /// <summary>
        /// Every queued row for all jobs, ordered by Priority (highest first), then JobID, then
        /// CreateDate. The command-queue timer takes the distinct non-null JobIDs from this list.
        /// </summary>
        public List<CPMessageQueue> GetEngineMessages()
        {
            var engineMessages = _context.CPMessageQueues.OrderByDescending(m => m.Priority).ThenBy(m => m.JobID).ThenBy(m => m.CreateDate).ToList();
            return engineMessages;
        }

        /// <summary>
        /// Sends the whole batch in one ProcessAgentData call on a new RetinaPolicyClient, then
        /// parses the reply and processes its items. Any send or parse failure propagates to the
        /// caller; SendJobMessages and CommandManager catch it.
        /// </summary>
        public void SendMessages(CPMessages cpMessages)
        {
            var rService = new RetinaPolicyClient();
            Stream stream = rService.ProcessAgentData(cpMessages.ToXElement());
            var messageDoc = loadResponse(stream);
            if (messageDoc != null)
            {
                processReceivedData(messageDoc);
            }
        }

        /// <summary>
        /// Parses the reply stream into an XDocument; the catch rethrows unchanged.
        /// </summary>
        protected static XDocument loadResponse(Stream stream)
        {
            XDocument user = null;

            try
            {
                // Get the response.
                user = XDocument.Load(stream);
                return user;
            }
            catch (Exception)
            { throw; }
        }

        private void processReceivedData(XDocument receivedData)
        {
            // Only the root element can match here, and only when it is named Message, so one
            // reply yields at most one processed message.
            var messageElements = receivedData.Elements("Message");
            foreach (var messageElement in messageElements)
            {
                var message = new Messages.Message(messageElement);
                foreach (var cpMessageItem in message.Items)
                {
                    cpMessageItem.Process();
                }
            }
        }

        /// <summary>
        /// The stored MessageType gives the message class, the stored Message its id and fields.
        /// Ping, Ack or an undefined byte leave msg null and yield an empty list.
        /// </summary>
        private List<Message> buildMessage(CPMessageQueue messageQueue)
        {
            List<Message> msgs = new List<Message>();
            Message msg = null;
            switch ((MessageManager.MessageType)messageQueue.MessageType)
            {
                // Each case calls Load before the stored values below are applied. The stored id
                // therefore replaces any id Load set, and stored fields are added after any that
                // Load added.
                case MessageManager.MessageType.EngineInfo:
                    msg = new Messages.EngineInfoMessage();
                    msg.Load();
                    msgs.Add(msg);
                    break;
                case MessageManager.MessageType.Command:
                    msg = new CommandMessage();
                    msg.Load();
                    msgs.Add(msg);
                    break;
                case MessageManager.MessageType.Data:
                    msg = new DataMessage();
                    msg.Load();
                    msgs.Add(msg);
                    break;
                case MessageManager.MessageType.CommandResult:
                    msg = new CommandResultMessage();
                    msg.Load();
                    msgs.Add(msg);
                    break;
                case MessageManager.MessageType.ScanPolicyStatus:
                    msg = new Retina.Core.Repository.Messages.AgentToServer.ScanPolicyStatusMessage();
                    msg.Load();
                    msgs.Add(msg);
                    break;
                case MessageManager.MessageType.ScanProgress:
                    msg = new Retina.Core.Repository.Messages.AgentToServer.ScanProgressMessage();
                    msg.Load();
                    msgs.Add(msg);
                    break;
            }
            
            // The queued row's message keeps its id and fields.
            if (msg != null && !String.IsNullOrEmpty(messageQueue.Message))
            { 
                // XElement.Parse throws on malformed text. That exception leaves buildMessage, and
                // SendJobMessages records it on the row.
                XElement stored = XElement.Parse(messageQueue.Message);
                // A missing id attribute casts to null, so the ?? keeps the message's current
                // MessageId.
                msg.MessageId = (string)stored.Attribute("id") ?? msg.MessageId;
                // Only direct child elements named field are copied. A field without a name
                // attribute is added with a null name.
                foreach (XElement field in stored.Elements("field"))
                {
                    msg.Fields.Add(new SimpleMessageField((string)field.Attribute("name"), field.Value));
                }
            }

            return msgs;

        }

        /// <summary>
        /// Stored as a byte in CPMessageQueue.MessageType, so renumbering a member changes how rows
        /// already in the queue are rebuilt.
        /// </summary>
        public enum MessageType : byte
        {
            Ping = 0
            , Ack = 1
            , EngineInfo = 2 
            , Command = 3
            , CommandResult = 4
            , Data = 5
            , ScanPolicyStatus = 6
            , ScanProgress = 7
        }

        /// <summary>
        /// Cast to int for CPMessageQueue.Status; CreateMessageFromJob creates every row as unsent
        /// (0).
        /// </summary>
        public enum MessageStatus
        { 
            unsent = 0
            , sent = 1
            , error = -1
        }

        /// <summary>
        /// Stored as a byte in Priority. The descending sort sends higher values first, so Critical
        /// (100) goes before High (9).
        /// </summary>
        public enum MessagePriority : byte
        {
            Default = 0
            , Low = 3
            , Medium = 6
            , High = 9
            , Critical = 100
        }
    }
}
