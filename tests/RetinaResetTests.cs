using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Security.Tests
{
	public class RetinaResetTests
	{
		static readonly string Engine = Path.Combine(System.Environment.GetEnvironmentVariable("SCM_STATE_PATH"), "RetinaEngine");

		/// <summary>Runs RetinaReset's Main on the display of tests/run-tests.sh, pressing the given button of each
		/// message box in turn (and the last button of any box beyond them); returns the boxes' texts and what reached the engine.</summary>
		static List<string> Run(out string engineCalls, params string[] buttons)
		{
			string log = System.Environment.GetEnvironmentVariable("RETRPC_LOG");
			long before = File.Exists(log) ? new FileInfo(log).Length : 0;
			var shown = new List<string>();
			bool done = false;
			var answering = new Thread(() =>
			{
				while (!Volatile.Read(ref done))
				{
					Form box = null;
					try { box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm"); }
					catch (System.InvalidOperationException) { }
					if (box == null) { Thread.Sleep(100); continue; }
					box.Invoke((MethodInvoker)delegate
					{
						shown.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
						var choices = box.Controls.OfType<Button>().ToList();
						(shown.Count <= buttons.Length ? choices.First(b => b.Text == buttons[shown.Count - 1]) : choices.Last()).PerformClick();
					});
					while (box.Visible) Thread.Sleep(50);
				}
			});
			answering.Start();
			try { Assembly.Load("RetinaReset").EntryPoint.Invoke(null, new object[0]); }
			finally { Volatile.Write(ref done, true); answering.Join(); }
			engineCalls = File.Exists(log) ? File.ReadAllText(log).Substring((int)before) : "";
			return shown;
		}

		[Fact]
		public void YesWithTheEngineRunningCleansQueueScheduleLogsAndJobsAndReportsSuccess()
		{
			File.WriteAllText(Engine, "Running");
			string calls;
			var shown = Run(out calls, "Yes", "OK");
			Assert.Equal(2, shown.Count);
			Assert.StartsWith("This resets Retina to its default settings", shown[0]);
			Assert.Equal("Retina has been reset to its default settings.", shown[1]);
			Assert.Equal("RetClean_t(15) -> 0\n", calls);
		}

		[Fact]
		public void AnEngineErrorCodeIsReported()
		{
			File.WriteAllText(Engine, "Running");
			System.Environment.SetEnvironmentVariable("RETRPC_RESULT", "7");
			string calls;
			List<string> shown;
			try { shown = Run(out calls, "Yes", "OK"); }
			finally { System.Environment.SetEnvironmentVariable("RETRPC_RESULT", null); }
			Assert.Equal("Retina could not be reset to its default settings. Error code: 7", shown.Last());
			Assert.Equal("RetClean_t(15) -> 7\n", calls);
		}

		[Fact]
		public void AStoppedEngineIsStartedOnlyWhenTheUserAgrees()
		{
			string calls;
			File.WriteAllText(Engine, "Stopped");
			var shown = Run(out calls, "Yes", "No");
			Assert.Equal(2, shown.Count);
			Assert.StartsWith("The scanner engine service is not running", shown[1]);
			Assert.Equal("", calls);
			Assert.Equal("Stopped", File.ReadAllText(Engine));

			shown = Run(out calls, "Yes", "Yes", "OK");
			Assert.Equal(3, shown.Count);
			Assert.Equal("Running", File.ReadAllText(Engine));
			Assert.Equal("RetClean_t(15) -> 0\n", calls);
		}

		[Fact]
		public void NoAtTheFirstQuestionDoesNothing()
		{
			File.WriteAllText(Engine, "Stopped");
			string calls;
			var shown = Run(out calls, "No");
			Assert.Single(shown);
			Assert.Equal("", calls);
			Assert.Equal("Stopped", File.ReadAllText(Engine));
		}
	}
}
