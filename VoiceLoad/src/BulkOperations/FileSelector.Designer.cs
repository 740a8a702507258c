using Lanrivel;
namespace VoiceLoad.BulkOperations
{
    partial class FileSelector
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.buttonFindFile = new System.Windows.Forms.Button();
            this.textBoxFileName = new System.Windows.Forms.TextBox();
            this.labelMessageNumber = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.checkBoxUse = new System.Windows.Forms.CheckBox();
            this.progressBarEx1 = new ProgressBarEx();
            this.SuspendLayout();
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(50, 3);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(183, 21);
            this.comboBox1.TabIndex = 1;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // buttonFindFile
            // 
            this.buttonFindFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFindFile.Location = new System.Drawing.Point(443, 1);
            this.buttonFindFile.Name = "buttonFindFile";
            this.buttonFindFile.Size = new System.Drawing.Size(30, 23);
            this.buttonFindFile.TabIndex = 3;
            this.buttonFindFile.Text = "...";
            this.buttonFindFile.UseVisualStyleBackColor = true;
            this.buttonFindFile.Click += new System.EventHandler(this.buttonFindFile_Click);
            // 
            // textBoxFileName
            // 
            this.textBoxFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFileName.Location = new System.Drawing.Point(239, 3);
            this.textBoxFileName.Name = "textBoxFileName";
            this.textBoxFileName.Size = new System.Drawing.Size(198, 20);
            this.textBoxFileName.TabIndex = 2;
            this.textBoxFileName.Leave += new System.EventHandler(this.textBoxFileName_Leave);
            // 
            // labelMessageNumber
            // 
            this.labelMessageNumber.AutoSize = true;
            this.labelMessageNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMessageNumber.Location = new System.Drawing.Point(3, 3);
            this.labelMessageNumber.Name = "labelMessageNumber";
            this.labelMessageNumber.Size = new System.Drawing.Size(20, 24);
            this.labelMessageNumber.TabIndex = 0;
            this.labelMessageNumber.Text = "1";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.CheckFileExists = false;
            this.openFileDialog1.DefaultExt = "ske";
            this.openFileDialog1.FileName = "Message";
            this.openFileDialog1.Filter = "SKE1 Files|*.ske1";
            // 
            // checkBoxUse
            // 
            this.checkBoxUse.AutoSize = true;
            this.checkBoxUse.Checked = true;
            this.checkBoxUse.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUse.Location = new System.Drawing.Point(29, 9);
            this.checkBoxUse.Name = "checkBoxUse";
            this.checkBoxUse.Size = new System.Drawing.Size(15, 14);
            this.checkBoxUse.TabIndex = 5;
            this.checkBoxUse.UseVisualStyleBackColor = true;
            // 
            // progressBarEx1
            // 
            this.progressBarEx1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarEx1.BackColor = System.Drawing.Color.DarkBlue;
            this.progressBarEx1.Location = new System.Drawing.Point(479, 2);
            this.progressBarEx1.Name = "progressBarEx1";
            this.progressBarEx1.Size = new System.Drawing.Size(160, 23);
            this.progressBarEx1.TabIndex = 4;
            // 
            // FileSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxUse);
            this.Controls.Add(this.progressBarEx1);
            this.Controls.Add(this.labelMessageNumber);
            this.Controls.Add(this.buttonFindFile);
            this.Controls.Add(this.textBoxFileName);
            this.Controls.Add(this.comboBox1);
            this.Name = "FileSelector";
            this.Size = new System.Drawing.Size(642, 28);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Button buttonFindFile;
        private System.Windows.Forms.TextBox textBoxFileName;
        private System.Windows.Forms.Label labelMessageNumber;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private ProgressBarEx progressBarEx1;
        private System.Windows.Forms.CheckBox checkBoxUse;
    }
}
