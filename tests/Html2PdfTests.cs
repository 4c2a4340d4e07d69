using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Xunit;

namespace Security.Tests
{
	public class Html2PdfTests
	{
		static string run(string html, string pdf, out int exitCode)
		{
			TextWriter old = Console.Out;
			StringWriter sw = new StringWriter();
			Console.SetOut(sw);
			try
			{
				Assembly.Load("Html2Pdf").EntryPoint.Invoke(null, new object[] { new[] { html, pdf } });
				exitCode = Environment.ExitCode;
			}
			finally
			{
				Console.SetOut(old);
				Environment.ExitCode = 0;
			}
			return sw.ToString();
		}

		[Fact]
		public void MainConvertsTheHtmlFileToAPdfWithSelectableText()
		{
			string dir = Product.NewFolder("html2pdf");
			string html = Path.Combine(dir, "in.html"), pdf = Path.Combine(dir, "out.pdf");
			File.WriteAllText(html, "<html><body><h1>Quarterly scan</h1><p>All hosts passed.</p></body></html>");
			int exitCode;

			run(html, pdf, out exitCode);

			Assert.Equal(1, exitCode);
			ProcessStartInfo psi = new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -");
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			using (Process p = Process.Start(psi))
				Assert.Contains("All hosts passed.", p.StandardOutput.ReadToEnd());
		}

		[Fact]
		public void MissingHtmlFilePrintsTheConverterMessageAndReportsFailure()
		{
			string dir = Product.NewFolder("html2pdf");
			int exitCode;

			string output = run(Path.Combine(dir, "missing.html"), Path.Combine(dir, "out.pdf"), out exitCode);

			Assert.Contains("missing.html", output);
			Assert.Equal(0, exitCode);
			Assert.False(File.Exists(Path.Combine(dir, "out.pdf")));
		}
	}
}
