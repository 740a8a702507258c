using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Lanrivel;
using Xunit;

namespace VoiceLoad.Tests
{
    public class LanrivelTests
    {
        private List<string> reports = new List<string>();
        private int progress;

        private Lanrivel.Lanrivel Manager()
        {
            var manager = new Lanrivel.Lanrivel();
            manager.FileProgressChanged += (max, current) => progress = current;
            manager.ReportSuccess += message => { lock (reports) reports.Add("ok: " + message); };
            manager.ReportError += message => { lock (reports) reports.Add("error: " + message); };
            return manager;
        }

        private string NextReport()
        {
            Assert.True(PanelDirectory.WaitFor(() => reports.Count > 0, 20000), "no report");
            lock (reports)
            {
                string report = reports[0];
                reports.RemoveAt(0);
                return report;
            }
        }

        [Fact]
        public void WriteThenReadOneMessageRoundTripsThroughItsSlot()
        {
            using (var panel = new PanelDirectory())
            {
                var manager = Manager();
                try
                {
                    string file = panel.MessageFile("a.ske1", 700, 3);
                    byte[] original = File.ReadAllBytes(file);
                    manager.WriteMessage(4, file, 500, 500);
                    Assert.StartsWith("ok: ", NextReport());
                    Assert.Equal(700, progress);
                    Assert.Equal(original, panel.Slot(4, 700));
                    Assert.True(panel.Slot(3, 700).All(b => b == 0xFF));

                    progress = 0;
                    string back = panel.TempFile("back.ske1");
                    manager.ReadMessage(4, back, 500);
                    Assert.StartsWith("ok: ", NextReport());
                    Assert.Equal(700, progress);
                    byte[] read = File.ReadAllBytes(back);
                    Assert.Equal("VLREAD", Encoding.ASCII.GetString(read, 8, 6));
                    Array.Copy(original, 8, read, 8, 6);
                    Assert.Equal(original, read);
                }
                finally
                {
                    manager.Close();
                }
            }
        }

        [Fact]
        public void ReadingAnErasedSlotReportsItEmpty()
        {
            using (var panel = new PanelDirectory())
            {
                var manager = Manager();
                try
                {
                    manager.ReadMessage(7, panel.TempFile("none.ske1"), 500);
                    Assert.Equal("error: The message slot is empty.", NextReport());

                    // An item with no error callback is still not told that its read succeeded.
                    string done = null;
                    var items = new List<MessageItem> { new MessageItem(7, panel.TempFile("none.ske1"), message => { lock (reports) reports.Add(message); }, null, (max, current) => { }) };
                    manager.ReadAllMessages(items, "*skip*", message => done = message, 500);
                    Assert.True(PanelDirectory.WaitFor(() => done != null, 20000));
                    Assert.Empty(reports);
                }
                finally
                {
                    manager.Close();
                }
            }
        }

