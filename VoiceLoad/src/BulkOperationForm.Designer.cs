using System.Drawing;
namespace VoiceLoad
{
    partial class BulkOperationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BulkOperationForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.fileSelector13 = new VoiceLoad.BulkOperations.FileSelector();
            this.fileSelector14 = new VoiceLoad.BulkOperations.FileSelector();
            this.fileSelector15 = new VoiceLoad.BulkOperations.FileSelector();
            this.fileSelector9 = new VoiceLoad.BulkOperations.FileSelector();
            this.fileSelector10 = new VoiceLoad.BulkOperations.FileSelector();
            this.fileSelector11 = new VoiceLoad.BulkOperations.FileSelector();
            this.fileSelector12 = new VoiceLoad.BulkOperations.FileSelector();
            this.fileSelector5 = new VoiceLoad.BulkOperations.FileSelector();
            this.fileSelector6 = new VoiceLoad.BulkOperations.FileSelector();
            this.fileSelector7 = new VoiceLoad.BulkOperations.FileSelector();
            this.fileSelector8 = new VoiceLoad.BulkOperations.FileSelector();
            this.fileSelector4 = new VoiceLoad.BulkOperations.FileSelector();
            this.fileSelector3 = new VoiceLoad.BulkOperations.FileSelector();
            this.fileSelector2 = new VoiceLoad.BulkOperations.FileSelector();
            this.fileSelector1 = new VoiceLoad.BulkOperations.FileSelector();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.buttonBulkRead = new System.Windows.Forms.Button();
            this.buttonBulkWrite = new System.Windows.Forms.Button();
            this.buttonViewReport = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSaveConfiguration = new System.Windows.Forms.Button();
            this.saveFileDialogSaveConfig = new System.Windows.Forms.SaveFileDialog();
            this.buttonLoadConfig = new System.Windows.Forms.Button();
            this.openFileDialogLoadConfig = new System.Windows.Forms.OpenFileDialog();
            this.label1 = new System.Windows.Forms.Label();
            this.labelUse = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.fileSelector13);
            this.panel1.Controls.Add(this.fileSelector14);
            this.panel1.Controls.Add(this.fileSelector15);
            this.panel1.Controls.Add(this.fileSelector9);
            this.panel1.Controls.Add(this.fileSelector10);
            this.panel1.Controls.Add(this.fileSelector11);
            this.panel1.Controls.Add(this.fileSelector12);
            this.panel1.Controls.Add(this.fileSelector5);
            this.panel1.Controls.Add(this.fileSelector6);
            this.panel1.Controls.Add(this.fileSelector7);
            this.panel1.Controls.Add(this.fileSelector8);
            this.panel1.Controls.Add(this.fileSelector4);
            this.panel1.Controls.Add(this.fileSelector3);
            this.panel1.Controls.Add(this.fileSelector2);
            this.panel1.Controls.Add(this.fileSelector1);
            this.panel1.Location = new System.Drawing.Point(12, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(666, 510);
            this.panel1.TabIndex = 3;
            // 
            // fileSelector13
            // 
            this.fileSelector13.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileSelector13.Location = new System.Drawing.Point(3, 3);
            this.fileSelector13.Name = "fileSelector13";
            this.fileSelector13.Size = new System.Drawing.Size(660, 28);
            this.fileSelector13.TabIndex = 0;
            // 
            // fileSelector14
            // 
            this.fileSelector14.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileSelector14.Location = new System.Drawing.Point(3, 37);
            this.fileSelector14.Name = "fileSelector14";
            this.fileSelector14.Size = new System.Drawing.Size(660, 28);
            this.fileSelector14.TabIndex = 1;
            // 
            // fileSelector15
            // 
            this.fileSelector15.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileSelector15.Location = new System.Drawing.Point(3, 71);
            this.fileSelector15.Name = "fileSelector15";
            this.fileSelector15.Size = new System.Drawing.Size(660, 28);
            this.fileSelector15.TabIndex = 2;
            // 
            // fileSelector9
            // 
            this.fileSelector9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileSelector9.Location = new System.Drawing.Point(3, 105);
            this.fileSelector9.Name = "fileSelector9";
            this.fileSelector9.Size = new System.Drawing.Size(660, 28);
            this.fileSelector9.TabIndex = 3;
            // 
            // fileSelector10
            // 
            this.fileSelector10.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileSelector10.Location = new System.Drawing.Point(3, 139);
            this.fileSelector10.Name = "fileSelector10";
            this.fileSelector10.Size = new System.Drawing.Size(660, 28);
            this.fileSelector10.TabIndex = 4;
            // 
            // fileSelector11
            // 
            this.fileSelector11.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileSelector11.Location = new System.Drawing.Point(3, 173);
            this.fileSelector11.Name = "fileSelector11";
            this.fileSelector11.Size = new System.Drawing.Size(660, 28);
            this.fileSelector11.TabIndex = 5;
            // 
            // fileSelector12
            // 
            this.fileSelector12.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileSelector12.Location = new System.Drawing.Point(3, 207);
            this.fileSelector12.Name = "fileSelector12";
            this.fileSelector12.Size = new System.Drawing.Size(660, 28);
            this.fileSelector12.TabIndex = 6;
            // 
            // fileSelector5
            // 
            this.fileSelector5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileSelector5.Location = new System.Drawing.Point(3, 241);
            this.fileSelector5.Name = "fileSelector5";
            this.fileSelector5.Size = new System.Drawing.Size(660, 28);
            this.fileSelector5.TabIndex = 7;
            // 
            // fileSelector6
            // 
            this.fileSelector6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileSelector6.Location = new System.Drawing.Point(3, 275);
            this.fileSelector6.Name = "fileSelector6";
            this.fileSelector6.Size = new System.Drawing.Size(660, 28);
            this.fileSelector6.TabIndex = 8;
            // 
            // fileSelector7
            // 
            this.fileSelector7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileSelector7.Location = new System.Drawing.Point(3, 309);
            this.fileSelector7.Name = "fileSelector7";
            this.fileSelector7.Size = new System.Drawing.Size(660, 28);
            this.fileSelector7.TabIndex = 9;
            // 
            // fileSelector8
            // 
            this.fileSelector8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileSelector8.Location = new System.Drawing.Point(3, 343);
            this.fileSelector8.Name = "fileSelector8";
            this.fileSelector8.Size = new System.Drawing.Size(660, 28);
            this.fileSelector8.TabIndex = 10;
            // 
            // fileSelector4
            // 
            this.fileSelector4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileSelector4.Location = new System.Drawing.Point(3, 377);
            this.fileSelector4.Name = "fileSelector4";
            this.fileSelector4.Size = new System.Drawing.Size(660, 28);
            this.fileSelector4.TabIndex = 11;
            // 
            // fileSelector3
            // 
            this.fileSelector3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileSelector3.Location = new System.Drawing.Point(3, 411);
            this.fileSelector3.Name = "fileSelector3";
            this.fileSelector3.Size = new System.Drawing.Size(660, 28);
            this.fileSelector3.TabIndex = 12;
            // 
            // fileSelector2
            // 
            this.fileSelector2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileSelector2.Location = new System.Drawing.Point(3, 445);
            this.fileSelector2.Name = "fileSelector2";
            this.fileSelector2.Size = new System.Drawing.Size(660, 28);
            this.fileSelector2.TabIndex = 13;
            // 
            // fileSelector1
            // 
            this.fileSelector1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileSelector1.Location = new System.Drawing.Point(3, 475);
            this.fileSelector1.Name = "fileSelector1";
            this.fileSelector1.Size = new System.Drawing.Size(660, 28);
            this.fileSelector1.TabIndex = 14;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(85, 9);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(145, 13);
            this.label16.TabIndex = 0;
            this.label16.Text = "Source/Destination Message";
            // 
            // label17
            // 
            this.label17.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(305, 9);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(73, 13);
            this.label17.TabIndex = 1;
            this.label17.Text = "File Location -";
            // 
            // label18
            // 
            this.label18.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(531, 9);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(48, 13);
            this.label18.TabIndex = 2;
            this.label18.Text = "Progress";
            // 
            // buttonBulkRead
            // 
            this.buttonBulkRead.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.buttonBulkRead.Location = new System.Drawing.Point(12, 541);
            this.buttonBulkRead.Name = "buttonBulkRead";
            this.buttonBulkRead.Size = new System.Drawing.Size(106, 23);
            this.buttonBulkRead.TabIndex = 4;
            this.buttonBulkRead.Text = "Read All Files";
            this.buttonBulkRead.UseVisualStyleBackColor = true;
            this.buttonBulkRead.Click += new System.EventHandler(this.buttonBulkRead_Click);
            // 
            // buttonBulkWrite
            // 
            this.buttonBulkWrite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.buttonBulkWrite.Location = new System.Drawing.Point(124, 541);
            this.buttonBulkWrite.Name = "buttonBulkWrite";
            this.buttonBulkWrite.Size = new System.Drawing.Size(106, 23);
            this.buttonBulkWrite.TabIndex = 5;
            this.buttonBulkWrite.Text = "Write All Files";
            this.buttonBulkWrite.UseVisualStyleBackColor = true;
            this.buttonBulkWrite.Click += new System.EventHandler(this.buttonBulkWrite_Click);
            // 
            // buttonViewReport
            // 
            this.buttonViewReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.buttonViewReport.Location = new System.Drawing.Point(236, 541);
            this.buttonViewReport.Name = "buttonViewReport";
            this.buttonViewReport.Size = new System.Drawing.Size(106, 23);
            this.buttonViewReport.TabIndex = 6;
            this.buttonViewReport.Text = "View Report";
            this.buttonViewReport.UseVisualStyleBackColor = true;
            this.buttonViewReport.Click += new System.EventHandler(this.buttonViewReport_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.buttonCancel.Enabled = false;
            this.buttonCancel.Location = new System.Drawing.Point(572, 541);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(106, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonSaveConfiguration
            // 
            this.buttonSaveConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.buttonSaveConfiguration.Location = new System.Drawing.Point(348, 541);
            this.buttonSaveConfiguration.Name = "buttonSaveConfiguration";
            this.buttonSaveConfiguration.Size = new System.Drawing.Size(106, 23);
            this.buttonSaveConfiguration.TabIndex = 8;
            this.buttonSaveConfiguration.Text = "Save Config.";
            this.buttonSaveConfiguration.UseVisualStyleBackColor = true;
            this.buttonSaveConfiguration.Click += new System.EventHandler(this.buttonSaveConfiguration_Click);
            // 
            // saveFileDialogSaveConfig
            // 
            this.saveFileDialogSaveConfig.DefaultExt = "xml";
            this.saveFileDialogSaveConfig.FileName = "config.xml";
            this.saveFileDialogSaveConfig.Filter = "xml | *.xml";
            // 
            // buttonLoadConfig
            // 
            this.buttonLoadConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.buttonLoadConfig.Location = new System.Drawing.Point(460, 541);
            this.buttonLoadConfig.Name = "buttonLoadConfig";
            this.buttonLoadConfig.Size = new System.Drawing.Size(106, 23);
            this.buttonLoadConfig.TabIndex = 9;
            this.buttonLoadConfig.Text = "Load Config";
            this.buttonLoadConfig.UseVisualStyleBackColor = true;
            this.buttonLoadConfig.Click += new System.EventHandler(this.buttonLoadConfig_Click);
            // 
            // openFileDialogLoadConfig
            // 
            this.openFileDialogLoadConfig.DefaultExt = "xml";
            this.openFileDialogLoadConfig.FileName = "config.xml";
            this.openFileDialogLoadConfig.Filter = "xml | *.xml";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Green;
            this.label1.Location = new System.Drawing.Point(384, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(34, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Exists";
            // 
            // labelUse
            // 
            this.labelUse.AutoSize = true;
            this.labelUse.Location = new System.Drawing.Point(35, 9);
            this.labelUse.Name = "labelUse";
            this.labelUse.Size = new System.Drawing.Size(26, 13);
            this.labelUse.TabIndex = 11;
            this.labelUse.Text = "Use";
            // 
            // BulkOperationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(690, 584);
            this.Controls.Add(this.labelUse);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonLoadConfig);
            this.Controls.Add(this.buttonSaveConfiguration);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonViewReport);
            this.Controls.Add(this.buttonBulkWrite);
            this.Controls.Add(this.buttonBulkRead);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(706, 622);
            this.Name = "BulkOperationForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Honeywell Fire Safety - Bulk Operation Form";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.BulkOperationForm_KeyUp);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private VoiceLoad.BulkOperations.FileSelector fileSelector13;
        private VoiceLoad.BulkOperations.FileSelector fileSelector14;
        private VoiceLoad.BulkOperations.FileSelector fileSelector15;
        private VoiceLoad.BulkOperations.FileSelector fileSelector9;
        private VoiceLoad.BulkOperations.FileSelector fileSelector10;
        private VoiceLoad.BulkOperations.FileSelector fileSelector11;
        private VoiceLoad.BulkOperations.FileSelector fileSelector12;
        private VoiceLoad.BulkOperations.FileSelector fileSelector5;
        private VoiceLoad.BulkOperations.FileSelector fileSelector6;
        private VoiceLoad.BulkOperations.FileSelector fileSelector7;
        private VoiceLoad.BulkOperations.FileSelector fileSelector8;
        private VoiceLoad.BulkOperations.FileSelector fileSelector4;
        private VoiceLoad.BulkOperations.FileSelector fileSelector3;
        private VoiceLoad.BulkOperations.FileSelector fileSelector2;
        private VoiceLoad.BulkOperations.FileSelector fileSelector1;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Button buttonBulkRead;
        private System.Windows.Forms.Button buttonBulkWrite;
        private System.Windows.Forms.Button buttonViewReport;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonSaveConfiguration;
        private System.Windows.Forms.SaveFileDialog saveFileDialogSaveConfig;
        private System.Windows.Forms.Button buttonLoadConfig;
        private System.Windows.Forms.OpenFileDialog openFileDialogLoadConfig;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelUse;
    }
}
