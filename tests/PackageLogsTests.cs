using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using PackageDiagnostics;
using Xunit;

namespace Security.Tests
{
	/// <summary>016 PackageLogs on PackageDiagnostics (011 + 020): the three package modes as Program
	/// joins them, then Program's argument rules, run as a user starts it (under Xvfb).</summary>
	public class PackageLogsTests
	{
		static string Temp { get { return Path.Combine(Product.Root, "Temp"); } }

		/// <summary>Lays out config files, logs and two jobs (101, 102) in the product folder.</summary>
		static void LayOut()
		{
			string root = Product.Root, scans = Product.Output;
			foreach (string f in new[] { "schedule.xml", "JobStatus.xml", "queue.xml", "AppSettings.xml", "retconfig.xml", "retinaconfig.xml", "remcp.xml", "options.ini" })
				File.WriteAllText(Path.Combine(root, f), "<" + f.Split('.')[0] + "/>");
			File.WriteAllText(Path.Combine(root, "Logs", "Retina_Engine.log"), "engine");
			File.WriteAllText(Path.Combine(root, "Logs", "Exceptions", "crash.dmp"), "dump");
			File.WriteAllText(Path.Combine(scans, "xccdf", "bench-xccdf.xml"), "<Benchmark/>");
			foreach (string id in new[] { "101", "102" })
			{
				File.WriteAllText(Path.Combine(root, "Jobs", id + "_RetinaJob.xml"), "<retinajob><options><database source=\"local\">Scan" + id + "</database></options></retinajob>");
				File.WriteAllText(Path.Combine(root, "Requests", id + "_RetinaScanRequest.xml"), "<retinascanrequest><xccdffiles><xccdffile>bench-xccdf.xml</xccdffile></xccdffiles></retinascanrequest>");
				File.WriteAllText(Path.Combine(scans, "Scan" + id + ".rtd"), "scan " + id);
				Directory.CreateDirectory(Path.Combine(scans, "xccdf", "guid-" + id));
				File.WriteAllText(Path.Combine(scans, "xccdf", "guid-" + id, "xccdf-status.xml"), "<status/>");
			}
			File.WriteAllText(Path.Combine(scans, "xccdf", "xccdf-jobs.xml"), "<xccdfJobLog><jobLogItem><JobId>101</JobId><InstanceID>guid-101</InstanceID></jobLogItem></xccdfJobLog>");
		}

		/// <summary>As Program.Main: Init, then the shared Settings and the mode.</summary>
		static Settings Join(PackageCreationMode mode)
		{
			LayOut();
			Settings settings = new Settings();
			Assert.True(settings.Init());
			PackageManager.Settings = settings;
			PackageManager.PackageCreationMode = mode;
			return settings;
		}

		static List<string> Entries(string zip)
		{
			using (var file = new ICSharpCode.SharpZipLib.Zip.ZipFile(zip))
				return file.Cast<ICSharpCode.SharpZipLib.Zip.ZipEntry>().Select(e => e.Name).ToList();
		}

		[Fact]
		public void AllJobsPackageHoldsConfigLogsJobsScansAndRegistry()
		{
			Join(PackageCreationMode.AllJobs);
			var messages = new List<string>();
			PackageManager.MessageReceivedHandler handler = m => messages.Add(m);
			PackageManager.MessageReceived += handler;
			try { Assert.True(PackageManager.CreatePackage()); }
			finally { PackageManager.MessageReceived -= handler; }

			string zip = Path.Combine(Temp, "CompletePackage.zip");
			Assert.Equal("DONE:" + zip, messages.Last().Replace('\\', '/').Replace("//", "/"));
			var entries = Entries(zip);
			foreach (string e in new[] { "schedule.xml", "options.ini", "Logs/Retina_Engine.log", "Logs/Exceptions/crash.dmp", "Scans/Jobs/101_RetinaJob.xml",
				"Scans/ScanRequests/102_RetinaScanRequest.xml", "Scans/Scan102.rtd", "Scans/XCCDF/guid-101/xccdf-status.xml", "pelsaTro_RegistryKeys.reg" })
				Assert.Contains(e, entries);
			Assert.False(Directory.Exists(Path.Combine(Temp, "CompletePackage")));
		}

		[Fact]
		public void GuiPackageLeavesOutTheUntickedItems()
		{
			Settings settings = Join(PackageCreationMode.GUI);
			settings.IncludeEngineLogs = false;
			settings.IncludeRegistryKeys = false;
			Assert.True(PackageManager.CreatePackage());

			var entries = Entries(Path.Combine(Temp, "CompletePackage.zip"));
			Assert.DoesNotContain("Logs/Retina_Engine.log", entries);
			Assert.DoesNotContain("pelsaTro_RegistryKeys.reg", entries);
			Assert.Contains("Logs/Exceptions/crash.dmp", entries);
			Assert.Contains("Scans/Jobs/101_RetinaJob.xml", entries);
		}

