using System;
using System.IO;
using System.Xml;
using pelsaTro.Common;
using pelsaTro.Common.Helper;
using Xunit;

namespace Security.Tests
{
	public class pelsaTroCommonTests
	{
		[Fact]
		public void ScanRequestExpandsEachAddressKindDropsOmitsAndReadsTheStoredCredential()
		{
			string groups = Path.Combine(Product.Root, "Groups", "Address");
			Directory.CreateDirectory(groups);
			File.WriteAllText(Path.Combine(groups, "lab.xml"),
				"<addresses><address type=\"single\">10.1.4.1</address><address type=\"single\" omit=\"true\">10.1.1.1</address></addresses>");
			string file = Path.Combine(Product.NewFolder("rsr"), "request.xml");
			File.WriteAllText(file, "<retinascanrequest id=\"42\"><addresses>" +
				"<address type=\"single\">10.1.1.1</address><address>10.1.1.9</address>" +
				"<address type=\"range\">10.1.2.254-10.1.3.1</address>" +
				"<address type=\"cidr\">10.1.5.6/30</address>" +
				"<address type=\"single\" omit=\"true\">10.1.2.255</address></addresses>" +
				"<addressfiles><addressfile>lab</addressfile></addressfiles>" +
				"<credentials><credential>scan1</credential></credentials>" +
				"<xccdffiles><xccdffile>bench.xml</xccdffile></xccdffiles><job>J7</job></retinascanrequest>");

			RetinaScanRequestDoc doc = new RetinaScanRequestDoc(file);
			Assert.True(doc.load());

			Assert.Equal(new[] { "10.1.1.9", "10.1.2.254", "10.1.3.0", "10.1.3.1", "10.1.5.4", "10.1.5.5", "10.1.5.6", "10.1.5.7", "10.1.4.1" },
				doc.rsr.procAddr.ToArray());
			Assert.Equal("J7", doc.rsr.job);
			Assert.Equal("bench.xml", doc.rsr.xccdffiles[0]);
			// stored by the installer stand-in as LSA private data "_scan1" (tests/run-tests.sh)
			Assert.Equal("scanuser", doc.rsr.Credentials["scan1"].UserName);
			Assert.Equal("pw:1", doc.rsr.Credentials["scan1"].Password);
		}

		[Fact]
		public void StatusLogKeepsOneStatusPerHostWhereTheReportsReadIt()
		{
			string guid = Guid.NewGuid().ToString();
			StatusLog.sAddTargetStatus("10.2.0.1", StatusLog.TSEnum.TS_ERR_IPC, "Error Making IPC connection: 53");
			StatusLog.sAddTargetStatus("10.2.0.2", StatusLog.TSEnum.TS_ERR_CREDENTIALS, "Error Getting credentials");
			StatusLog.sAddTargetStatus("10.2.0.1", StatusLog.TSEnum.TS_SUCESS, "Completed Correctly");
			RetinaDetails.sl.SetGuid(guid);
			Assert.True(RetinaDetails.sl.save());

			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(Product.Output, "xccdf", guid, "xccdf-status.xml"));
			Assert.Equal(1, doc.SelectNodes("/xccdfStatus/Status[IP='10.2.0.1']").Count);
			Assert.Equal("Success", doc.SelectSingleNode("/xccdfStatus/Status[IP='10.2.0.1']/Reason").InnerText);
			Assert.Equal("Credential Error", doc.SelectSingleNode("/xccdfStatus/Status[IP='10.2.0.2']/Reason").InnerText);
		}

		[Fact]
		public void JobLogUpdatesARunByInstanceAndKeepsTheOthers()
		{
			JobLogItem run = new JobLogItem { InstanceID = Guid.NewGuid().ToString(), JobId = "7", JobName = "weekly" };
			JobLogItem other = new JobLogItem { InstanceID = Guid.NewGuid().ToString(), JobId = "8" };
			Assert.True(xccdfJobLog.AddJobLog(run));
			Assert.True(xccdfJobLog.AddJobLog(other));
			run.Status = "Completed";
			run.endTime = DateTime.Now;
			Assert.True(xccdfJobLog.AddJobLog(run));

			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(Product.Output, "xccdf", "xccdf-jobs.xml"));
			XmlNodeList items = doc.SelectNodes(string.Format("xccdfJobLog/jobLogItem[InstanceID = '{0}']", run.InstanceID));
			Assert.Equal(1, items.Count);
			Assert.Equal("Completed", items[0]["Status"].InnerText);
			Assert.Equal("7", items[0]["JobId"].InnerText);
			Assert.NotNull(items[0]["startTime"]);
			Assert.Equal("Running", doc.SelectSingleNode(string.Format("xccdfJobLog/jobLogItem[InstanceID = '{0}']/Status", other.InstanceID)).InnerText);
		}

		[Fact]
		public void LogWritesTheEngineLogThatDiagnosticsCollect()
		{
			Log.Init();
			string text = "XCCDF Engine Start " + Guid.NewGuid();
			Log.writeline(Log.SEV.DEBUG, Log.EVT.Scan, text);
			string[] files = Directory.GetFiles(Product.Path("Logs"), "*_XCCDFEngine.log");
			Assert.Single(files);
			using (StreamReader reader = new StreamReader(new FileStream(files[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				Assert.Contains(text, reader.ReadToEnd());
		}

		private static SSH Connect(string password, string key)
		{
			return new SSH(Environment.GetEnvironmentVariable("SSH_TEST_HOST"), int.Parse(Environment.GetEnvironmentVariable("SSH_TEST_PORT")),
				Environment.GetEnvironmentVariable("SSH_TEST_USER"), password, key);
		}

		[Fact]
		public void SshRunsCommandsAndReportsTheirExitStatus()
		{
			using (SSH ssh = Connect(null, Environment.GetEnvironmentVariable("SSH_TEST_KEY")))
			{
				string output;
				Assert.Equal(0u, ssh.DoCommand("uname -s", ssh.CommandMode, out output));
				Assert.Equal("Linux", output.Trim());
				Assert.Equal(3u, ssh.DoCommand("echo no >&2; exit 3", SSH.MODE_EXEC | SSH.MODE_STDERR, out output));
				Assert.Equal("no", output.Trim());
				// a device's interactive session: lines typed in, output read until the shell closes
				Assert.Equal(0u, ssh.DoCommand("echo shell-$((6*7))\rexit\r", SSH.MODE_SHELL, out output));
				Assert.Contains("shell-42", output);
			}
		}

		[Fact]
		public void SshReportsAWrongPassword()
		{
			Assert.Throws<Renci.SshNet.Common.SshAuthenticationException>(() => Connect("wrong-password", null));
		}
	}
}
