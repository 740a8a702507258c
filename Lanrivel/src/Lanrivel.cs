using System;
using System.Collections.Generic;
using System.Threading;
using Lanrivel.Threads;
using USBLibrary;

namespace Lanrivel
{
    /// <summary>
    /// The USB manager: opens the panel by its vendor and product IDs, watches for it being plugged
    /// in and out, and runs the read and write threads, handing their reports on through its
    /// events. The check pauses while a transfer runs, because USBDevices must not be used from two
    /// threads at once.
    /// </summary>
    public class Lanrivel
    {
        public delegate void ReportSuccessEvent(string message);
        public delegate void ReportErrorEvent(string message);
        public delegate void FileProgressChangedEvent(int max, int current);
        public delegate void BulkReadItemUpdateEvent(int index);
        public delegate void ConnectionChangeEvent(object sender, EventArgs e);
        public delegate void ThreadWorkProgressChangeEvent();

        public event ConnectionChangeEvent ConnectionEstablished;
        public event ConnectionChangeEvent ConnectionLost;
        public event FileProgressChangedEvent FileProgressChanged;
        public event ReportSuccessEvent ReportSuccess;
        public event ReportErrorEvent ReportError;
        public event BulkReadItemUpdateEvent BulkReadItemUpdate;

        /// <summary>
        /// The first check comes this long after start-up, so a panel already plugged in is
        /// reported once the caller has subscribed to the events.
        /// </summary>
        private const int CHECK_INTERVAL = 500;
        private USBDevices usb;
        private Timer connectionCheck;
        private bool checking = true;
        private bool connected;
        private ReadThread readThread;
        private WriteThread writeThread;
        private BulkRead bulkRead;
        private BulkWrite bulkWrite;

        public string VendorID { get { return "vid_1234"; } }
        public string ProductID { get { return "_abcd"; } }

        public Lanrivel()
        {
            usb = new USBDevices(VendorID, ProductID);
            connectionCheck = new Timer(CheckConnection, null, CHECK_INTERVAL, CHECK_INTERVAL);
        }

        /// <summary>
        /// Raises ConnectionEstablished or ConnectionLost once per change, outside the lock so a
        /// handler may start a transfer.
        /// </summary>
        private void CheckConnection(object state)
        {
            bool present;
            lock (usb)
            {
                if (!checking)
                {
                    return;
                }
                present = (usb.Connected && usb.getDevices(true).Contains(usb.USBDevicePath)) || usb.Connect();
                if (present == connected)
                {
                    return;
                }
                connected = present;
                if (!present)
                {
                    usb.Disconnect();
                }
            }
            ConnectionChangeEvent changed = present ? ConnectionEstablished : ConnectionLost;
            if (changed != null)
            {
                changed(this, EventArgs.Empty);
            }
        }

        private void PauseChecking()
        {
            lock (usb)
            {
                checking = false;
            }
        }

        public void ForceStartCheckingConnection()
        {
            checking = true;
        }

        /// <summary>
        /// The device paths of the panel's vendor, for the device list.
        /// </summary>
        public List<string> GetDevices()
        {
            lock (usb)
            {
                return usb.getDevices(true);
            }
        }

        public void ReadMessage(int messageIndex, string fileLocation, int timeout)
        {
            PauseChecking();
            readThread = new ReadThread(fileLocation, messageIndex, usb, FileProgressChanged, ReportError, ReportSuccess, ForceStartCheckingConnection, timeout);
            readThread.Run();
        }

        public void WriteMessage(int messageIndex, string fileLocation, int ackTimeout, int execTimeout)
        {
            PauseChecking();
            writeThread = new WriteThread(fileLocation, messageIndex, usb, FileProgressChanged, ReportError, ReportSuccess, ForceStartCheckingConnection, ackTimeout, execTimeout);
            writeThread.Run();
        }

        public void ReadAllMessages(List<MessageItem> messages, string skipString, ReportSuccessEvent done, int timeout)
        {
            PauseChecking();
            bulkRead = new BulkRead(messages, BulkReadItemUpdate, usb, ForceStartCheckingConnection, skipString, done, timeout);
            bulkRead.Run();
        }

        public void WriteAllMessages(List<MessageItem> messages, string skipString, ReportSuccessEvent done, int hangupWait, int timeout)
        {
            PauseChecking();
            bulkWrite = new BulkWrite(messages, BulkReadItemUpdate, usb, ForceStartCheckingConnection, skipString, done, hangupWait, timeout);
            bulkWrite.Run();
        }

        public void CancelThreads()
        {
            if (readThread != null)
            {
                readThread.Cancel = true;
            }
            if (writeThread != null)
            {
                writeThread.Cancel();
            }
            if (bulkRead != null)
            {
                bulkRead.Cancel();
            }
            if (bulkWrite != null)
            {
                bulkWrite.Cancel();
            }
        }

        public void Close()
        {
            connectionCheck.Dispose();
            lock (usb)
            {
                usb.Disconnect();
            }
        }
    }
}
