/*
 * Shows packaging progress. A one-shot timer starts the package run after the form appears, and
 * PackageManager reports back through its static MessageReceived event. Each message is moved onto
 * the UI thread and then does one of three things: it advances the bar, fills the bar on
 * completion, or, for DONE, shows the file name, a folder link and the exit button. The button
 * text set on load decides whether leaving closes only this form or ends the application.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using PackageDiagnostics;

namespace PackageLogs
{
    public partial class SupportTool : Form
    {
        public SupportTool()
        {
            InitializeComponent();

            // The event is static, so this form stays subscribed until the handler is removed when
            // the form closes, and each new SupportTool adds its own handler.
            PackageManager.MessageReceived += new PackageManager.MessageReceivedHandler(Form1_MessageReceived);
            FormClosed += delegate { PackageManager.MessageReceived -= new PackageManager.MessageReceivedHandler(Form1_MessageReceived); };
        }

        /// <summary>
        /// Messages are matched by prefix, in this order: completion first, then DONE, and every
        /// other message counts as one step.
        /// </summary>
        private void DisplayMessage(string sMsg)
        {
            if (sMsg.StartsWith("Process Completed"))
            {
                // Step 100 on a 0 to 100 bar fills it in one call, because PerformStep stops at
                // Maximum; the extra calls leave it full.
                progressBar1.Step = 100;
                progressBar1.PerformStep();
                progressBar1.PerformStep();
                progressBar1.PerformStep();

                // Refresh repaints at once instead of waiting for the message loop.
                progressBar1.Refresh();
                label1.Text = sMsg;
                label1.Refresh();
                return;
            }
            if (sMsg.StartsWith("DONE"))
            {
                // For DONE:C:\Out\pkg.zip, filePath becomes C:\Out\pkg.zip and the label shows
                // pkg.zip.
                filePath = sMsg.Replace("DONE:", "");
                labelFileName.Text = System.IO.Path.GetFileName(filePath);
                labelFileName.Visible = true;
                linkFile.Visible = true;
                btnExit.Visible = true;
            }
            else
            {
                label1.Text = sMsg;
                label1.Refresh();
                // With the step of 10 set in ProcessRequest, ten ordinary messages fill the bar,
                // and later ones leave it at 100.
                progressBar1.PerformStep();
            }
        }

        private void Form1_MessageReceived(string sMsg)
        {
            // Invoke runs DisplayMessage on the form's thread and blocks the raiser until it
            // returns, so the event may be raised from any thread and messages are shown in order.
            Invoke(new PackageManager.MessageReceivedHandler(DisplayMessage), sMsg);
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // btnExit_Click checks this text to decide between closing and exiting.
            if(PackageManager.PackageCreationMode == PackageCreationMode.GUI)
            {
                btnExit.Text = "Close";
            }
        }
        private void ProcessRequest()
        {
            // GUI and AllJobs both call CreatePackage, while OneJob relies on the JobIDs table
            // that Program stored.
            if (PackageManager.PackageCreationMode == PackageCreationMode.GUI)
            {
                progressBar1.Maximum = 100;
                progressBar1.Minimum = 0;
                progressBar1.Step = 10;
                progressBar1.Value = 0;
                progressBar1.Visible = true;
                
                PackageManager.CreatePackage();
            }
             else if (PackageManager.PackageCreationMode == PackageCreationMode.AllJobs)
            {
                progressBar1.Visible = true;
                progressBar1.Maximum = 100;
                progressBar1.Minimum = 0;
                progressBar1.Value = 0;
                progressBar1.Step = 10;
                PackageManager.CreatePackage();
            }
            else if (PackageManager.PackageCreationMode == PackageCreationMode.OneJob)
            {
                progressBar1.Visible = true;
                progressBar1.Maximum = 100;
                progressBar1.Minimum = 0;
                progressBar1.Value = 0;
                progressBar1.Step = 10;
                PackageManager.CreatePackageForSingleJob();
            }
        }
        /// <summary>
        /// Parses the arguments itself and runs a single job only when both ids are non-empty;
        /// otherwise nothing starts.
        /// </summary>
        private void ProcessRequest_old()
        {

            string[] args = Environment.GetCommandLineArgs();
            string sJobID = "";
            string sGroupID = "";
            bool bAllJobs = false;
            bool bSingleJob = false;

            if (args.Length == 1)
            {
                bAllJobs = true;
            }
            else
            {
                bSingleJob = true;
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

            }

            if (bAllJobs)
            {
                progressBar1.Maximum = 100;
                progressBar1.Minimum = 0;
                progressBar1.Step = 10;
                progressBar1.Value = 0;
                progressBar1.Visible = true;
                ProcessAllJobs0();
            }
            else if (bSingleJob && sJobID != "" && sGroupID != "")
            {
                progressBar1.Visible = true;
                progressBar1.Maximum = 100;
                progressBar1.Minimum = 0;
                progressBar1.Value = 0;
                progressBar1.Step = 10;
                ProcessOneJob(sJobID, sGroupID);
            }
        }
        private void ProcessOneJob(string sJobID, string sGroupID)
        {
            Hashtable ht = new Hashtable();
            ht.Add(sJobID, sGroupID);
            // Builds its own Settings instead of using PackageManager.Settings, and returns
            // quietly if Init fails.
            Settings settings = new Settings();
            if (!settings.Init()) return;

            PackageManager.CreatePackage(settings, ht);

        }
        private void ProcessAllJobs()
        {
            Settings settings = new Settings();
            if (!settings.Init()) return;
            settings.IncludeXccdfFiles = false;
            PackageManager.CreatePackage(settings);
        }
        public void ProcessAllJobs0()
        {
            PackageManager.CreatePackage();
        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Running from the timer lets the form show before work begins, and disabling the
            // timer after the first tick makes this a single start.
            ProcessRequest();
            timer1.Enabled = false;
        }
        private void btnExit_Click(object sender, EventArgs e)
        {
            if (btnExit.Text == "Close")
            {
                // The FormClosed handler removes it again when Close runs; removing a handler that
                // is no longer attached does nothing.
                PackageManager.MessageReceived -= new PackageManager.MessageReceivedHandler(Form1_MessageReceived);
                Close();
            }
            else
            {
                Application.Exit();
            }

        }
        private void linkFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the folder holding the package through the shell; the link is visible only
            // after a DONE message has set filePath.
            System.Diagnostics.ProcessStartInfo pro = new System.Diagnostics.ProcessStartInfo(System.IO.Path.GetDirectoryName(filePath));
            pro.UseShellExecute = true;
            System.Diagnostics.Process.Start(pro);
            
        }
    }
}
