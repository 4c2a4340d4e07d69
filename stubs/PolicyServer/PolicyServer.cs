// Stand-in for the central policy server (a server that commands agents; not in the tree). A plain
// WCF basicHttp host of the agent's IRetinaPolicy contract: it logs every message it receives and
// answers a GetLatestItems request (item ID_GET_LATEST_ITEMS) with the XML document in the items
// file, which it then renames to <file>.sent, so each file is fed once. Anything else gets
// <Message type="Ack" />.
//   usage: mono PolicyServer.exe <address, e.g. http://127.0.0.1:8732/RetinaPolicy> <items file> [log file]
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Retina.Service.CoreManager.PolicyServiceReference;

namespace PolicyServerStandIn
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
	public class PolicyServer : IRetinaPolicy
	{
		readonly string itemsFile, logFile;

		public PolicyServer(string itemsFile, string logFile)
		{
			this.itemsFile = itemsFile;
			this.logFile = logFile;
		}

		public Stream ProcessAgentData(XElement agentMessage)
		{
			Log("received", agentMessage.ToString());
			string reply = "<Message type=\"Ack\" />";
			bool latest = agentMessage.Descendants("item").Any(i => (string)i.Attribute("id") == "ID_GET_LATEST_ITEMS");
			if (latest && File.Exists(itemsFile))
			{
				reply = File.ReadAllText(itemsFile);
				File.Delete(itemsFile + ".sent");
				File.Move(itemsFile, itemsFile + ".sent");
			}
			Log("answered", reply);
			return new MemoryStream(Encoding.UTF8.GetBytes(reply));
		}

		void Log(string what, string xml)
		{
			string text = string.Format("{0:o} {1}:{2}{3}{2}", DateTime.Now, what, Environment.NewLine, xml);
			Console.WriteLine(text);
			if (logFile != null)
				File.AppendAllText(logFile, text);
		}

		static void Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine("usage: PolicyServer.exe <address> <items file> [log file]");
				Environment.Exit(2);
			}
			var server = new PolicyServer(Path.GetFullPath(args[1]), args.Length > 2 ? Path.GetFullPath(args[2]) : null);
			var host = new ServiceHost(server);
			host.AddServiceEndpoint(typeof(IRetinaPolicy), new BasicHttpBinding(), args[0]);
			host.Open();
			Console.WriteLine("policy server stand-in listening on " + args[0]);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
