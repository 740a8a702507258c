/*
 * Checks USBDevices against device entries that exist as files in a PanelDirectory folder:
 * matching by vendor and product substrings, listing with and without the vendor filter, and one
 * overlapped write/read exchange that fetches a block and its checksum. A second test shows that a
 * vendor match alone does not connect, and a third checks that ListWithEvent raises Changed on
 * Add.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using USBLibrary;
using Xunit;

namespace VoiceLoad.Tests
{
    public class USBLibraryTests
    {
        [Fact]
        public void FindsThePanelAmongOtherDevicesAndReadsABlockWithItsChecksum()
        {
            using (var panel = new PanelDirectory(false))
            {
                // Fills 0x300 bytes with i*7 cut to a byte, so the block at 0x210 is known; byte
                // 0x210 is 0x210*7 = 0xE70, which keeps 0x70.
                byte[] flash = Enumerable.Range(0, 0x300).Select(i => (byte)(i * 7)).ToArray();
                File.WriteAllBytes(panel.Flash, flash);
                File.WriteAllBytes(Path.Combine(panel.Dir, "vid_9999&pid_0001"), new byte[0]);
                File.WriteAllBytes(Path.Combine(panel.Dir, "vid_1234&pid_0002"), new byte[0]);

                var usb = new USBDevices("vid_1234", "_abcd");
                Assert.True(usb.Connected);
                Assert.Contains(PanelDirectory.PanelName, usb.USBDevicePath);
                // The unfiltered list holds all three entries; filtering on the vendor keeps the
                // panel and vid_1234&pid_0002, dropping vid_9999.
                Assert.Equal(3, usb.getDevices(false).Count);
                Assert.Equal(2, usb.getDevices(true).Count);

                byte[] request = new byte[usb.GetOutputReportByteLength()];
                request[1] = 12;
                Encoding.ASCII.GetBytes("READ_BLK").CopyTo(request, 2);
                // Bytes 11 and 12 give the block address high byte first (0x0210, as checked
                // below), and byte 13 asks for 8 bytes.
                request[11] = 0x02;
                request[12] = 0x10;
                request[13] = 8;
                var overlapped = new NativeOverlapped();
                Assert.True(usb.Write(request, (uint)request.Length, ref overlapped));
                // Completion is only observed during alertable waits, so the loop sleeps alertably
                // until the write finishes.
                while (!usb.WriteComplete)
                {
                    usb.SleepEx(5, true);
                }
                byte[] answer;
                Assert.True(usb.Read(out answer, 65, ref overlapped));
                // Read returns at once with the transfer still pending; one alertable sleep lets
                // it complete and fill answer.
                Assert.False(usb.ReadComplete);
                usb.SleepEx(5, true);
                Assert.True(usb.ReadComplete);
                // A length of 9 covers the 8 data bytes plus the trailing checksum byte.
                Assert.Equal(9, answer[1]);
                Assert.Equal(flash.Skip(0x210).Take(8), answer.Skip(2).Take(8));
                // The checksum is the byte sum of the two address bytes, the count and the data,
                // wrapped to one byte: 0x02+0x10+8 = 26 before the data is added.
                Assert.Equal((byte)(0x02 + 0x10 + 8 + flash.Skip(0x210).Take(8).Sum(b => b)), answer[10]);
                Assert.True(usb.Disconnect());
                Assert.False(usb.Connected);
            }
        }

        [Fact]
        public void ConnectFailsWhenNoDeviceMatches()
        {
            using (var panel = new PanelDirectory(false))
            {
                // Only a vendor match is present, so with no product match the constructor leaves
                // Connected false.
                File.WriteAllBytes(Path.Combine(panel.Dir, "vid_1234&pid_0002"), new byte[0]);
                Assert.False(new USBDevices("vid_1234", "_abcd").Connected);
            }
        }

        [Fact]
        public void ListWithEventRaisesChangedOnAdd()
        {
            var list = new ListWithEvent();
            int seen = -1;
            // The handler reads Count, so seeing 1 proves Changed fires after the item is stored.
            list.Changed += (sender, e) => seen = list.Count;
            list.Add("x");
            Assert.Equal(1, seen);
        }
    }
}