		[Fact]
		public void OneJobPackageHoldsThatJobsFilesOnly()
		{
			Join(PackageCreationMode.OneJob);
			PackageManager.JobIDs = new Hashtable { { "101", "1" } };
			Assert.True(PackageManager.CreatePackageForSingleJob());

			var entries = Entries(Path.Combine(Temp, "101.zip"));
			foreach (string e in new[] { "schedule.xml", "Scans/Jobs/101_RetinaJob.xml", "Scans/ScanRequests/101_RetinaScanRequest.xml", "Scans/Scan101.rtd",
				"Scans/Xccdf/xccdf-status.xml", "Xccdf/bench-xccdf.xml", "pelsaTro_RegistryKeys.reg" })
				Assert.Contains(e, entries);
			Assert.DoesNotContain(entries, e => e.Contains("102") && !e.StartsWith("Xccdf/"));
		}

		[Fact]
		public void UnknownJobGivesAPackageWithoutJobFiles()
		{
			Join(PackageCreationMode.OneJob);
			PackageManager.JobIDs = new Hashtable { { "999", "1" } };
			Assert.True(PackageManager.CreatePackageForSingleJob());

			var entries = Entries(Path.Combine(Temp, "999.zip"));
			Assert.Contains("schedule.xml", entries);
			Assert.DoesNotContain(entries, e => e.EndsWith(".xml") && e.StartsWith("Scans/"));
			Assert.DoesNotContain(entries, e => e.EndsWith(".rtd"));
		}

		#region Program's arguments (PackageLogs.exe under Mono and Xvfb)

		static Process Start(string args)
		{
			LayOut();
			var start = new ProcessStartInfo("mono", "\"" + typeof(PackageLogs.SupportTool).Assembly.Location + "\" " + args);
			start.UseShellExecute = false;
			start.WorkingDirectory = Product.Root;
			return Process.Start(start);
		}

		static bool WaitFor(Func<bool> done, int seconds)
		{
			for (int i = 0; i < seconds * 5; i++, Thread.Sleep(200))
				if (done()) return true;
			return done();
		}

		static void Stop(Process p)
		{
			if (!p.HasExited) p.Kill();
			p.WaitForExit();
		}

		static string Xdotool(string args)
		{
			var start = new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true };
			using (Process p = Process.Start(start))
			{
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return output.Trim();
			}
		}

		[Theory]
		[InlineData("", "CompletePackage.zip", "CompletePackage")]
		[InlineData("groupid=1 jobid=101", "101.zip", "101_RetinaJob")]
		[InlineData("JOBID=101=2 GROUPID=1", ".zip", "_RetinaJob")]
		public void ArgumentsChooseThePackage(string args, string zip, string workFolder)
		{
			File.Delete(Path.Combine(Temp, zip));
			Process p = Start(args);
			try
			{
				Assert.True(WaitFor(() => File.Exists(Path.Combine(Temp, zip)) && !Directory.Exists(Path.Combine(Temp, workFolder)), 60));
			}
			finally { Stop(p); }
		}

		[Fact]
		public void GuiOpensTheOptionsFormOnlyWhenSpelledExactly()
		{
			File.Delete(Path.Combine(Temp, "CompletePackage.zip"));
			Process p = Start("/GUI");
			try
			{
				Assert.True(WaitFor(() => Xdotool("search --name \"Package Support Files\"") != "", 60));
				Assert.False(p.HasExited);
			}
			finally { Stop(p); }

			// any other single argument leaves the mode unset: nothing opens and the program ends
			p = Start("/gui");
			Assert.True(p.WaitForExit(60000));
			Assert.False(File.Exists(Path.Combine(Temp, "CompletePackage.zip")));
		}

		[Fact]
		public void ThreeArgumentsAreRefusedWithAMessage()
		{
			File.Delete(Path.Combine(Temp, "101.zip"));
			Process p = Start("JOBID=101 GROUPID=1 extra");
			try
			{
				// the message box holds the program until OK
				Assert.False(p.WaitForExit(8000));
				Xdotool("key Return");
				Assert.True(p.WaitForExit(20000));
			}
			finally { Stop(p); }
			Assert.False(File.Exists(Path.Combine(Temp, "101.zip")));
		}

		#endregion
	}
}
