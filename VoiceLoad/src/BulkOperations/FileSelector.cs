/*
 * A UserControl row that ties one message slot to a file path and shows that file's progress and
 * outcome. The host fills it with LoadMessages and reads the choice back with GetValues. It passes
 * the delegates from GetProgressChanged, GetReportSuccess and GetReportError to Lanrivel code, and
 * GetReportBack collects the slot, status text, file and message name afterwards. The update
 * methods hop onto the UI thread whenever they are called from another thread. The file box is
 * coloured green or red by whether the path exists on disk.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Lanrivel;
namespace VoiceLoad.BulkOperations
{
    public partial class FileSelector : UserControl
    {
        /// <summary>
        /// Set to the designer's dialog file name, so buttonFindFile_Click can tell whether the
        /// user has browsed yet.
        /// </summary>
        string defaultFileName = String.Empty;
        Color defaultForeColor = Color.Blue;
        Color defaultBackColor = Color.DarkBlue;
        /// <summary>
        /// Starts as the row number from LoadMessages and then follows the combo box selection.
        /// </summary>
        int myMessageIndex;

        /// <summary>
        /// Reported by GetValues for an unchecked row; a combo box index is never negative, so -5
        /// cannot clash with a real slot.
        /// </summary>
        int skipMessageIndex = -5;
        public int SkipMessageIndex
        {
            get
            { return skipMessageIndex; }
        }

        public bool HasError
        {
            get
            {
                // True after ReportError; Reset and ReportSuccess clear it through
                // UpdateProgressbarText.
                return progressBarEx1.GetError();
            }
        }

        /// <summary>
        /// Indexes the combo box items directly, so a loc outside the list throws.
        /// </summary>
        public string GetMessageStringAtLocation(int loc)
        {
            return comboBox1.Items[loc].ToString();
        }


        public FileSelector()
        {
            InitializeComponent();
            // Read after InitializeComponent so it holds the designer value.
            defaultFileName = openFileDialog1.FileName;
            UpdateProgressColor(defaultForeColor, defaultBackColor);
        }

        public void Reset()
        {
            UpdateProgressColor(defaultForeColor, defaultBackColor);
            UpdateProgressbarText(String.Empty, false);
            // Maximum 1 with value 0 shows an empty bar while avoiding a zero maximum.
            UpdateProgress(1, 0);
        }

        /// <summary>
        /// Items are appended, not replaced, so a second call duplicates the list. The label is
        /// one-based: myNumber 0 shows "1". If the list has no entry at myNumber, nothing is
        /// selected but myMessageIndex still keeps myNumber.
        /// </summary>
        public void LoadMessages(List<string> messages, int myNumber, string filePath)
        {
            myMessageIndex = myNumber;
            labelMessageNumber.Text = (myNumber + 1).ToString();
            foreach (string s in messages)
            {
                comboBox1.Items.Add(s);
            }
            if (comboBox1.Items.Count > myMessageIndex)
            {
                comboBox1.SelectedIndex = myMessageIndex;
            }
            textBoxFileName.Text = filePath;
            checkIfFileExists(textBoxFileName.Text);
        }

        public void GetValues(ref int MessageIndex, ref string filePath, bool getIndexAlways)
        {
            // getIndexAlways lets the caller read the slot even for an unchecked row.
            if (checkBoxUse.Checked == true || getIndexAlways == true)
            {
                MessageIndex = myMessageIndex;
            }
            else
            {
                MessageIndex = skipMessageIndex;
            }
            // A checked row with an empty file box keeps its real index but gets the skip string
            // as its path.
            if (checkBoxUse.Checked == true && String.IsNullOrEmpty(textBoxFileName.Text) == false)
            {
                filePath = textBoxFileName.Text;
            }
            else
            {
                filePath = Resource1.SkipString;
            }

        }

        /// <summary>
        /// Each call wraps the private handler in a new delegate for the Lanrivel side to invoke.
        /// </summary>
        public Lanrivel.Lanrivel.FileProgressChangedEvent GetProgressChanged()
        {
            return new Lanrivel.Lanrivel.FileProgressChangedEvent(ProgressChanged);
        }

        public Lanrivel.Lanrivel.ReportSuccessEvent GetReportSuccess()
        {
            return new Lanrivel.Lanrivel.ReportSuccessEvent(ReportSuccess);
        }

        public Lanrivel.Lanrivel.ReportErrorEvent GetReportError()
        {
            return new Lanrivel.Lanrivel.ReportErrorEvent(ReportError);
        }

        public void GetReportBack(ref int index, ref string report, ref string fileName, ref string messageString)
        {
            index = myMessageIndex;
            report = progressBarEx1.Text;
            fileName = textBoxFileName.Text;
            if (comboBox1.SelectedItem != null)
            {
                messageString = comboBox1.SelectedItem.ToString();
            }
            else
            {
                messageString = String.Empty;
            }
            // Refreshes the file box colour, since the file may have appeared or gone since the
            // last check.
            checkIfFileExists(textBoxFileName.Text);
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // -1 means the selection was cleared; ignoring it keeps the last valid slot.
            if (comboBox1.SelectedIndex != -1)
            {
                myMessageIndex = comboBox1.SelectedIndex;
            }
        }

        private void buttonFindFile_Click(object sender, EventArgs e)
        {
            // On the first browse, the dialog is seeded from the typed path. Later browses keep
            // the dialog's last choice. A relative path resolves against the current directory;
            // an empty or invalid one seeds nothing.
            try
            {
                if (openFileDialog1.FileName == defaultFileName)
                {
                    openFileDialog1.FileName = Path.GetFileName(Path.GetFullPath(textBoxFileName.Text));
                }
                openFileDialog1.InitialDirectory = Path.GetDirectoryName(Path.GetFullPath(textBoxFileName.Text));
            }
            catch (Exception)
            {
            }
            // A cancel leaves the file box as it was.
            if (openFileDialog1.ShowDialog() == DialogResult.Cancel) { return; }
            textBoxFileName.Text = openFileDialog1.FileName;
            checkIfFileExists(textBoxFileName.Text);
        }

        private void ProgressChanged(int max, int current)
        {
            UpdateProgress(max, current);
        }

        private void ReportError(string errorMsg)
        {
            UpdateProgressColor(Color.Red, Color.DarkRed);
            UpdateProgressbarText(errorMsg, true);

        }

        private void ReportSuccess(string successMsg)
        {
            UpdateProgressColor(Color.Green, Color.DarkGreen);
            UpdateProgressbarText(successMsg, false);

        }

        #region Update GUI functions

        private delegate void UpdateProgressDelegate(int max, int current);
        /// <summary>
        /// When called off the UI thread, Invoke blocks until the UI thread re-enters this method,
        /// which then takes the else branch.
        /// </summary>
        private void UpdateProgress(int max, int current)
        {
            if (progressBarEx1.InvokeRequired)
            {
                progressBarEx1.Invoke(new UpdateProgressDelegate(UpdateProgress), new object[] { max, current });
            }
            else
            {
                progressBarEx1.Maximum = max;
                progressBarEx1.Value = current;
            }
        }

        private delegate void UpdateProgressColorDelegate(Color newForeColor, Color newBackColor);
        private void UpdateProgressColor(Color newForeColor, Color newBackColor)
        {
            if (progressBarEx1.InvokeRequired)
            {
                progressBarEx1.Invoke(new UpdateProgressColorDelegate(UpdateProgressColor), new object[] { newForeColor, newBackColor });
            }
            else
            {
                progressBarEx1.ForeColor = newForeColor;
                progressBarEx1.BackColor = newBackColor;
            }
        }

        private delegate void UpdateProgressBarTextDelegate(string text, bool setError);
        private void UpdateProgressbarText(string txt, bool setError)
        {
            if (progressBarEx1.InvokeRequired)
            {
                progressBarEx1.Invoke(new UpdateProgressBarTextDelegate(UpdateProgressbarText), new object[] { txt, setError });
            }
            else
            {
                // The error flag set here is what HasError later reads.
                if (setError)
                {
                    progressBarEx1.SetError();
                }
                else
                {
                    progressBarEx1.ClearError();
                }
                progressBarEx1.Text = txt;
            }
        }
        #endregion

        private void textBoxFileName_Leave(object sender, EventArgs e)
        {
            checkIfFileExists(textBoxFileName.Text);
        }

        private void checkIfFileExists(string file)
        {
            Color foreColor;
            // File.Exists is false for an empty, invalid or directory path, so those all show red.
            if (File.Exists(file))
            {
                foreColor = Color.Green;
            }
            else
            {
                foreColor = Color.Red;
            }
            textBoxFileName.ForeColor = foreColor;
        }
    }
}
