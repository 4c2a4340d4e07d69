namespace PackageLogs
{
    partial class frmOptions
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox chkIncludeDumps;
        private System.Windows.Forms.CheckBox chkIncludeEnginelogs;
        private System.Windows.Forms.CheckBox chkIncludeScheduleFile;
        private System.Windows.Forms.CheckBox chkIncludeConfigFiles;
        private System.Windows.Forms.CheckBox chkIncludeQueueFile;
        private System.Windows.Forms.CheckBox chkIncludeRTDFile;
        private System.Windows.Forms.CheckBox chkIncludeJobFiles;
        private System.Windows.Forms.CheckBox chkInlcudeRemFile;
        private System.Windows.Forms.CheckBox chkIncludeJobStatusFile;
        private System.Windows.Forms.CheckBox chkInlcudeRetBrainFile;
        private System.Windows.Forms.CheckBox chkIncludeRegistryEntries;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkIncludeXccdfFiles;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkIncludeDumps = new System.Windows.Forms.CheckBox();
            this.chkIncludeEnginelogs = new System.Windows.Forms.CheckBox();
            this.chkIncludeScheduleFile = new System.Windows.Forms.CheckBox();
            this.chkIncludeConfigFiles = new System.Windows.Forms.CheckBox();
            this.chkIncludeQueueFile = new System.Windows.Forms.CheckBox();
            this.chkIncludeRTDFile = new System.Windows.Forms.CheckBox();
            this.chkIncludeJobFiles = new System.Windows.Forms.CheckBox();
            this.chkInlcudeRemFile = new System.Windows.Forms.CheckBox();
            this.chkIncludeJobStatusFile = new System.Windows.Forms.CheckBox();
            this.chkInlcudeRetBrainFile = new System.Windows.Forms.CheckBox();
            this.chkIncludeRegistryEntries = new System.Windows.Forms.CheckBox();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkIncludeXccdfFiles = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chkIncludeDumps
            // 
            this.chkIncludeDumps.AutoSize = true;
            this.chkIncludeDumps.Checked = true;
            this.chkIncludeDumps.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeDumps.Location = new System.Drawing.Point(29, 24);
            this.chkIncludeDumps.Name = "chkIncludeDumps";
            this.chkIncludeDumps.Size = new System.Drawing.Size(210, 17);
            this.chkIncludeDumps.TabIndex = 0;
            this.chkIncludeDumps.Text = "Include Retina Engine Exceptions Files";
            this.chkIncludeDumps.UseVisualStyleBackColor = true;
            // 
            // chkIncludeEnginelogs
            // 
            this.chkIncludeEnginelogs.AutoSize = true;
            this.chkIncludeEnginelogs.Checked = true;
            this.chkIncludeEnginelogs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeEnginelogs.Location = new System.Drawing.Point(29, 47);
            this.chkIncludeEnginelogs.Name = "chkIncludeEnginelogs";
            this.chkIncludeEnginelogs.Size = new System.Drawing.Size(157, 17);
            this.chkIncludeEnginelogs.TabIndex = 1;
            this.chkIncludeEnginelogs.Text = "Include Retina Engine Logs";
            this.chkIncludeEnginelogs.UseVisualStyleBackColor = true;
            // 
            // chkIncludeScheduleFile
            // 
            this.chkIncludeScheduleFile.AutoSize = true;
            this.chkIncludeScheduleFile.Checked = true;
            this.chkIncludeScheduleFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeScheduleFile.Location = new System.Drawing.Point(29, 70);
            this.chkIncludeScheduleFile.Name = "chkIncludeScheduleFile";
            this.chkIncludeScheduleFile.Size = new System.Drawing.Size(162, 17);
            this.chkIncludeScheduleFile.TabIndex = 2;
            this.chkIncludeScheduleFile.Text = "Include Retina Schedule File";
            this.chkIncludeScheduleFile.UseVisualStyleBackColor = true;
            // 
            // chkIncludeConfigFiles
            // 
            this.chkIncludeConfigFiles.AutoSize = true;
            this.chkIncludeConfigFiles.Checked = true;
            this.chkIncludeConfigFiles.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeConfigFiles.Location = new System.Drawing.Point(29, 93);
            this.chkIncludeConfigFiles.Name = "chkIncludeConfigFiles";
            this.chkIncludeConfigFiles.Size = new System.Drawing.Size(152, 17);
            this.chkIncludeConfigFiles.TabIndex = 3;
            this.chkIncludeConfigFiles.Text = "Include Retina Config Files";
            this.chkIncludeConfigFiles.UseVisualStyleBackColor = true;
            // 
            // chkIncludeQueueFile
            // 
            this.chkIncludeQueueFile.AutoSize = true;
            this.chkIncludeQueueFile.Checked = true;
            this.chkIncludeQueueFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeQueueFile.Location = new System.Drawing.Point(29, 116);
            this.chkIncludeQueueFile.Name = "chkIncludeQueueFile";
            this.chkIncludeQueueFile.Size = new System.Drawing.Size(149, 17);
            this.chkIncludeQueueFile.TabIndex = 4;
            this.chkIncludeQueueFile.Text = "Include Retina Queue File";
            this.chkIncludeQueueFile.UseVisualStyleBackColor = true;
            // 
            // chkIncludeRTDFile
            // 
            this.chkIncludeRTDFile.AutoSize = true;
            this.chkIncludeRTDFile.Checked = true;
            this.chkIncludeRTDFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeRTDFile.Location = new System.Drawing.Point(29, 139);
            this.chkIncludeRTDFile.Name = "chkIncludeRTDFile";
            this.chkIncludeRTDFile.Size = new System.Drawing.Size(145, 17);
            this.chkIncludeRTDFile.TabIndex = 5;
            this.chkIncludeRTDFile.Text = "Include Retina RTD Files";
            this.chkIncludeRTDFile.UseVisualStyleBackColor = true;
            // 
            // chkIncludeJobFiles
            // 
            this.chkIncludeJobFiles.AutoSize = true;
            this.chkIncludeJobFiles.Checked = true;
            this.chkIncludeJobFiles.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeJobFiles.Location = new System.Drawing.Point(29, 162);
            this.chkIncludeJobFiles.Name = "chkIncludeJobFiles";
            this.chkIncludeJobFiles.Size = new System.Drawing.Size(139, 17);
            this.chkIncludeJobFiles.TabIndex = 6;
            this.chkIncludeJobFiles.Text = "Include Retina Job Files";
            this.chkIncludeJobFiles.UseVisualStyleBackColor = true;
            // 
            // chkInlcudeRemFile
            // 
            this.chkInlcudeRemFile.AutoSize = true;
            this.chkInlcudeRemFile.Checked = true;
            this.chkInlcudeRemFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkInlcudeRemFile.Location = new System.Drawing.Point(29, 185);
            this.chkInlcudeRemFile.Name = "chkInlcudeRemFile";
            this.chkInlcudeRemFile.Size = new System.Drawing.Size(153, 17);
            this.chkInlcudeRemFile.TabIndex = 7;
            this.chkInlcudeRemFile.Text = "Include REM Message File";
            this.chkInlcudeRemFile.UseVisualStyleBackColor = true;
            // 
            // chkIncludeJobStatusFile
            // 
            this.chkIncludeJobStatusFile.AutoSize = true;
            this.chkIncludeJobStatusFile.Checked = true;
            this.chkIncludeJobStatusFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeJobStatusFile.Location = new System.Drawing.Point(29, 209);
            this.chkIncludeJobStatusFile.Name = "chkIncludeJobStatusFile";
            this.chkIncludeJobStatusFile.Size = new System.Drawing.Size(133, 17);
            this.chkIncludeJobStatusFile.TabIndex = 8;
            this.chkIncludeJobStatusFile.Text = "Include Job Status File";
            this.chkIncludeJobStatusFile.UseVisualStyleBackColor = true;
            // 
            // chkInlcudeRetBrainFile
            // 
            this.chkInlcudeRetBrainFile.AutoSize = true;
            this.chkInlcudeRetBrainFile.Checked = true;
            this.chkInlcudeRetBrainFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkInlcudeRetBrainFile.Location = new System.Drawing.Point(29, 232);
            this.chkInlcudeRetBrainFile.Name = "chkInlcudeRetBrainFile";
            this.chkInlcudeRetBrainFile.Size = new System.Drawing.Size(153, 17);
            this.chkInlcudeRetBrainFile.TabIndex = 9;
            this.chkInlcudeRetBrainFile.Text = "Include Retina Archive File";
            this.chkInlcudeRetBrainFile.UseVisualStyleBackColor = true;
            // 
            // chkIncludeRegistryEntries
            // 
            this.chkIncludeRegistryEntries.AutoSize = true;
            this.chkIncludeRegistryEntries.Checked = true;
            this.chkIncludeRegistryEntries.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeRegistryEntries.Location = new System.Drawing.Point(29, 255);
            this.chkIncludeRegistryEntries.Name = "chkIncludeRegistryEntries";
            this.chkIncludeRegistryEntries.Size = new System.Drawing.Size(171, 17);
            this.chkIncludeRegistryEntries.TabIndex = 10;
            this.chkIncludeRegistryEntries.Text = "Include Retina Registry Entries";
            this.chkIncludeRegistryEntries.UseVisualStyleBackColor = true;
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(102, 320);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(75, 23);
            this.btnStart.TabIndex = 12;
            this.btnStart.Text = "Package";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(183, 320);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // chkIncludeXccdfFiles
            // 
            this.chkIncludeXccdfFiles.AutoSize = true;
            this.chkIncludeXccdfFiles.Checked = true;
            this.chkIncludeXccdfFiles.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeXccdfFiles.Location = new System.Drawing.Point(29, 279);
            this.chkIncludeXccdfFiles.Name = "chkIncludeXccdfFiles";
            this.chkIncludeXccdfFiles.Size = new System.Drawing.Size(123, 17);
            this.chkIncludeXccdfFiles.TabIndex = 11;
            this.chkIncludeXccdfFiles.Text = "Include XCCDF Files";
            this.chkIncludeXccdfFiles.UseVisualStyleBackColor = true;
            // 
            // frmOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(270, 359);
            this.Controls.Add(this.chkIncludeXccdfFiles);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.chkIncludeRegistryEntries);
            this.Controls.Add(this.chkInlcudeRetBrainFile);
            this.Controls.Add(this.chkIncludeJobStatusFile);
            this.Controls.Add(this.chkInlcudeRemFile);
            this.Controls.Add(this.chkIncludeJobFiles);
            this.Controls.Add(this.chkIncludeRTDFile);
            this.Controls.Add(this.chkIncludeQueueFile);
            this.Controls.Add(this.chkIncludeConfigFiles);
            this.Controls.Add(this.chkIncludeScheduleFile);
            this.Controls.Add(this.chkIncludeEnginelogs);
            this.Controls.Add(this.chkIncludeDumps);
            this.Name = "frmOptions";
            this.Text = "Package Support Files";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