        [Fact]
        public void BulkWriteAndReadUseTheSlotsTheItemsCarry()
        {
            using (var panel = new PanelDirectory())
            {
                var manager = Manager();
                var itemReports = new List<string>();
                var updates = new List<int>();
                string done = null;
                manager.BulkReadItemUpdate += index => updates.Add(index);
                Lanrivel.Lanrivel.ReportSuccessEvent success = message => { lock (itemReports) itemReports.Add(message); };
                Lanrivel.Lanrivel.ReportErrorEvent error = message => { lock (itemReports) itemReports.Add("error: " + message); };
                Lanrivel.Lanrivel.FileProgressChangedEvent changed = (max, current) => { };
                try
                {
                    string a = panel.MessageFile("a.ske1", 300, 5), b = panel.MessageFile("b.ske1", 130, 7);
                    var items = new List<MessageItem>
                    {
                        new MessageItem(5, a, success, error, changed),
                        new MessageItem(1, "*skip*", success, error, changed),
                        new MessageItem(2, b, success, error, changed),
                    };
                    manager.WriteAllMessages(items, "*skip*", message => done = message, 500, 500);
                    Assert.True(PanelDirectory.WaitFor(() => done != null, 40000));
                    Assert.Equal("Completed Bulk Write Successfully!", done);
                    Assert.Equal(new[] { 5, 2 }, updates);
                    Assert.Equal(File.ReadAllBytes(a), panel.Slot(5, 300));
                    Assert.Equal(File.ReadAllBytes(b), panel.Slot(2, 130));
                    Assert.True(panel.Slot(0, 300).Concat(panel.Slot(1, 300)).All(x => x == 0xFF));

                    done = null;
                    updates.Clear();
                    string ra = panel.TempFile("ra.ske1"), rb = panel.TempFile("rb.ske1"), rs = panel.TempFile("rs.ske1");
                    items = new List<MessageItem>
                    {
                        new MessageItem(2, rb, success, error, changed),
                        new MessageItem(1, "*skip*", success, error, changed),
                        new MessageItem(5, ra, success, error, changed),
                    };
                    manager.ReadAllMessages(items, "*skip*", message => done = message, 500);
                    Assert.True(PanelDirectory.WaitFor(() => done != null, 20000));
                    Assert.Equal("Completed Bulk Read Successfully!", done);
                    Assert.Equal(new[] { 2, 5 }, updates);
                    Assert.Equal(File.ReadAllBytes(a).Skip(14), File.ReadAllBytes(ra).Skip(14));
                    Assert.Equal(File.ReadAllBytes(b).Skip(14), File.ReadAllBytes(rb).Skip(14));
                    Assert.DoesNotContain(itemReports, r => r.StartsWith("error"));
                }
                finally
                {
                    manager.Close();
                }
            }
        }

        [Fact]
        public void CancelThreadsEndsATransfer()
        {
            using (var panel = new PanelDirectory())
            {
                var manager = Manager();
                try
                {
                    manager.WriteMessage(0, panel.MessageFile("big.ske1", 600000, 1), 500, 500);
                    Assert.True(PanelDirectory.WaitFor(() => progress > 0, 10000));
                    manager.CancelThreads();
                    Assert.Equal("error: Operation Cancelled", NextReport());
                    Assert.True(progress < 600000);

                    // A cancel in the pause after one file of a bulk write starts no other file.
                    string done = null;
                    var items = new List<MessageItem>
                    {
                        new MessageItem(2, panel.MessageFile("a.ske1", 100, 2), message => { lock (reports) reports.Add(message); }, null, (max, current) => { }),
                        new MessageItem(3, panel.MessageFile("b.ske1", 100, 3), message => { lock (reports) reports.Add(message); }, null, (max, current) => { }),
                    };
                    manager.WriteAllMessages(items, "*skip*", message => done = message, 500, 500);
                    Assert.Equal("Write File Completed successfully!", NextReport());
                    System.Threading.Thread.Sleep(1500);
                    manager.CancelThreads();
                    Assert.True(PanelDirectory.WaitFor(() => done != null, 20000));
                    Assert.Equal("Operation Cancelled", done);
                    Assert.True(panel.Slot(3, 100).All(b => b == 0xFF));
                }
                finally
                {
                    manager.Close();
                }
            }
        }

        [Fact]
        public void ReportsThePanelBeingPluggedInAndOut()
        {
            using (var panel = new PanelDirectory())
            {
                var manager = Manager();
                var events = new List<string>();
                manager.ConnectionEstablished += (s, e) => events.Add("in");
                manager.ConnectionLost += (s, e) => events.Add("out");
                try
                {
                    Assert.True(PanelDirectory.WaitFor(() => events.Count == 1, 1400));
                    panel.Unplug();
                    Assert.True(PanelDirectory.WaitFor(() => events.Count == 2, 3000));
                    panel.Plug();
                    Assert.True(PanelDirectory.WaitFor(() => events.Count == 3, 3000));
                    System.Threading.Thread.Sleep(1200);
                    Assert.Equal(new[] { "in", "out", "in" }, events);
                }
                finally
                {
                    manager.Close();
                }
            }
        }
    }
}
