/*
 * Lets the user map messages to files through the FileSelector rows in panel1, then runs a bulk
 * read or write through the Lanrivel object passed in. An XML configuration (config.xml at
 * construction, or one picked with Load Config) fills fileNames and the run flags, and
 * DisplayMessages pushes those names into the selectors in panel order. Read and Write collect the
 * rows with GetMessages, which disables the buttons and rejects duplicate message indexes, then
 * hand the list and the BulkOperationCompleted callback to usbManager. On completion the form may
 * exit the process with a status code; otherwise it re-enables the buttons, shows the report and
 * resets each selector. A caller can check DoConfigRun and call ShowDialogRun to run the
 * configured operation without user clicks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Lanrivel;
using System.Xml;
using System.IO;
using VoiceLoad.BulkOperations;

namespace VoiceLoad
{
    public partial class BulkOperationForm : Form
    {
        /// <summary>
        /// Supplied by the caller and used for ReadAllMessages, WriteAllMessages and CancelThreads.
        /// </summary>
        private Lanrivel.Lanrivel usbManager;

        /// <summary>
        /// Replaced on every Read or Write; it wraps BulkOperationCompleted so usbManager can
        /// report the end of the run.
        /// </summary>
        private Lanrivel.Lanrivel.ReportSuccessEvent SuccessEvent;
        /// <summary>
        /// Lets ToggleButton re-invoke itself on the thread that owns the control.
        /// </summary>
        private delegate void ToggleButtonDelegate(Control c, bool enabled);

        /// <summary>
        /// These flags are set only by ParseConfigurationFile and stay false until a configuration
        /// is loaded; DoConfigRun reads runConfiguration, ShowDialogRun reads doRead and doWrite,
        /// and DoClose reads doClose.
        /// </summary>
        private bool runConfiguration;
        private bool doRead;
        private bool doWrite;
        private bool doClose;
        /// <summary>
        /// Holds the text of each Message element in document order; DisplayMessages hands them out
        /// one per selector.
        /// </summary>
        List<string> fileNames = new List<string>();
        List<string> messages;

        public BulkOperationForm(Lanrivel.Lanrivel usb, List<String> inmessages, bool runConfig)
        {
            // Runs before InitializeComponent, which works because it only sets fields; a missing
            // config.xml in the working directory leaves every flag false and no file names.
            ParseConfigurationFile("config.xml");
            InitializeComponent();
            usbManager = usb;
            messages = inmessages;
            // Needs both the panel built by InitializeComponent and the messages list, so it has
            // to come last.
            DisplayMessages();
        }

        #region Form Controls

        /// <summary>
        /// Read the files from the panel
        /// </summary>
        private void buttonBulkRead_Click(object sender, EventArgs e)
        {
            try
            {
                Read();
            }
            catch (Exception exc)
            {
                MessageBox.Show("There was an error reading the files. " + exc.Message);
            }

        }

        /// <summary>
        /// Cancel the reads or writes
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the Cancel button calls this, and ToggleButtons enables that button only
                // while a run is in progress.
                usbManager.CancelThreads();
            }
            catch (Exception exc)
            {
                MessageBox.Show("There was an error cancelling the threads. " + exc.Message);
            }
        }

        private void buttonBulkWrite_Click(object sender, EventArgs e)
        {
            try
            {
                Write();
            }
            catch (Exception exc)
            {
                MessageBox.Show("There was an error writing the files " + exc.Message);
            }
        }

        private void buttonViewReport_Click(object sender, EventArgs e)
        {
            try
            {
                ShowReport();
            }
            catch (Exception exc)
            {
                MessageBox.Show("There was an error showing the report. " + exc.Message);
            }
        }

        /// <summary>
        /// Toggle the buttons to be enabled or not enabled
        /// </summary>
        /// <param name="c">The control to toggle</param>
        /// <param name="enabled">It is either enabled, or disabled</param>
        private void ToggleButton(Control c, bool enabled)
        {
            try
            {
                // True when called from a thread other than the control's owner, such as a
                // completion callback; Invoke re-enters this method on the owning thread, where
                // the else branch sets Enabled.
                if (c.InvokeRequired)
                {
                    c.Invoke(new ToggleButtonDelegate(ToggleButton), c, enabled);
                }
                else
                {
                    c.Enabled = enabled;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Could not toggle the buttons " + exc.Message);
            }
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// Display the messages that have been read from the module correctly
        /// </summary>
        private void DisplayMessages()
        {
            // i is each selector's position and j walks fileNames. Controls keep the Add order
            // from InitializeComponent, so the first row is fileSelector13. With 3 names, the
            // first three rows get them and the other twelve get string.Empty.
            int i = 0;
            int j = 0;
            foreach (Control c in panel1.Controls)
            {
                if (c is FileSelector)
                {
                    ((FileSelector)c).LoadMessages(messages, i++, fileNames.Count > j ? fileNames[j++] : string.Empty);
                }
            }
        }

        /// <summary>
        /// Show the report of the pass or fail operations
        /// </summary>
        private void ShowReport()
        {
            // These locals only carry the ref results from each selector; indexUsed is filled but
            // not shown in the report.
            int indexUsed = 0;
            string result = string.Empty;
            string fileName = string.Empty;
            string messageString = string.Empty;
            List<ListViewItem> successList = new List<ListViewItem>();
            foreach (Control c in panel1.Controls)
            {
                if (c is FileSelector)
                {
                    FileSelector selector = (FileSelector)c;
                    // The ref values are overwritten by each selector. Each row's columns are
                    // message, file name and result, in that order.
                    selector.GetReportBack(ref indexUsed, ref result, ref fileName, ref messageString);
                    ListViewItem item = new ListViewItem();
                    item.Text = messageString;
                    item.SubItems.Add(fileName);
                    item.SubItems.Add(result);
                    successList.Add(item);
                }
            }

            BulkOperationReport report = new BulkOperationReport(successList);
            // ShowDialog is modal, so ShowReport returns only after the report window is closed.
            report.ShowDialog();
        }

        /// <summary>
        /// Do this after a read or a write
        /// </summary>
        /// <param name="message"></param>
        private void BulkOperationCompleted(string message)
        {
            try
            {
                // Comes first so that, with CloseAfterRun set, the process exits before any
                // buttons change or a report opens.
                DoClose(0);
                ToggleButtons(true);
            }
            catch (Exception)
            {
                MessageBox.Show("Bulk Operation completed, but the form was not updated successfully.");
            }
        }

        #region Toggle Buttons

        /// <summary>
        /// Passing true enables every button but Cancel, and false does the reverse. When enabling,
        /// ShowReport reads every selector before Reset is called on any of them.
        /// </summary>
        private void ToggleButtons(bool enabled)
        {
            ToggleButton(buttonBulkRead, enabled);
            ToggleButton(buttonBulkWrite, enabled);
            ToggleButton(buttonSaveConfiguration, enabled);
            ToggleButton(buttonLoadConfig, enabled);
            ToggleButton(buttonCancel, !enabled);
            foreach (Control c in panel1.Controls)
            {
                if (c is FileSelector)
                {
                    c.Enabled = enabled;
                }
            }
            if (enabled)
            {
                ShowReport();
                foreach (Control c in panel1.Controls)
                {
                    if (c is FileSelector)
                    {
                        FileSelector selector = (FileSelector)c;
                        selector.Reset();
                    }
                }
            }
        }
        #endregion

        #endregion

        #region Configuration Methods

        /// <summary>
        /// Open the load configuration dialog
        /// <see cref="openFileDialogLoadConfig"/>
        /// </summary>
        private void buttonLoadConfig_Click(object sender, EventArgs e)
        {
            try
            {
                // Starts the dialog in the executable's folder, next to the default config.xml.
                openFileDialogLoadConfig.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
                if (openFileDialogLoadConfig.ShowDialog() == DialogResult.Cancel) { return; }
                ParseConfigurationFile(openFileDialogLoadConfig.FileName);
                // A file that fails to parse can leave fileNames cleared or only partly filled,
                // and that is what gets displayed here.
                DisplayMessages();
            }
            catch (Exception exc)
            {
                MessageBox.Show("Could not load the config file " + exc.Message);
            }
        }

        /// <summary>
        /// Creates the save file config dialog.
        /// <see cref="saveFileDialogSaveConfig"/>
        /// </summary>
        private void buttonSaveConfiguration_Click(object sender, EventArgs e)
        {
            try
            {
                saveFileDialogSaveConfig.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
                if (saveFileDialogSaveConfig.ShowDialog() == DialogResult.Cancel) { return; }
                // Carriers for the ref results of GetValues, overwritten by each selector.
                int messageIndex = 0;
                string fileName = string.Empty;
                Dictionary<int, string> configMessages = new Dictionary<int, string>();
                using (XmlWriter writer = XmlWriter.Create(saveFileDialogSaveConfig.FileName))
                {
                    foreach (Control c in panel1.Controls)
                    {
                        if (c is FileSelector)
                        {
                            FileSelector selector = (FileSelector)c;
                            selector.GetValues(ref messageIndex, ref fileName, true);
                            // Dictionary.Add throws on a repeated message index, and the catch
                            // below reports that as a failed save.
                            configMessages.Add(messageIndex, fileName);
                        }
                    }

                    // The flags are always saved as false, so a saved configuration does not run
                    // on its own until edited.
                    writer.WriteStartElement("MessageRunner");
                    writer.WriteElementString("Run", "false");
                    writer.WriteElementString("Write", "false");
                    writer.WriteElementString("Read", "false");
                    writer.WriteElementString("CloseAfterRun", "false");
                    // Looks up keys 0 to Count-1, so the collected indexes must be exactly that
                    // range: {0,1,2} writes three Message elements, while {0,2} throws on key 1.
                    // Elements come out in message-index order, and on loading they are handed to
                    // selectors in panel order.
                    for (int i = 0; i < configMessages.Count; i++)
                    {
                        writer.WriteElementString("Message", configMessages[i]);
                    }
                    writer.WriteEndElement();
                }
                MessageBox.Show("Configuration Saved to \n'" + saveFileDialogSaveConfig.FileName + "'");
            }
            catch (Exception exc)
            {
                MessageBox.Show("Could not save the config file " + exc.Message);
            }
        }

        /// <summary>
        /// Does nothing unless CloseAfterRun was true; then it ends the process. The exit code is
        /// the given errorCode unless a selector reports HasError, in which case it is 3 plus that
        /// control's position in panel1, and the last such control wins: errors at positions 1 and
        /// 4 give 7. Callers pass 0 on completion, 1 for a duplicate and 2 when starting fails.
        /// </summary>
        private void DoClose(int errorCode)
        {
            try
            {
                if (doClose)
                {
                    int fileTransferErrorIndex = 0;
                    foreach(Control c in panel1.Controls)
                    {
                        if (c is FileSelector && ((FileSelector)c).HasError)
                        {
                            errorCode = 3 + fileTransferErrorIndex;
                        }
                        fileTransferErrorIndex++;
                    }
                    Environment.Exit(errorCode);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Could not close the form: " + exc.Message);
            }
        }

        /// <summary>
        /// Parse the config file, and set up all of the file selectors with the proper names
        /// </summary>
        private void ParseConfigurationFile(string inConfigurationLocation)
        {
            // A missing file is ignored without a message and leaves the previous state in place.
            if (File.Exists(inConfigurationLocation))
            {
                try
                {
                    fileNames.Clear();
                    using (StreamReader reader = new StreamReader(inConfigurationLocation))
                    {
                        XmlDocument xd = new XmlDocument();
                        // With no resolver, external resources such as DTDs or entities are not
                        // fetched while loading.
                        xd.XmlResolver = null;
                        xd.LoadXml(reader.ReadToEnd());

                        XmlNodeList nodes = xd.GetElementsByTagName("Run");
                        // Only the first element of each name is used; if one is missing, Item(0)
                        // is null, the InnerText access throws and the catch reports the file as
                        // invalid, keeping any flags already parsed.
                        runConfiguration = ParseBoolString(nodes.Item(0).InnerText);

                        nodes = xd.GetElementsByTagName("Read");
                        doRead = ParseBoolString(nodes.Item(0).InnerText);

                        nodes = xd.GetElementsByTagName("Write");
                        doWrite = ParseBoolString(nodes.Item(0).InnerText);

                        nodes = xd.GetElementsByTagName("CloseAfterRun");
                        doClose = ParseBoolString(nodes.Item(0).InnerText);

                        // Clearing runConfiguration makes DoConfigRun report false for this file.
                        if (doRead && doWrite)
                        {
                            MessageBox.Show("The configuration file cannot both read and write to the panel.\nThe bulk operation will not run.\nFile Location: " + inConfigurationLocation);
                            runConfiguration = false;
                        }

                        // Any number of Message elements is accepted; DisplayMessages ignores
                        // names beyond the number of selectors.
                        nodes = xd.GetElementsByTagName("Message");
                        foreach (XmlNode node in nodes)
                        {
                            fileNames.Add(node.InnerText);
                        }

                        reader.Close();
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("Invalid " + inConfigurationLocation);
                }
            }
        }

        private bool ParseBoolString(string parseString)
        {
            // The comparison ignores case, so "TRUE" gives true, while any other text, such as
            // "yes" or "1", falls through to false.
            if (parseString.Equals("true", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            else if (parseString.Equals("false", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }
            return false;
        }
        #endregion

        #region Actually Do The Bulk Operations

        /// <summary>
        /// Do a read by passing the messages to the Voiceload manager.
        /// </summary>
        private void Read()
        {
            try
            {
                // GetMessages sets this to false on a duplicate.
                bool worked = true;
                // GetMessages disables the buttons before collecting, and re-enables them itself
                // on a duplicate.
                List<MessageItem> fileMessages = GetMessages(ref worked);

                if (worked)
                {
                    SuccessEvent = new Lanrivel.Lanrivel.ReportSuccessEvent(BulkOperationCompleted);
                    int timeout = 500;
                    // The end of the run is reported through SuccessEvent, which calls
                    // BulkOperationCompleted.
                    usbManager.ReadAllMessages(fileMessages, Resource1.SkipString, SuccessEvent, timeout);
                }
                else
                {
                    // Exits with code 1 only when CloseAfterRun is set; otherwise the form stays
                    // open for the user to fix the rows.
                    DoClose(1);
                }
            }
            catch (Exception)
            {
                // DoClose runs before the message box, so a configured unattended run exits with
                // code 2 and never shows it.
                DoClose(2);
                MessageBox.Show("There was an error starting 'bulk read'");
                ToggleButtons(true);
            }
        }

        /// <summary>
        /// Do a bulk write by passing the messages to the Voiceload manager
        /// </summary>
        private void Write()
        {
            try
            {
                bool worked = true;
                List<MessageItem> fileMessages = GetMessages(ref worked);

                if (worked)
                {
                    SuccessEvent = new Lanrivel.Lanrivel.ReportSuccessEvent(BulkOperationCompleted);
                    int hangupWait = 500;
                    int timeout = 500;
                    usbManager.WriteAllMessages(fileMessages, Resource1.SkipString, SuccessEvent, hangupWait, timeout);
                }
                else
                {
                    DoClose(1);
                }
            }
            catch (Exception exc)
            {
                // Unlike Read, the message is shown before DoClose, so an unattended run waits for
                // it to be dismissed before exiting.
                MessageBox.Show("There was an error writing the files to the module. " + exc.Message);
                try
                {
                    DoClose(2);
                    ToggleButtons(true);
                }
                catch (Exception e2)
                {
                    MessageBox.Show("There was an error closing the form " + e2.Message);
                }
            }
        }

        /// <summary>
        /// Get the file selectors from the form, and pass the file location, and index
        /// back to the usb manager so that it can properly read or write to the module
        /// </summary>
        /// <returns>Returns the messages sent.</returns>
        private List<MessageItem> GetMessages(ref bool worked)
        {
            // Disabling first keeps the rows from being edited while the run is being set up.
            ToggleButtons(false);
            int index = 0;
            string filename = string.Empty;
            List<MessageItem> fileMessages = new List<MessageItem>();
            foreach (Control c in panel1.Controls)
            {
                if (c is FileSelector)
                {
                    FileSelector selector = (FileSelector)c;
                    selector.GetValues(ref index, ref filename, false);
                    foreach (MessageItem mi in fileMessages)
                    {
                        // Each row is checked against the rows already collected, and
                        // SkipMessageIndex is exempt, so several rows may skip. With rows holding
                        // 4, 7, 4, the third row is rejected and a two-item list comes back with
                        // worked false.
                        if (mi.Index == index && index != selector.SkipMessageIndex)
                        {
                            MessageBox.Show(selector.GetMessageStringAtLocation(index) + " is used multiple times, please fix and re-run");
                            ToggleButtons(true);
                            worked = false;
                            // The first duplicate ends the check, so it is reported once.
                            return fileMessages;
                        }
                    }
                    // The callbacks come from the selector itself, so usbManager reports success,
                    // errors and progress back to that row.
                    fileMessages.Add(new MessageItem(index, filename, selector.GetReportSuccess(), selector.GetReportError(), selector.GetProgressChanged()));
                }
            }

            return fileMessages;
        }

        /// <summary>
        /// Tells whether the loaded configuration asks for a run
        /// </summary>
        /// <returns>Returns true if the configuration should be run</returns>
        public bool DoConfigRun()
        {
            return runConfiguration;
        }

        public void ShowDialogRun()
        {            
            // Show is modeless and returns at once, so the configured operation starts right after
            // the form appears; a write is started before a read.
            Show();
            if (doWrite)
            {
                Write();
            }
            if (doRead)
            {
                Read();
            }
        }
        #endregion

        #region InterfaceMethods

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so F1 reaches the form even when a child
        /// control has focus.
        /// </summary>
        private void BulkOperationForm_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                ShowHelp();
            }
        }
        #endregion

        private void ShowHelp()
        {
            HelpDisplay.ShowHelp(this);
        }
    }
}
