using System.Diagnostics;
using System.IO;
using Xunit;

namespace Security.Tests
{
	public class BenchmarkReportsTests
	{
		const string Cdf = "http://checklists.nist.gov/xccdf/1.1";

		/// <summary>A job folder as the engine writes it: two scanned hosts and one whose credentials failed.</summary>
		static string MakeJob()
		{
			string id = Path.GetFileName(Product.NewFolder("job"));
			string dir = Path.Combine(Product.Output, "xccdf", id);
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "xccdf-status.xml"), "<xccdfStatus>" +
				"<Status><IP>10.1.1.1</IP><StatusMessage>done</StatusMessage><Reason>Success</Reason></Status>" +
				"<Status><IP>10.1.1.2</IP><StatusMessage>done</StatusMessage><Reason>Success</Reason></Status>" +
				"<Status><IP>10.1.1.3</IP><StatusMessage>logon failed</StatusMessage><Reason>Credential Error</Reason></Status></xccdfStatus>");
			foreach (string ip in new[] { "10.1.1.1", "10.1.1.2" })
			{
				File.WriteAllText(Path.Combine(dir, ip + "-xccdf-out.xml"), "<Benchmark xmlns=\"" + Cdf + "\" id=\"B1\"><status>accepted</status>" +
					"<Rule id=\"R1\" selected=\"true\"><title>Rule one</title></Rule>" +
					"<TestResult id=\"T1\" end-time=\"2026-12-13T10:00:00\"><target>host-" + ip + "</target><target-address>" + ip + "</target-address>" +
					"<rule-result idref=\"R1\"><result>pass</result></rule-result><score>100</score></TestResult></Benchmark>");
				File.WriteAllText(Path.Combine(dir, ip + "-OVAL-out.xml"), "<oval_results xmlns=\"http://oval.mitre.org/XMLSchema/oval-results-5\" " +
					"xmlns:sc=\"http://oval.mitre.org/XMLSchema/oval-system-characteristics-5\"><oval_definitions xmlns=\"http://oval.mitre.org/XMLSchema/oval-definitions-5\" />" +
					"<results><system><definitions /><sc:oval_system_characteristics><sc:system_info><sc:os_name>Linux</sc:os_name><sc:os_version>6.1.0</sc:os_version>" +
					"<sc:architecture>x86_64</sc:architecture><sc:primary_host_name>h</sc:primary_host_name><sc:interfaces><sc:interface><sc:interface_name>eth0</sc:interface_name>" +
					"<sc:ip_address>" + ip + "</sc:ip_address><sc:mac_address>00:11:22:33:44:55</sc:mac_address></sc:interface></sc:interfaces></sc:system_info>" +
					"</sc:oval_system_characteristics></system></results></oval_results>");
			}
			return id;
		}

		/// <summary>Runs the program in its own process: its System.Web calls swap Mono's configuration system for the whole AppDomain.</summary>
		static string Run(params string[] args)
		{
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(BenchmarkReports.Reports.BaseReport).Assembly.Location + "\" " + string.Join(" ", args));
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			using (Process program = Process.Start(start))
			{
				string output = program.StandardOutput.ReadToEnd();
				program.WaitForExit();
				return output;
			}
		}

		[Theory]
		[InlineData("MicroARF", "_DODMicroARF.xml", "host-10.1.1.1")]
		[InlineData("FullARF", "_DODFullARF.xml", "mac_address")]
		[InlineData("NISTARF", "_NISTARF11.xml", "report-request")]
		public void EachReportTypeCoversTheScannedHostsOnly(string type, string suffix, string element)
		{
			string id = MakeJob();
			string output = Run(id, type);

			string report = Path.Combine(Product.Root, "Reports", "Temp", "xccdf", id + suffix);
			Assert.Contains("Report Generated", output);
			string xml = File.ReadAllText(report);
			Assert.Contains(element, xml);
			Assert.Contains("10.1.1.2", xml);
			// the host whose Reason is not Success has no results and is left out
			Assert.DoesNotContain("10.1.1.3", xml);
		}

		[Fact]
		public void UnknownTypeAndUnknownJobAreReported()
		{
			Assert.Contains("Invalid report type: Other", Run(MakeJob(), "Other"));
			Assert.Contains("Requested job instance does not exist", Run("no-such-job", "MicroARF"));
		}
	}
}
