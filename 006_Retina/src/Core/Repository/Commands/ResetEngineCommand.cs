/*
 * Command that runs the RPC client executable with the argument Restart and returns its exit code
 * as a status code, or -1 if starting or reading the process throws.
 */
using System;

namespace Retina.Core.Repository.Commands
{
    public class ResetEngineCommand : BaseCommand
    {
        public ResetEngineCommand(string messageId)
            : base(messageId)
        {
        }

        public override CommandStatusCode Execute()
        {
            int result = -1;
            try
            {
                System.Diagnostics.Process process = new System.Diagnostics.Process();

                process.StartInfo.FileName = "retrpc_client.exe";
                process.StartInfo.Arguments = "Restart";
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardOutput = true;
                process.Start();
                // Standard output is drained before WaitForExit so the child cannot block on a
                // full pipe; the text itself is not used.
                string consoleOutput = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                result = process.ExitCode;

            }
            catch (Exception ex)
            {

            }
            return (CommandStatusCode)result;
        }
    }
}
