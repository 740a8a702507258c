using static Lanrivel.Lanrivel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using USBLibrary;

namespace Lanrivel.Threads
{
    /// <summary>
    /// Reads each message from the device into its file in list order on a background worker, one
    /// ReadThread at a time, waiting for each read to finish before starting the next.
    /// </summary>
    class BulkRead
    {
        private USBDevices usb;
        private ReportSuccessEvent bulkDone;
        private bool cancelOperation;
        private List<MessageItem> messageInfo;
        private BackgroundWorker bulkReadFiles = new BackgroundWorker();
        private BulkReadItemUpdateEvent BulkReadItemUpdate;
        private string skipString = string.Empty;
        private ThreadWorkProgressChangeEvent threadFinished;
        private ReadThread readThread;
        private int readWait = 500;

        public BulkRead(List<MessageItem> messages, BulkReadItemUpdateEvent briUpdate, USBDevices usbDev, ThreadWorkProgressChangeEvent ThreadDone, string sString, ReportSuccessEvent bulkCompleted, int readWaitMax)
        {
            bulkReadFiles.DoWork += new DoWorkEventHandler(bulkReadFiles_DoWork);
            bulkReadFiles.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bulkReadFiles_RunWorkerCompleted);

            BulkReadItemUpdate = briUpdate;
            usb = usbDev;
            threadFinished = ThreadDone;
            messageInfo = messages;
            skipString = sString;
            bulkDone = bulkCompleted;
            readWait = readWaitMax;
        }

        public void Run()
        {
            bulkReadFiles.RunWorkerAsync();
        }

        /// <summary>
        /// Stops the read in flight at once; the batch loop sees the flag after that read stops.
        /// </summary>
        public void Cancel()
        {
            cancelOperation = true;
            ReadThread current = readThread;
            if (current != null)
            {
                current.Cancel = true;
            }
        }

        private void bulkReadFiles_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                bulkDone("Completed Bulk Read Successfully!");
            }
            else
            {
                bulkDone(e.Error.Message);
            }
            if (threadFinished != null)
            {
                threadFinished();
            }
        }

        private void bulkReadFiles_DoWork(object sender, DoWorkEventArgs e)
        {
            foreach (MessageItem mi in messageInfo)
            {
                // Entries whose path equals skipString are not read.
                if (!mi.Path.Equals(skipString))
                {
                    if (BulkReadItemUpdate != null)
                    {
                        BulkReadItemUpdate(mi.Index);
                    }
                    readThread = new ReadThread(mi.Path, mi.Index, usb, mi.UpdateEvent, mi.ErrorEvent, mi.SuccessEvent, threadFinished, readWait);
                    readThread.Run();
                    while (readThread.IsBusy())
                    {
                        usb.SleepEx(100, true);
                    }
                    if (cancelOperation)
                    {
                        throw new Exception("Operation Cancelled");
                    }
                }
            }
        }
    }
}
