/*
 * Exercises the VoiceLoad windows and executable against a PanelDirectory, reaching private
 * controls through reflection and calling click handlers directly instead of through the UI. The
 * main window must enable and disable its controls as the panel is plugged and unplugged,
 * FileSelector rows must report their message, file or skip marker, and a bulk write then bulk
 * read must move files between checked rows and panel slots, with each result collected from the
 * report window a timer closes. ViewDevices must list only the panel, and a configured run starts
 * VoiceLoad.exe under mono with HID_STUB_DIR set to the panel folder and checks its exit code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using VoiceLoad.BulkOperations;
using Xunit;

namespace VoiceLoad.Tests
{
    public class VoiceLoadTests
    {
        /// <summary>
        /// Reads a private instance field by name; a wrong name makes GetField return null and the
        /// call throws, and a wrong T fails the cast.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Invokes a private event handler with the owner as sender and EventArgs.Empty, the way a
        /// click would.
        /// </summary>
        private static void Click(object owner, string handler)
        {
            owner.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, new object[] { owner, EventArgs.Empty });
        }

        [Fact]
        public void MainWindowFollowsThePanelBeingPluggedInAndOut()
        {
            using (var panel = new PanelDirectory(false))
            using (var form = new Form1())
            {
                form.Show();
                Button read = Field<Button>(form, "buttonReadFromPanel");
                ComboBox message = Field<ComboBox>(form, "comboBox1");
                // Before Plug, neither control may become enabled within a second, so the WaitFor
                // is expected to time out.
                Assert.False(PanelDirectory.WaitFor(() => read.Enabled || message.Enabled, 1000));
                panel.Plug();
                Assert.True(PanelDirectory.WaitFor(() => read.Enabled && message.Enabled, 3000));
                panel.Unplug();
                Assert.True(PanelDirectory.WaitFor(() => !read.Enabled && !message.Enabled, 3000));
                form.Close();
            }
        }

        [Fact]
        public void ACheckedRowGivesItsMessageAndAnUncheckedRowIsSkipped()
        {
            var row = new FileSelector();
            row.LoadMessages(new List<string> { "Message 01", "Message 02", "Message 03" }, 2, "a.ske1");
            int index = 0;
            string file = null;
            // With the row checked and false passed, the row gives back the loaded index 2 and
            // file name.
            row.GetValues(ref index, ref file, false);
            Assert.Equal(2, index);
            Assert.Equal("a.ske1", file);
            Field<CheckBox>(row, "checkBoxUse").Checked = false;
            row.GetValues(ref index, ref file, false);
            Assert.Equal(row.SkipMessageIndex, index);
            Assert.Equal("*SKIP*", file);
            // Passing true returns the selected index even though the row is unchecked.
            row.GetValues(ref index, ref file, true);
            Assert.Equal(2, index);

            // Browsing from an empty file box opens the dialog; a cancel keeps the box as it was.
            TextBox box = Field<TextBox>(row, "textBoxFileName");
            box.Text = "";
            var opened = new List<string>();
            // The file dialog blocks inside Click but runs its own message loop, so this WinForms
            // timer still ticks and closes every open form, recording titles to prove a dialog
            // appeared.
            var closeDialog = new System.Windows.Forms.Timer { Interval = 200 };
            closeDialog.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList())
                {
                    opened.Add(dialog.Text);
                    dialog.Close();
                }
            };
            closeDialog.Start();
            Click(row, "buttonFindFile_Click");
            closeDialog.Stop();
            Assert.NotEmpty(opened);
            Assert.Equal("", box.Text);
        }

        [Fact]
        public void BulkWriteAndReadRunOverTheCheckedRowsIntoTheirMessages()
        {
            // Installs a WinForms context so callbacks posted from background work run on this
            // thread's message loop while WaitFor waits.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            using (var panel = new PanelDirectory())
            {
                var manager = new Lanrivel.Lanrivel();
                // Fifteen names, Message 01 to Message 15; a row's combo index 4 picks Message 05.
                var messages = Enumerable.Range(1, 15).Select(i => "Message " + i.ToString("00")).ToList();
                var form = new BulkOperationForm(manager, messages, false);
                var reports = new List<string[]>();
                // Each tick copies every row of an open BulkOperationReport (its first control is
                // the ListView) into reports and closes it, so the bulk run can go on.
                var closeReport = new System.Windows.Forms.Timer { Interval = 100 };
                closeReport.Tick += (s, e) =>
                {
                    foreach (Form report in Application.OpenForms.OfType<BulkOperationReport>().ToList())
                    {
                        foreach (ListViewItem item in ((ListView)report.Controls[0]).Items)
                        {
                            reports.Add(item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text).ToArray());
                        }
                        report.Close();
                    }
                };
                try
                {
                    closeReport.Start();
                    form.Show();
                    List<FileSelector> rows = Field<Panel>(form, "panel1").Controls.OfType<FileSelector>().ToList();
                    string a = panel.MessageFile("a.ske1", 400, 3), b = panel.MessageFile("b.ske1", 90, 11);
                    foreach (FileSelector row in rows)
                    {
                        Field<CheckBox>(row, "checkBoxUse").Checked = false;
                    }
                    // Only rows 0 and 2 stay checked; row 0 is moved to message index 4, while row
                    // 2 keeps its loaded message, Message 03.
                    Field<CheckBox>(rows[0], "checkBoxUse").Checked = true;
                    Field<TextBox>(rows[0], "textBoxFileName").Text = a;
                    Field<ComboBox>(rows[0], "comboBox1").SelectedIndex = 4;
                    Field<CheckBox>(rows[2], "checkBoxUse").Checked = true;
                    Field<TextBox>(rows[2], "textBoxFileName").Text = b;

                    Click(form, "buttonBulkWrite_Click");
                    // One report line per row, all 15 including the unchecked ones, whose status
                    // column stays empty.
                    Assert.True(PanelDirectory.WaitFor(() => reports.Count == 15, 40000));
                    Assert.Equal(new[] { "Message 05", a, "Write File Completed successfully!" }, reports[0]);
                    Assert.Equal(new[] { "Message 03", b, "Write File Completed successfully!" }, reports[2]);
                    Assert.Equal("", reports[1][2]);
                    // Message 05 is slot 4 and Message 03 is slot 2; slot 0, never written, still
                    // holds only 0xFF.
                    Assert.Equal(File.ReadAllBytes(a), panel.Slot(4, 400));
                    Assert.Equal(File.ReadAllBytes(b), panel.Slot(2, 90));
                    Assert.True(panel.Slot(0, 400).All(x => x == 0xFF));

                    reports.Clear();
                    // The files are deleted first, so the read has to recreate them from the
                    // slots.
                    File.Delete(a);
                    File.Delete(b);
                    Click(form, "buttonBulkRead_Click");
                    Assert.True(PanelDirectory.WaitFor(() => reports.Count == 15, 20000));
                    Assert.Equal(new[] { "Message 05", a, "Read File Completed successfully!" }, reports[0]);
                    // The first 14 bytes are left out of the comparison; from there the recreated
                    // files match the slots.
                    Assert.Equal(panel.Slot(4, 400).Skip(14), File.ReadAllBytes(a).Skip(14));
                    Assert.Equal(panel.Slot(2, 90).Skip(14), File.ReadAllBytes(b).Skip(14));
                }
                finally
                {
                    closeReport.Stop();
                    form.Close();
                    manager.Close();
                }
            }
        }

        [Fact]
        public void ViewDevicesListsThePanel()
        {
            using (var panel = new PanelDirectory())
            {
                File.WriteAllBytes(Path.Combine(panel.Dir, "vid_1234&pid_9999"), new byte[0]);
                var manager = new Lanrivel.Lanrivel();
                var devices = new ViewDevices(manager, manager.VendorID, manager.ProductID);
                try
                {
                    devices.Show();
                    Assert.True(PanelDirectory.WaitFor(() => devices.IsShown, 2000));
                    ListBox list = Field<ListBox>(devices, "listBoxDevices");
                    // Only the panel is listed, in this path form; the vid_1234&pid_9999 entry is
                    // left out.
                    Assert.Equal(new[] { @"\\?\hid#" + PanelDirectory.PanelName + "#{4d1e55b2-f16f-11cf-88cb-001111000030}" }, list.Items.Cast<string>());
                }
                finally
                {
                    devices.Close();
                    manager.Close();
                }
            }
        }

        /// <summary>
        /// Writes config.xml into a fresh work folder, starts VoiceLoad.exe under mono there with
        /// HID_STUB_DIR set to the panel folder, waits up to 60 seconds (killing a hung process
        /// before the assert fails) and returns the exit code.
        /// </summary>
        private static int RunConfigured(PanelDirectory panel, string messages)
        {
            string work = panel.TempFile("run");
            Directory.CreateDirectory(work);
            // The run writes and does not read, then closes itself; each Message element names a
            // file, in message order.
            File.WriteAllText(Path.Combine(work, "config.xml"), "<MessageRunner><Run>true</Run><Write>true</Write><Read>false</Read>"
                + "<CloseAfterRun>true</CloseAfterRun>" + messages + "</MessageRunner>");
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VoiceLoad.exe") + "\"");
            start.UseShellExecute = false;
            start.WorkingDirectory = work;
            start.EnvironmentVariables["HID_STUB_DIR"] = panel.Dir;
            using (Process run = Process.Start(start))
            {
                bool exited = run.WaitForExit(60000);
                if (!exited)
                {
                    run.Kill();
                }
                Assert.True(exited);
                return run.ExitCode;
            }
        }

        [Fact]
        public void AConfiguredRunWritesOnConnectionAndExits()
        {
            using (var panel = new PanelDirectory())
            {
                string a = panel.MessageFile("a.ske1", 300, 5);
                // The empty first element leaves message 1 alone, so file a lands in slot 1 and
                // the run exits with 0.
                Assert.Equal(0, RunConfigured(panel, "<Message></Message><Message>" + a + "</Message>"));
                Assert.Equal(File.ReadAllBytes(a), panel.Slot(1, 300));
            }
        }

        [Fact]
        public void AConfiguredRunWithoutAPanelExits31()
        {
            using (var panel = new PanelDirectory(false))
            {
                // No panel entry exists, so the run exits with 31 instead of 0.
                Assert.Equal(31, RunConfigured(panel, ""));
            }
        }
    }
}
