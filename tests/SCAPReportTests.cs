using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Security.Tests
{
	public class SCAPReportTests
	{
		/// <summary>A job folder as the engine writes it: 127.0.0.1 and 127.0.0.3 Success, 127.0.0.2 failed.</summary>
		static string makeJob(string id)
		{
			string xccdf = Path.Combine(Product.Output, "xccdf");
			string folder = Path.Combine(xccdf, id);
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(xccdf, "xccdf-jobs.xml"), "<xccdfJobLog><jobLogItem><InstanceID>" + id +
				"</InstanceID><JobName>Weekly</JobName><JobId>J1</JobId><startTime>2026-12-13T10:00:00</startTime>" +
				"<endTime>2026-12-13T10:05:00</endTime></jobLogItem></xccdfJobLog>");
			File.WriteAllText(Path.Combine(folder, "xccdf-status.xml"), "<xccdfStatus>" +
				"<Status><IP>127.0.0.1</IP><StatusMessage>done</StatusMessage><Reason>Success</Reason></Status>" +
				"<Status><IP>127.0.0.2</IP><StatusMessage>logon failure</StatusMessage><Reason>Credential Error</Reason></Status>" +
				"<Status><IP>127.0.0.3</IP><StatusMessage>done</StatusMessage><Reason>Success</Reason></Status></xccdfStatus>");
			foreach (string ip in new[] { "127.0.0.1", "127.0.0.2", "127.0.0.3" })
				File.WriteAllText(Path.Combine(folder, ip + "-xccdf-out.xml"),
					"<Benchmark xmlns=\"http://checklists.nist.gov/xccdf/1.1\" id=\"B1\"><title>Test Benchmark</title>" +
					"<Rule id=\"r1\"><title>Password Length</title></Rule><TestResult id=\"t\"><target>host-" + ip +
					"</target><target-address>" + ip + "</target-address><rule-result idref=\"r1\"><result>fail</result></rule-result></TestResult></Benchmark>");
			return folder;
		}

		static string run(params string[] args)
		{
			TextWriter old = Console.Out;
			StringWriter sw = new StringWriter();
			Console.SetOut(sw);
			try { Assembly.Load("SCAPReport").EntryPoint.Invoke(null, new object[] { args }); }
			finally { Console.SetOut(old); }
			return sw.ToString();
		}

		/// <summary>The bookmarks of the PDF as "title:page".</summary>
		static string[] bookmarks(string pdf, out int pages)
		{
			PdfDocument doc = PdfReader.Open(pdf, PdfDocumentOpenMode.Import);
			pages = doc.PageCount;
			string[] marks = new string[doc.Outlines.Count];
			for (int i = 0; i < marks.Length; i++)
			{
				PdfPage dest = doc.Outlines[i].DestinationPage;
				int n = 0;
				while (doc.Pages[n] != dest)
					n++;
				marks[i] = doc.Outlines[i].Title + ":" + (n + 1);
			}
			return marks;
		}

		static string text(string pdf, int page)
		{
			ProcessStartInfo psi = new ProcessStartInfo("pdftotext", string.Format("-f {0} -l {0} \"{1}\" -", page, pdf));
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			using (Process p = Process.Start(psi))
				return p.StandardOutput.ReadToEnd();
		}

		[Fact]
		public void MainWritesCoverAndOneBookmarkedPagePerSuccessHostUnderTheDefaultName()
		{
			string id = Guid.NewGuid().ToString("N");
			string folder = makeJob(id);

			run("", id);

			string pdf = Path.Combine(folder, "Weekly " + id + ".pdf");
			int pages;
			Assert.Equal(new[] { "127.0.0.1:2", "127.0.0.3:3" }, bookmarks(pdf, out pages));
			Assert.Equal(3, pages);
			Assert.Contains("Weekly", text(pdf, 1));
			string host = text(pdf, 2);
			Assert.Contains("host-127.0.0.1", host);
			Assert.Contains("Password Length", host);
			Assert.Contains("Page 2 of 3", host);
		}

		[Fact]
		public void TargetIpKeepsOnlyThatHostWhenItSucceeded()
		{
			string id = Guid.NewGuid().ToString("N");
			string folder = makeJob(id);
			string failed = Path.Combine(folder, "failed.pdf");

			run("", id, "127.0.0.3");
			run(failed, id, "127.0.0.2");

			int pages;
			Assert.Equal(new[] { "127.0.0.3:2" }, bookmarks(Path.Combine(folder, "Weekly " + id + " 127.0.0.3.pdf"), out pages));
			Assert.Equal(2, pages);
			Assert.Empty(bookmarks(failed, out pages));
			Assert.Equal(1, pages);
		}

		[Fact]
		public void UnknownInstanceIdPrintsTheErrorAndWritesNothing()
		{
			string pdf = Path.Combine(Product.NewFolder("scap"), "x.pdf");

			Assert.Contains("Error: Output Folder does not exist", run(pdf, "no-such-instance"));
			Assert.False(File.Exists(pdf));
		}
	}
}
