/*
 * Moves one of fifteen message slots between a file and a connected panel by calling a single
 * usbManager object, and keeps the window in step with that object's events. Form1_Load creates
 * the manager and attaches handlers for connection changes, file progress, success, error and bulk
 * item updates; each handler reaches the controls only through small helpers that re-invoke
 * themselves on the UI thread. isConnected and the connection handlers enable or disable the file
 * and transfer controls, while a read or write click sets running status, turning Exit into Cancel
 * until the success or error handler resets it. The first established connection may open a bulk
 * run dialog, and a timer started once the window is shown can end the process when no device is
 * present. HelpDisplay opens the help file kept beside the executable.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Lanrivel;
using System.IO;

namespace VoiceLoad
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Windows message number for device arrival and removal notifications; WndProc compares
        /// each incoming message against it to refresh the device list.
        /// </summary>
        private const int WM_DEVICECHANGE = 0x0219;
        /// <summary>
        /// Cleared by RunBatch on its first UI-thread pass, so only the first established
        /// connection in the process's life reaches the bulk configuration check, even if the
        /// device is unplugged and plugged in again.
        /// </summary>
        private bool FirstConnection = true;

        /// <summary>
        /// Created and wired to the handlers in Form1_Load; every transfer, cancel, close and
        /// device view goes through this one instance.
        /// </summary>
        private Lanrivel.Lanrivel usbManager;

        /// <summary>
        /// Non-null only after the USB Devices dialog has been opened once, and still set after
        /// that dialog is disposed, so each caller checks IsShown as well as null.
        /// </summary>
        private ViewDevices devices;

        /// <summary>
        /// True while a read or write is under way; buttonExit_Click uses it to choose between
        /// cancelling the transfer and closing the form.
        /// </summary>
        private bool CancelActive = false;
        /// <summary>
        /// Holds the value of the last UpdateConnection call; the timer reads it to decide whether
        /// to end the process.
        /// </summary>
        private bool isConnected = false;

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Signature used to re-invoke UpdateImage on the UI thread; each helper below pairs with
        /// its own delegate in the same way.
        /// </summary>
        delegate void UpdateImageDelegate(Image img);
        /// <summary>
        /// Changes the image that the picture box displays
        /// </summary>
        /// <param name="img">Image to show</param>
        private void UpdateImage(Image img)
        {
            if (pictureBoxUSBStatus.InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has run the call; on that
                // second pass InvokeRequired is false and the image is set.
                pictureBoxUSBStatus.Invoke(new UpdateImageDelegate(UpdateImage), new object[] { img });
            }
            else
            {
                pictureBoxUSBStatus.Image = img;
            }
        }

        delegate void ToggleConnectionStatusDelegate(Control c, bool enabled);
        /// <summary>
        /// Toggles a control on or off
        /// </summary>
        /// <param name="c">Control to toggle</param>
        /// <param name="enabled">Whether or not the control is enabled</param>
        private void ToggleConnectionStatus(Control c, bool enabled)
        {
            if (c.InvokeRequired)
            {
                c.Invoke(new ToggleConnectionStatusDelegate(ToggleConnectionStatus), new object[] { c, enabled });
            }
            else
            {
                c.Enabled = enabled;
            }
        }

        delegate void ToggleMenuItemDelegate(ToolStripMenuItem c, bool enabled);
        /// <summary>
        /// Toggles a ToolStripMenuItem on or off
        /// </summary>
        /// <param name="c">MenuStrip to toggle</param>
        /// <param name="enabled">Whether or not the menu is enabled</param>
        private void ToggleMenuItem(ToolStripMenuItem c, bool enabled)
        {
            // Checks the form rather than the item, because ToolStripMenuItem is not a Control and
            // has no InvokeRequired; the menu belongs to the form's thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new ToggleMenuItemDelegate(ToggleMenuItem), new object[] { c, enabled });
            }
            else
            {
                c.Enabled = enabled;
            }
        }

        delegate void UpdateProgressDelegate(int max, int current);
        /// <summary>
        /// Updates the progress bar on the form
        /// </summary>
        /// <param name="max">Total progress max</param>
        /// <param name="current">Current progress value</param>
        private void UpdateProgress(int max, int current)
        {
            if (progressBar1.InvokeRequired)
            {
                progressBar1.Invoke(new UpdateProgressDelegate(UpdateProgress), new object[] { max, current });
            }
            else
            {
                // Maximum is assigned before Value so the value is measured against the new range;
                // after a previous maximum of 50, a call with (100, 90) raises the limit first and
                // then sets 90.
                progressBar1.Maximum = max;
                progressBar1.Value = current;
            }
        }

        delegate void UpdateSelectedItem(int itemIndex);
        /// <summary>
        /// Updates the currently selected combobox item
        /// </summary>
        /// <param name="itemIndex"></param>
        private void UpdateSelection(int itemIndex)
        {
            if (comboBox1.InvokeRequired)
            {
                comboBox1.Invoke(new UpdateSelectedItem(UpdateSelection), new object[] { itemIndex });
            }
            else
            {
                // An index below -1 or above 14 throws ArgumentOutOfRangeException, which
                // usbManager_BulkReadItemUpdate catches and reports.
                comboBox1.SelectedIndex = itemIndex;
            }
        }

        delegate void UpdateControlTextDelegate(Control c, string text);
        /// <summary>
        /// Updates the text of a button on the form
        /// </summary>
        /// <param name="c">Control to change</param>
        /// <param name="text">Text to change it to</param>
        private void UpdateControlText(Control c, string text)
        {
            if (c.InvokeRequired)
            {
                c.Invoke(new UpdateControlTextDelegate(UpdateControlText), new object[] { c, text });
            }
            else
            {
                c.Text = text;
            }
        }

        delegate void RunBatchDelegate();
        private void RunBatch()
        {
            if (buttonReadFromPanel.InvokeRequired) // InvokeRequired required compares the thread ID of the
                                                    // calling thread to the thread ID of the creating thread.
                                                    // If these threads are different, it returns true.
            {
                // Uses the form's Invoke rather than the button's; both were created on the same
                // UI thread.
                this.Invoke(new RunBatchDelegate(RunBatch));
            }
            else
            {
                // FirstConnection is cleared whether or not DoConfigRun returned true, so later
                // reconnects skip this block.
                if (FirstConnection)
                {
                    // The third argument is true here and in the timer but false from the Open
                    // menu; the message list is the combo box's fifteen labels.
                    BulkOperationForm b = new BulkOperationForm(usbManager, GetBulkMessages(), true);
                    if (b.DoConfigRun())
                    {
                        // ShowDialogRun is reached only when DoConfigRun returns true.
                        b.ShowDialogRun();
                    }
                    FirstConnection = false;
                }
            }
        }

        /// <summary>
        /// Copies the combo box labels in display order, so a position in the list matches the slot
        /// index that SelectedIndex gives to the manager.
        /// </summary>
        private List<string> GetBulkMessages()
        {
            List<string> messages = new List<string>();
            foreach (string item in comboBox1.Items)
            {
                messages.Add(item);
            }
            return messages;
        }

        private void Form1_Shown(object sender, EventArgs e)
        {
            // The check timer starts only once the window is visible, after Form1_Load has created
            // usbManager; it then ticks every 1500 ms.
            timerCheckRun.Start();
        }

        private void buttonFindFile_Click(object sender, EventArgs e)
        {
            try
            {
                // CheckFileExists is false, so a name for a file that does not exist yet can be
                // chosen as the target of a read.
                if (openFileDialog1.ShowDialog() == DialogResult.Cancel) { return; }
                textBoxFileName.Text = openFileDialog1.FileName;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resource1.ErrorReportedError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            // While a transfer runs the button reads Cancel; the click stops the manager's work
            // and restores Exit without closing the form.
            if (CancelActive)
            {
                usbManager.CancelThreads();            
                CancelActive = false;
                UpdateControlText(buttonExit, "Exit");
            }
            else
            {
                Close();
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            try
            {
                //Hide the controls
                UpdateConnection(false);
                // Controls start disabled and the image shows not connected until the manager
                // raises ConnectionEstablished.
                UpdateImage(Resource1.USB_Symbol___Not_Connected);

                //Open communication
                usbManager = new Lanrivel.Lanrivel();
                // Every handler attached here touches the controls only through the re-invoking
                // helpers, so it works whichever thread raises it.
                usbManager.ConnectionEstablished += new Lanrivel.Lanrivel.ConnectionChangeEvent(this.usbManager_ConnectionEstablished);
                usbManager.ConnectionLost += new Lanrivel.Lanrivel.ConnectionChangeEvent(this.usbManager_ConnectionLost);
                usbManager.FileProgressChanged += new Lanrivel.Lanrivel.FileProgressChangedEvent(this.usbManager_FileProgressChanged);
                usbManager.ReportSuccess += new Lanrivel.Lanrivel.ReportSuccessEvent(this.usbManager_ReportSuccess);
                usbManager.ReportError += new Lanrivel.Lanrivel.ReportErrorEvent(this.usbManager_ReportError);
                usbManager.BulkReadItemUpdate += new Lanrivel.Lanrivel.BulkReadItemUpdateEvent(usbManager_BulkReadItemUpdate);

                //Set the selection
                comboBox1.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resource1.ErrorReportedError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void usbManager_BulkReadItemUpdate(int newIndex)
        {
            try
            {
                // The combo box follows the index the manager reports, so the selection shows
                // which slot it is on.
                UpdateSelection(newIndex);
            }
            catch (Exception)
            {
                MessageBox.Show("There was an error updating the selection");
            }
        }

        /// <summary>
        /// Called from the USBManager to report an error with the function desired
        /// </summary>
        /// <param name="errorMessage">The error message to display</param>
        private void usbManager_ReportError(string errorMessage)
        {
            try
            {
                // The error and success handlers both reset running state and set the bar to 0 of
                // 1, which empties it and turns Cancel back into Exit before the message box
                // blocks.
                UpdateRunningStatus(false);
                UpdateProgress(1, 0);
                MessageBox.Show("Operation Failed!\n Error: " + errorMessage, Resource1.ErrorReportedError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                MessageBox.Show("There was an error reporting an error!");
            }
        }

        /// <summary>
        /// Called from the USBManager to report a success
        /// </summary>
        /// <param name="successMessage">Success message to display</param>
        private void usbManager_ReportSuccess(string successMessage)
        {
            try
            {
                UpdateRunningStatus(false);
                UpdateProgress(1, 0);
                MessageBox.Show(successMessage, Resource1.Success, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception)
            {
                MessageBox.Show("There was an error reporting a success message");
            }
        }

        /// <summary>
        /// Updates some flags depending on the state of the communication manager
        /// </summary>
        /// <param name="connected">True if a USB device is connected</param>
        private void UpdateConnection(bool connected)
        {
            try
            {
                // isConnected is set before the controls change, so the timer sees the new state
                // even if a toggle throws.
                isConnected = connected;
                ToggleConnectionStatus(buttonFindFile, connected);
                ToggleConnectionStatus(buttonReadFromPanel, connected);
                ToggleConnectionStatus(buttonWriteFileToPanel, connected);
                ToggleConnectionStatus(textBoxFileName, connected);
                // buttonExit and the menu items are not touched here, so they keep their state
                // whether or not a device is connected.
                ToggleConnectionStatus(comboBox1, connected);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resource1.ErrorReportedError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Updates the UI depending on if something is running or not
        /// </summary>
        /// <param name="running">True if a function is running</param>
        private void UpdateRunningStatus(bool running)
        {
            try
            {
                // Only the two transfer buttons follow running state; the file box, find button
                // and combo box keep their connection-based state during a transfer.
                ToggleConnectionStatus(buttonReadFromPanel, !running);
                ToggleConnectionStatus(buttonWriteFileToPanel, !running);

                if (running)
                {
                    CancelActive = true;
                    UpdateControlText(buttonExit, "Cancel");
                }
                else
                {
                    CancelActive = false;
                    UpdateControlText(buttonExit, "Exit");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resource1.ErrorReportedError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Called from the manager to show that a connection has been removed
        /// </summary>
        private void usbManager_ConnectionLost(object sender, EventArgs e)
        {
            try
            {
                // The device dialog is refreshed only while it is open.
                if (devices != null && devices.IsShown)
                {
                    devices.UpdateDevices();
                }

                // A lost connection shows a different image from the not-connected one set at
                // load.
                UpdateImage(Resource1.USB_Symbol___DisConnected);

                UpdateConnection(false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resource1.ErrorReportedError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Called from the manager to indicate a new file is being sent
        /// </summary>
        /// <param name="max"></param>
        /// <param name="current"></param>
        private void usbManager_FileProgressChanged(int max, int current)
        {
            try
            {
                // Forwards max and current unchanged; for example (2048, 512) shows the bar a
                // quarter full.
                UpdateProgress(max, current);
            }
            catch (Exception)
            {
                MessageBox.Show("There was an error reporting the progress of a file.");
            }
        }

        private void timerCheckRun_Tick(object sender, EventArgs e)
        {
            try
            {
                // Each 1500 ms tick builds a fresh BulkOperationForm and calls only DoConfigRun on
                // it; any exception is swallowed so the timer keeps running.
                BulkOperationForm b = new BulkOperationForm(usbManager, GetBulkMessages(), true);
                if (b.DoConfigRun())
                {
                    if (!isConnected)
                    {
                        // When DoConfigRun returns true while no device is connected, the process
                        // ends at once with exit code 31; Environment.Exit does not raise
                        // FormClosing, so usbManager.Close is not called on this path.
                        Environment.Exit(31);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called from the manager to indicate a device has been connected
        /// </summary>
        private void usbManager_ConnectionEstablished(object sender, EventArgs e)
        {
            try
            {
                if (devices != null && devices.IsShown)
                {
                    devices.UpdateDevices();
                }

                //Update the appropriate controls
                UpdateImage(Resource1.USB_Symbol___Connected);
                // RunBatch runs after the controls are enabled and the image updated, so any
                // dialog it opens follows a form already showing the connection.
                UpdateConnection(true);

                RunBatch();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resource1.ErrorReportedError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Runs whether the form is closed by Exit, the File menu or the title bar.
                usbManager.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resource1.ErrorReportedError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void viewDevicesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Passes the manager with its VendorID and ProductID; ShowDialog blocks until the
                // dialog closes, and only then is it disposed.
                devices = new ViewDevices(usbManager, usbManager.VendorID, usbManager.ProductID);
                devices.ShowDialog();
                devices.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resource1.ErrorReportedError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonReadFromPanel_Click(object sender, EventArgs e)
        {
            try
            {
                // The bar is reset before the checks, so it is empty even when the click goes no
                // further.
                progressBar1.Value = 0;
                if (string.IsNullOrEmpty(textBoxFileName.Text))
                {
                    MessageBox.Show(Resource1.CheckFile,Resource1.ErrorNoFileName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if (File.Exists(textBoxFileName.Text) == false || MessageBox.Show(string.Format(Resource1.ErrorFileOverwrite, textBoxFileName.Text), Resource1.ConfirmRead, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // Reached when the path is new or the user agreed to overwrite; File.Exists is
                    // tested first, so the overwrite prompt appears only for an existing file.
                    UpdateRunningStatus(true);
                    int timeout = 500;
                    // ReadMessage gets the selected slot, 0 to 14, the target path and a timeout
                    // of 500; the success and error handlers are what clear running state
                    // afterwards.
                    usbManager.ReadMessage(comboBox1.SelectedIndex, textBoxFileName.Text, timeout);
                }
            }
            catch (Exception)
            {
                // Running state was set just before the call, so a thrown exception must reset it
                // here to re-enable the buttons.
                UpdateRunningStatus(false);
                MessageBox.Show(Resource1.MessageReadError, Resource1.ErrorMessageRead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void buttonWriteFileToPanel_Click(object sender, EventArgs e)
        {
            try
            {
                progressBar1.Value = 0;
                // Unlike a read, a write needs an existing file; an empty box also fails
                // File.Exists and lands here.
                if (File.Exists(textBoxFileName.Text) == false)
                {
                    MessageBox.Show(Resource1.CheckFile, string.Format(Resource1.ErrorFileMissing, textBoxFileName.Text), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if (MessageBox.Show(string.Format(Resource1.ErrorFileWritePrompt, textBoxFileName.Text), Resource1.ConfirmWrite, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    UpdateRunningStatus(true);
                    int USBAckTimeout = 500;
                    int USBExecTimeout = 500;
                    // Uses the same slot index as a read, with separate acknowledge and execute
                    // timeouts of 500 each.
                    usbManager.WriteMessage(comboBox1.SelectedIndex, textBoxFileName.Text, USBAckTimeout, USBExecTimeout);
                }
            }
            catch (Exception)
            {
                UpdateRunningStatus(false);
                MessageBox.Show(Resource1.ErrorMessageWrite);
            }
        }

        protected override void WndProc(ref Message m)
        {
            try
            {
                // Any device-change message refreshes an open device dialog; connection state
                // itself comes from the manager's events, not from here.
                if (m.Msg == WM_DEVICECHANGE)
                {
                    if (devices != null)
                    {
                        if (devices.IsShown)
                        {
                            devices.UpdateDevices();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // The base call sits outside the try, so each message still reaches default handling
            // even when the refresh throws.
            base.WndProc(ref m);
        }

        private void openToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            try
            {
                // The dialog is modal; it is disposed as soon as ShowDialog returns.
                BulkOperationForm b = new BulkOperationForm(usbManager, GetBulkMessages(), false);
                b.ShowDialog();
                b.Dispose();
                // Called only after the bulk dialog has closed and been disposed.
                usbManager.ForceStartCheckingConnection();
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to open the bulk operation form");
            }
        }

        private void Form1_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyPreview is true on the form, so F1 is seen here even when a child control has
            // focus.
            if (e.KeyCode == Keys.F1)
            {
                ShowHelp();
            }
        }

        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            HelpDisplay.ShowHelp(this);
        }
    }

    /// <summary>
    /// Opens the compiled help file beside the executable at topic 1, or shows the expected path
    /// when the file is absent.
    /// </summary>
    public static class HelpDisplay
    {
        /// <summary>
        /// The help file lies beside the executable, whatever the current directory is.
        /// </summary>
        private static string url = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "VoiceLoadHelp.chm");
        /// <summary>
        /// TopicId makes the string "1" passed to Help.ShowHelp a numeric topic identifier rather
        /// than a keyword.
        /// </summary>
        private static HelpNavigator navigator = HelpNavigator.TopicId;

        public static void ShowHelp(Control parent)
        {
            // The path is computed once, but its existence is checked on every call, so a help
            // file copied in while the program runs is still found.
            if (File.Exists(url))
            {
                Help.ShowHelp(parent, url, navigator, "1");
            }
            else
            {
                // An executable in C:\Tools gives C:\Tools\VoiceLoadHelp.chm.
                MessageBox.Show("Could not file help file at: " + url);
            }
        }
    }
}
