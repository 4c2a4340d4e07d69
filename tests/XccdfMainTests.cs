using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// xccdf_main (023) with xccdf (007) and Oval5 (015): the example benchmark of data/Examples
	/// scanned on this machine over SSH (tests/run-tests.sh starts sshd and stores the default
	/// credential for its account).
	/// </summary>
	public class XccdfMainTests
	{
		/// <summary>
		/// Copies the example benchmark into the product's benchmark folder (each file passed through
		/// edit), writes a scan request for the addresses with the example profile and runs Main as
		/// the engine starts it. Returns the job's output folder.
		/// </summary>
		static string Scan(Func<string, string, string> edit, params string[] addresses)
		{
			string bench = Path.GetFileName(Product.NewFolder("bench"));
			string dir = Path.Combine(Product.Root, "Scans", "xccdf", bench);
			Directory.CreateDirectory(dir);
			foreach (string f in Directory.GetFiles(Path.Combine(Product.Path("data"), "Examples")))
				File.WriteAllText(Path.Combine(dir, Path.GetFileName(f)), edit(Path.GetFileName(f), File.ReadAllText(f)));
			string addressList = "";
			foreach (string a in addresses)
				addressList += "<address type=\"single\">" + a + "</address>";
			string request = Path.Combine(Product.Root, "ScanRequests", bench + ".xml");
			File.WriteAllText(request, "<retinascanrequest id=\"7\"><addresses>" + addressList + "</addresses>" +
				"<xccdffiles><xccdffile>" + bench + "/example-xccdf.xml</xccdffile></xccdffiles>" +
				"<xccdfprofile>example-profile</xccdfprofile><job>J7</job><xccdfjobname>Example job</xccdfjobname></retinascanrequest>");
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\pelsaTro\Retina\5.0"))
				key.SetValue("SSHPort", Environment.GetEnvironmentVariable("SSH_TEST_PORT"));
			// the engine runs one job per process: a new process starts with empty benchmark caches
			xccdf.XCCDF_Cache.xccdfItem = null;
			xccdf.XCCDF_Cache.xccdfbms = null;

			string guid = Guid.NewGuid().ToString();
			CloseEngineLog();
			object rc;
			try
			{
				rc = Assembly.Load("xccdf_main").EntryPoint.Invoke(null, new object[] { new string[] { request, guid } });
			}
			finally
			{
				CloseEngineLog();
			}
			Assert.Equal(1, rc);
			return Path.Combine(Product.Output, "xccdf", guid);
		}

		/// <summary>The engine log file that Log.Init opens (once per engine process) is closed again.</summary>
		static void CloseEngineLog()
		{
			TraceListener log = pelsaTro.Common.Log.Logger.Listeners["XCCDFEngineFile"];
			if (log != null)
			{
				log.Close();
				pelsaTro.Common.Log.Logger.Listeners.Remove(log);
			}
		}

		static string Unchanged(string file, string text)
		{
			return text;
		}

		static XmlDocument Load(string file, out XmlNamespaceManager ns)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			ns = new XmlNamespaceManager(doc.NameTable);
			ns.AddNamespace("cdf", "http://checklists.nist.gov/xccdf/1.1");
			ns.AddNamespace("res", "http://oval.mitre.org/XMLSchema/oval-results-5");
			return doc;
		}

		static string RuleResult(string job, string rule)
		{
			XmlNamespaceManager ns;
			XmlDocument doc = Load(Path.Combine(job, "127.0.0.1-xccdf-out.xml"), out ns);
			return doc.SelectSingleNode("//cdf:TestResult/cdf:rule-result[@idref='" + rule + "']/cdf:result", ns).InnerText;
		}

		static XmlNode OvalResult(string job, string definition)
		{
			XmlNamespaceManager ns;
			XmlDocument doc = Load(Path.Combine(job, "127.0.0.1-example-oval-out.xml"), out ns);
			return doc.SelectSingleNode("//res:system/res:definitions/res:definition[@definition_id='" + definition + "']", ns);
		}

		[Fact]
		public void MainScansTheRequestsHostsAndRecordsTheJobAndEachHost()
		{
			string job = Scan(Unchanged, "127.0.0.1", "127.0.0.2");

			XmlDocument jobs = new XmlDocument();
			jobs.Load(Path.Combine(Product.Output, "xccdf", "xccdf-jobs.xml"));
			XmlNode item = jobs.SelectSingleNode("/xccdfJobLog/jobLogItem[InstanceID='" + Path.GetFileName(job) + "']");
			Assert.Equal("7", item["JobId"].InnerText);
			Assert.Equal("Completed", item["Status"].InnerText);

			XmlDocument status = new XmlDocument();
			status.Load(Path.Combine(job, "xccdf-status.xml"));
			Assert.Equal("Success", status.SelectSingleNode("/xccdfStatus/Status[IP='127.0.0.1']/Reason").InnerText);
			// nothing listens on 127.0.0.2: recorded as failed, no results
			Assert.NotEqual("Success", status.SelectSingleNode("/xccdfStatus/Status[IP='127.0.0.2']/Reason").InnerText);
			Assert.False(File.Exists(Path.Combine(job, "127.0.0.2-xccdf-out.xml")));

			// as this machine is: root has user id 0; sshd's own configuration decides the other rule
			Assert.Equal("pass", RuleResult(job, "rule-root-uid"));
			bool noRootLogin = Regex.IsMatch(File.ReadAllText("/etc/ssh/sshd_config"), @"^\s*PermitRootLogin\s+no\s*$", RegexOptions.Multiline);
			Assert.Equal(noRootLogin ? "pass" : "fail", RuleResult(job, "rule-no-root-login"));
			Assert.Equal("true", OvalResult(job, "oval:example:def:1").Attributes["result"].Value);
		}

		[Fact]
		public void ARuleTheProfileDoesNotSelectIsNotEvaluated()
		{
			string job = Scan((file, text) => text.Replace("<select idref=\"rule-no-root-login\" selected=\"true\"/>",
				"<select idref=\"rule-no-root-login\" selected=\"false\"/>"), "127.0.0.1");

			Assert.Equal("notselected", RuleResult(job, "rule-no-root-login"));
			Assert.Null(OvalResult(job, "oval:example:def:2"));
			Assert.Equal("pass", RuleResult(job, "rule-root-uid"));
		}

		[Fact]
		public void ARuleWhoseCheckFailsIsRecordedAsFailed()
		{
			string job = Scan((file, text) => text.Replace("^root:[^:]*:0:", "^root:[^:]*:4711:"), "127.0.0.1");

			Assert.Equal("fail", RuleResult(job, "rule-root-uid"));
			Assert.Equal("false", OvalResult(job, "oval:example:def:1").Attributes["result"].Value);
		}

		[Fact]
		public void TheScoreIsWrittenAsAnXmlDecimalUnderACommaCulture()
		{
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			string job;
			try { job = Scan(Unchanged, "127.0.0.1"); }
			finally { Thread.CurrentThread.CurrentCulture = culture; }

			XmlNamespaceManager ns;
			XmlDocument doc = Load(Path.Combine(job, "127.0.0.1-xccdf-out.xml"), out ns);
			Assert.Matches(@"^\d+\.\d{4}$", doc.SelectSingleNode("//cdf:TestResult/cdf:score", ns).InnerText);
		}

		[Fact]
		public void AProfileRefineRuleChangesOnlyWhatItGives()
		{
			// severity alone: each rule keeps its weight of 1 and its role
			string job = Scan((file, text) => text.Replace("<select idref=\"rule-no-root-login\" selected=\"true\"/>",
				"<select idref=\"rule-no-root-login\" selected=\"true\"/><refine-rule idref=\"rule-root-uid\" severity=\"low\"/><refine-rule idref=\"rule-no-root-login\" severity=\"low\"/>"), "127.0.0.1");

			XmlNamespaceManager ns;
			XmlDocument doc = Load(Path.Combine(job, "127.0.0.1-xccdf-out.xml"), out ns);
			XmlElement rule = (XmlElement)doc.SelectSingleNode("//cdf:Rule[@id='rule-root-uid']", ns);
			Assert.Equal("low", rule.GetAttribute("severity"));
			Assert.Equal("1.0", rule.GetAttribute("weight"));
			Assert.False(rule.HasAttribute("role"));
			Assert.Equal(RuleResult(job, "rule-no-root-login") == "pass" ? 100M : 50M,
				decimal.Parse(doc.SelectSingleNode("//cdf:TestResult/cdf:score", ns).InnerText, CultureInfo.InvariantCulture));
		}
	}
}
