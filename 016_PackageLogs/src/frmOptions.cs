/*
 * Lets the user pick which kinds of support files go into the package. The choices are written
 * into the settings shared through PackageManager, and a SupportTool is then opened to build the
 * package.
 */
using System;
using System.Windows.Forms;
using PackageDiagnostics;

namespace PackageLogs
{
    public partial class frmOptions : Form
    {
        public frmOptions()
        {
            InitializeComponent();
        }

        private void frmOptions_Load(object sender, EventArgs e)
        {
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            // The values are written before the check below, so a refused click still leaves them
            // in the shared settings until the next click.
            PackageManager.Settings.IncludeConfigFiles = this.chkIncludeConfigFiles.Checked;
            PackageManager.Settings.IncludeDumps = this.chkIncludeDumps.Checked;
            PackageManager.Settings.IncludeEngineLogs = this.chkIncludeEnginelogs.Checked;
            PackageManager.Settings.IncludeJobFiles = this.chkIncludeJobFiles.Checked;
            PackageManager.Settings.IncludeJobStatusFile = this.chkIncludeJobStatusFile.Checked;
            PackageManager.Settings.IncludeQueueFile = this.chkIncludeQueueFile.Checked;
            PackageManager.Settings.IncludeRegistryKeys = this.chkIncludeRegistryEntries.Checked;
            PackageManager.Settings.IncludeREMFile = this.chkInlcudeRemFile.Checked;
            PackageManager.Settings.IncludeRetBrainFile = this.chkInlcudeRetBrainFile.Checked;
            PackageManager.Settings.IncludeRTDFile = this.chkIncludeRTDFile.Checked;
            PackageManager.Settings.IncludeScheduleFile = this.chkIncludeScheduleFile.Checked;
            PackageManager.Settings.IncludeXccdfFiles = this.chkIncludeXccdfFiles.Checked;
            if (!PackageManager.Settings.IncludeConfigFiles &&
                !PackageManager.Settings.IncludeDumps &&
                !PackageManager.Settings.IncludeEngineLogs &&
                !PackageManager.Settings.IncludeJobFiles &&
                !PackageManager.Settings.IncludeJobStatusFile &&
                !PackageManager.Settings.IncludeQueueFile &&
                !PackageManager.Settings.IncludeRegistryKeys &&
                !PackageManager.Settings.IncludeREMFile &&
                !PackageManager.Settings.IncludeRetBrainFile &&
                !PackageManager.Settings.IncludeRTDFile &&
                !PackageManager.Settings.IncludeScheduleFile &&
                !PackageManager.Settings.IncludeXccdfFiles)
            {
                // At least one of the twelve boxes must be checked, or nothing starts.
                MessageBox.Show("You have not selected any items to be included in the package.");
                return;
            }

            // The progress form opens without blocking this one, and each click opens another form
            // that subscribes to the messages on its own.
            SupportTool sctool = new SupportTool();
            sctool.Visible = true;
            sctool.Enabled = true;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Ends the whole application, including any progress forms still open.
            Application.Exit();
        }
    }
}
