namespace VoiceLoad
{
    partial class Form1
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.labelMessageSelection = new System.Windows.Forms.Label();
            this.labelFileLocation = new System.Windows.Forms.Label();
            this.textBoxFileName = new System.Windows.Forms.TextBox();
            this.buttonReadFromPanel = new System.Windows.Forms.Button();
            this.buttonWriteFileToPanel = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.buttonFindFile = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.pictureBoxUSBStatus = new System.Windows.Forms.PictureBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewDevicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.progressBar1 = new VoiceLoad.BulkOperations.ProgressBarEx();
            this.timerCheckRun = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUSBStatus)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBox1
            // 
            this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "Message 01",
            "Message 02",
            "Message 03",
            "Message 04",
            "Message 05",
            "Message 06",
            "Message 07",
            "Message 08",
            "Message 09",
            "Message 10",
            "Message 11",
            "Message 12",
            "Message 13",
            "Message 14",
            "Message 15"});
            this.comboBox1.Location = new System.Drawing.Point(274, 30);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(227, 21);
            this.comboBox1.TabIndex = 1;
            // 
            // labelMessageSelection
            // 
            this.labelMessageSelection.AutoSize = true;
            this.labelMessageSelection.Location = new System.Drawing.Point(120, 33);
            this.labelMessageSelection.Name = "labelMessageSelection";
            this.labelMessageSelection.Size = new System.Drawing.Size(148, 13);
            this.labelMessageSelection.TabIndex = 0;
            this.labelMessageSelection.Text = "Source/Destination Message:";
            // 
            // labelFileLocation
            // 
            this.labelFileLocation.AutoSize = true;
            this.labelFileLocation.Location = new System.Drawing.Point(120, 60);
            this.labelFileLocation.Name = "labelFileLocation";
            this.labelFileLocation.Size = new System.Drawing.Size(70, 13);
            this.labelFileLocation.TabIndex = 3;
            this.labelFileLocation.Text = "File Location:";
            // 
            // textBoxFileName
            // 
            this.textBoxFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFileName.Location = new System.Drawing.Point(274, 57);
            this.textBoxFileName.Name = "textBoxFileName";
            this.textBoxFileName.Size = new System.Drawing.Size(191, 20);
            this.textBoxFileName.TabIndex = 4;
            // 
            // buttonReadFromPanel
            // 
            this.buttonReadFromPanel.Location = new System.Drawing.Point(513, 28);
            this.buttonReadFromPanel.Name = "buttonReadFromPanel";
            this.buttonReadFromPanel.Size = new System.Drawing.Size(118, 23);
            this.buttonReadFromPanel.TabIndex = 5;
            this.buttonReadFromPanel.Text = "Read File From Panel";
            this.buttonReadFromPanel.UseVisualStyleBackColor = true;
            this.buttonReadFromPanel.Click += new System.EventHandler(this.buttonReadFromPanel_Click);
            // 
            // buttonWriteFileToPanel
            // 
            this.buttonWriteFileToPanel.Location = new System.Drawing.Point(513, 55);
            this.buttonWriteFileToPanel.Name = "buttonWriteFileToPanel";
            this.buttonWriteFileToPanel.Size = new System.Drawing.Size(118, 23);
            this.buttonWriteFileToPanel.TabIndex = 6;
            this.buttonWriteFileToPanel.Text = "Write File To Panel";
            this.buttonWriteFileToPanel.UseVisualStyleBackColor = true;
            this.buttonWriteFileToPanel.Click += new System.EventHandler(this.buttonWriteFileToPanel_Click);
            // 
            // buttonExit
            // 
            this.buttonExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExit.Location = new System.Drawing.Point(513, 84);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(118, 23);
            this.buttonExit.TabIndex = 7;
            this.buttonExit.Text = "Exit";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // buttonFindFile
            // 
            this.buttonFindFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFindFile.Location = new System.Drawing.Point(471, 55);
            this.buttonFindFile.Name = "buttonFindFile";
            this.buttonFindFile.Size = new System.Drawing.Size(30, 23);
            this.buttonFindFile.TabIndex = 2;
            this.buttonFindFile.Text = "...";
            this.buttonFindFile.UseVisualStyleBackColor = true;
            this.buttonFindFile.Click += new System.EventHandler(this.buttonFindFile_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.CheckFileExists = false;
            this.openFileDialog1.Filter = "SKE1 Files (*.ske1)|*.ske1|SKE Files (*.ske)|*.ske";
            // 
            // pictureBoxUSBStatus
            // 
            this.pictureBoxUSBStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxUSBStatus.Image = global::VoiceLoad.Resource1.USB_Symbol___Not_Connected;
            this.pictureBoxUSBStatus.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxUSBStatus.InitialImage")));
            this.pictureBoxUSBStatus.Location = new System.Drawing.Point(12, 27);
            this.pictureBoxUSBStatus.Name = "pictureBoxUSBStatus";
            this.pictureBoxUSBStatus.Size = new System.Drawing.Size(102, 50);
            this.pictureBoxUSBStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxUSBStatus.TabIndex = 0;
            this.pictureBoxUSBStatus.TabStop = false;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(643, 24);
            this.menuStrip1.TabIndex = 9;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.openToolStripMenuItem.Text = "Open...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click_1);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewDevicesToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // viewDevicesToolStripMenuItem
            // 
            this.viewDevicesToolStripMenuItem.Name = "viewDevicesToolStripMenuItem";
            this.viewDevicesToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.viewDevicesToolStripMenuItem.Text = "USB Devices";
            this.viewDevicesToolStripMenuItem.Click += new System.EventHandler(this.viewDevicesToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.BackColor = System.Drawing.Color.Green;
            this.progressBar1.ForeColor = System.Drawing.Color.Lime;
            this.progressBar1.Location = new System.Drawing.Point(12, 83);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(489, 23);
            this.progressBar1.TabIndex = 8;
            // 
            // timerCheckRun
            // 
            this.timerCheckRun.Interval = 1500;
            this.timerCheckRun.Tick += new System.EventHandler(this.timerCheckRun_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonExit;
            this.ClientSize = new System.Drawing.Size(643, 117);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.buttonFindFile);
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.buttonWriteFileToPanel);
            this.Controls.Add(this.buttonReadFromPanel);
            this.Controls.Add(this.textBoxFileName);
            this.Controls.Add(this.labelFileLocation);
            this.Controls.Add(this.labelMessageSelection);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.pictureBoxUSBStatus);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Honeywell Fire Safety - Voice Load";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyUp);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUSBStatus)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBoxUSBStatus;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label labelMessageSelection;
        private System.Windows.Forms.Label labelFileLocation;
        private System.Windows.Forms.TextBox textBoxFileName;
        private System.Windows.Forms.Button buttonReadFromPanel;
        private System.Windows.Forms.Button buttonWriteFileToPanel;
        private System.Windows.Forms.Button buttonExit;
        private System.Windows.Forms.Button buttonFindFile;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewDevicesToolStripMenuItem;
        private BulkOperations.ProgressBarEx progressBar1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.Timer timerCheckRun;
    }
}
