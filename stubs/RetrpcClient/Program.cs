// Stand-in for the scanner engine's command-line client retrpc_client.exe (ships with the engine,
// not in the tree), which ResetEngineCommand runs as "retrpc_client.exe Restart". It restarts
// nothing: it appends "retrpc_client(<arguments>) -> 0" to the engine stand-in's log ($RETRPC_LOG,
// else retrpc_c.log), prints what it was asked and exits 0.
using System;
using System.IO;

static class RetrpcClient
{
	static int Main(string[] args)
	{
		string line = string.Format("retrpc_client({0}) -> 0", string.Join(" ", args));
		File.AppendAllText(Environment.GetEnvironmentVariable("RETRPC_LOG") ?? "retrpc_c.log", line + "\n");
		Console.WriteLine(line);
		return 0;
	}
}
