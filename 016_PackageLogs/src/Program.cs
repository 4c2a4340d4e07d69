/*
 * Starts the application by reading the command line to choose how the package is made, then
 * loading settings and opening either the options form or the progress form.
 * ProcessCommandLineArgs must run first, because Main branches on the mode it stores in
 * PackageManager. A failed argument check or settings load ends the program before any form opens.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using PackageDiagnostics;

namespace PackageLogs
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both calls must come before the first window is created, including any message box
            // that ProcessCommandLineArgs shows.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (!ProcessCommandLineArgs()) return;
            Settings settings = new Settings();
            if(!settings.Init())
            {
                return;
            }
            // This one Settings object is shared through PackageManager, and frmOptions later
            // changes its values in place.
            PackageManager.Settings = settings;
            if(PackageManager.PackageCreationMode == PackageCreationMode.GUI)
            {
                Application.Run(new frmOptions());
            }
            else if (PackageManager.PackageCreationMode == PackageCreationMode.AllJobs)
            {
                Application.Run(new SupportTool());
            }
            else if (PackageManager.PackageCreationMode == PackageCreationMode.OneJob)
            {
                Application.Run(new SupportTool());
            }
        }
        private static bool ProcessCommandLineArgs()
        {
            // GetCommandLineArgs puts the program path at index 0, so a length of 1 means no
            // arguments and a length of 3 means two.
            string[] args = Environment.GetCommandLineArgs();
            string sJobID = "";
            string sGroupID = "";
            try
            {
                if (args.Length == 1)
                {
                    PackageManager.PackageCreationMode = PackageCreationMode.AllJobs;
                }
                else if (args.Length == 2)
                {
                    // Only an exact, case-sensitive /GUI sets a mode here; any other single
                    // argument still returns true with the mode unchanged.
                    if (args[1] == "/GUI")
                    {
                        PackageManager.PackageCreationMode = PackageCreationMode.GUI;
                    }
                }
                else if (args.Length == 3)
                {
                    PackageManager.PackageCreationMode = PackageCreationMode.OneJob;
                    // The prefix match ignores case, and a value is taken only from a name=value
                    // pair with one equals sign. For example, JobID=42 gives "42", while JobID= or
                    // JobID=4=2 leaves the id empty.
                    foreach (string arg in args)
                    {
                        if (arg.ToUpper().StartsWith("JOBID"))
                        {
                            string[] results = arg.Split("=".ToCharArray());
                            if (results.Length == 2 && results[1].Trim() != "")
                            {
                                sJobID = results[1].Trim();
                            }
                        }
                        else if (arg.ToUpper().StartsWith("GROUPID"))
                        {
                            string[] results = arg.Split("=".ToCharArray());
                            if (results.Length == 2 && results[1].Trim() != "")
                            {
                                sGroupID = results[1].Trim();
                            }
                        }
                    }
                    // The table holds one entry keyed by job id, with the group id as its value.
                    Hashtable ht = new Hashtable();
                    ht.Add(sJobID, sGroupID);
                    PackageManager.JobIDs = ht ;
                }
                else
                {
                    MessageBox.Show("Invalid Number of Parameters passed.");
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
            return true;
        }
    }
}
