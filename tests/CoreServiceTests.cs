using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Retina.Core.Model;
using Retina.Core.Repository;
using Retina.Core.Repository.Messages;
using Retina.Core.Schedule;
using Retina.Service.CoreManager.AgentServices;
using Retina.Service.CoreManager.CentralPolicy;
using Xunit;

namespace Security.Tests
{
	/// <summary>CoreManagementService (012) with Retina (006), Retina.Core (010, 014) and the EF4 stand-in.</summary>
	public class CoreServiceTests
	{
		public CoreServiceTests()
		{
			// the job store lives in the product folder; the engine's files are read from there too
			AppDomain.CurrentDomain.SetData("DataDirectory", Product.Root);
			WriteIfMissing("retinaconfig.xml", "<optionsData><sections><section name=\"centralpolicy\"><items>" +
				"<item name=\"machinename\">AGENT-T</item><item name=\"interval\">60</item></items></section></sections></optionsData>");
			WriteIfMissing("schedule.xml", "<schedule />");
			WriteIfMissing("queue.xml", "<queue />");
		}

		static void WriteIfMissing(string name, string xml)
		{
			string path = Path.Combine(Product.Root, name);
			if (!File.Exists(path))
				File.WriteAllText(path, xml);
		}

		static Job NewJob(Guid id, Guid instance, short status, int completed)
		{
			return new Job { ID = id, JobInstance = instance, JobName = "Nightly", JobSource = "scheduler", JobStatus = status, JobTotalIP = 10, JobCompletedIP = completed, StartDateTime = DateTime.Now };
		}

		[Fact]
		public void SaveJobInsertsThenUpdatesTheJobThatSearchJobFindsAndQueuesItsMessages()
		{
			Guid id = Guid.NewGuid(), instance = Guid.NewGuid();

			new AgentDataService().SaveJob(NewJob(id, instance, 1, 0));
			new AgentDataService().SaveJob(NewJob(id, instance, 2, 4));

			Job found = new AgentDataService().SearchJob(id.ToString(), instance.ToString());
			Assert.Equal((short)2, found.JobStatus);
			Assert.Equal(4, found.JobCompletedIP);
			Assert.NotNull(found.LastUpdated);
			Assert.Single(new AgentDataService().GetJobInstances(id.ToString()));
			// the new job queued status and progress, the change in status and count queued both again
			using (var context = new CoreEntities())
			{
				var types = context.CPMessageQueues.Where(m => m.JobID == instance).Select(m => m.MessageType).ToList();
				Assert.Equal(new byte[] { 6, 6, 7, 7 }, types.OrderBy(t => t));
			}
		}

		[Fact]
		public void SearchJobWithMalformedIdThrowsFormatException()
		{
			Assert.Throws<FormatException>(() => new AgentDataService().SearchJob("not-a-guid", Guid.NewGuid().ToString()));
		}

		[Fact]
		public void JobChangeBuildsStatusMessageForStatusAndProgressMessageForCounts()
		{
			Guid id = Guid.NewGuid(), instance = Guid.NewGuid();
			new AgentDataService().SaveJob(NewJob(id, instance, 1, 0));
			var manager = new MessageManager();

			Assert.Empty(manager.CreateMessageFromJob(NewJob(id, instance, 1, 0)));

			var status = manager.CreateMessageFromJob(NewJob(id, instance, 3, 0)).Single();
			Assert.Equal((byte)MessageManager.MessageType.ScanPolicyStatus, status.MessageType);
			Assert.Equal(instance, status.JobID);
			Assert.Equal("3", Field(status, "Status"));

			var progress = manager.CreateMessageFromJob(NewJob(id, instance, 1, 7)).Single();
			Assert.Equal((byte)MessageManager.MessageType.ScanProgress, progress.MessageType);
			Assert.Equal("7", Field(progress, "IPsSoFar"));
			Assert.Equal(instance.ToString(), Field(progress, "GroupID"));
		}

		static string Field(CPMessageQueue row, string name)
		{
			return XElement.Parse(row.Message).Elements("field").Single(f => (string)f.Attribute("name") == name).Value;
		}

		[Theory]
		[InlineData("<item id=\"ID_ABORT_SCAN_POLICY\" type=\"COMMAND\"><GroupID>group-7</GroupID></item>", "AbortScanCommand", "RetStopScan_t(group-7)")]
		[InlineData("<item id=\"ID_CLEAN_JOB_FILES\" type=\"COMMAND\"><Flags>9</Flags></item>", "CleanJobFilesCommand", "RetClean_t(9)")]
		[InlineData("<item id=\"ID_GET_ENGINE_STATE\" type=\"COMMAND\" />", "GetEngineStateCommand", "RetGetEngineStatus_t()")]
		public void CommandItemIsQueuedAsItsCommandWhichCallsTheEngine(string itemXml, string command, string engineCall)
		{
			string log = Environment.GetEnvironmentVariable("RETRPC_LOG");
			long before = File.Exists(log) ? new FileInfo(log).Length : 0;

			Assert.Equal(MessageProcessStatusCode.Success, MessageItemFactory.GetMessageItem(XElement.Parse(itemXml)).Process());

			var dequeue = Task.Run(() => AgentInformation.GetAgentInformation().CommandQueue.Dequeue());
			Assert.True(dequeue.Wait(5000), "nothing was queued");
			Assert.Equal(command, dequeue.Result.GetType().Name);
			Assert.Equal(CommandStatusCode.Success, dequeue.Result.Execute());
			Assert.Contains(engineCall + " -> 0", File.ReadAllText(log).Substring((int)before));
		}

		[Fact]
		public void ScheduleTimerRaisesElapsedAtEachIntervalFromTheStartUntilStopped()
		{
			var times = new List<DateTime>();
			var timer = new ScheduleTimer();
			timer.Elapsed += (sender, e) => { lock (times) times.Add(e.EventTime); };
			DateTime start = DateTime.Now.AddMilliseconds(100);
			timer.AddEvent(new SimpleInterval(start, TimeSpan.FromMilliseconds(200)));

			timer.Start();
			Thread.Sleep(1000);
			timer.Stop();
			int count;
			lock (times) count = times.Count;
			Thread.Sleep(500);

			Assert.InRange(count, 3, 5);
			Assert.Equal(count, times.Count);
			Assert.Equal(Enumerable.Range(0, count).Select(i => start.AddMilliseconds(200 * i)), times);
		}
	}
}
