using static Lanrivel.Lanrivel;
using Lanrivel;
using Lanrivel.Threads;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System;
using USBLibrary;

namespace Lanrivel.Threads
{
    /// <summary>
    /// Writes each message to the device in list order on a background worker, one WriteThread at a
    /// time, waiting for each write to finish before starting the next.
    /// </summary>
    class BulkWrite
    {
        private USBDevices usb;
        private ReportSuccessEvent bulkDone;
        private bool cancelOperation;
        private bool threadBusy;


        private List<MessageItem> messageInfo;
        private BackgroundWorker bulkWriteFiles = new BackgroundWorker();
        private BulkReadItemUpdateEvent BulkReadItemUpdate;
        private string skipString = string.Empty;
        private ThreadWorkProgressChangeEvent threadFinished;
        private WriteThread writeThread;
        private int writeWait = 500;
        private int eraseWait = 500;
        /// <summary>
        /// writeWaitMax and eraseWaitMax are handed unchanged to every WriteThread this batch
        /// creates.
        /// </summary>
        public BulkWrite(List<MessageItem> messages, BulkReadItemUpdateEvent briUpdate, USBDevices usbDev, ThreadWorkProgressChangeEvent ThreadDone, string sString, ReportSuccessEvent bulkCompleted, int writeWaitMax, int eraseWaitMax)
        {
            bulkWriteFiles.DoWork +=new DoWorkEventHandler(bulkWriteFiles_DoWork);
            bulkWriteFiles.RunWorkerCompleted +=new RunWorkerCompletedEventHandler(bulkWriteFiles_RunWorkerCompleted);

            BulkReadItemUpdate = briUpdate;
            usb = usbDev;
            threadFinished = ThreadDone;
            messageInfo = messages;
            skipString = sString;
            bulkDone = bulkCompleted;
            cancelOperation = false;
            writeWait = writeWaitMax;
            eraseWait = eraseWaitMax;
        }

        public void Run()
        {
            bulkWriteFiles.RunWorkerAsync();
            // Set after RunWorkerAsync, so IsBusy can still report false for a moment after Run
            // returns.
            threadBusy = true;
        }

        /// <summary>
        /// Stops the write in flight at once; the batch loop only sees the flag after that write
        /// stops, then throws to end the batch.
        /// </summary>
        public void Cancel()
        {
            cancelOperation = true;
            WriteThread current = writeThread;
            if (current != null)
            {
                current.Cancel();
            }
        }

        public bool IsBusy()
        {
            return threadBusy;
        }

        /// <summary>
        /// A cancelled batch also arrives here, with "Operation Cancelled" as the error message, so
        /// bulkDone receives that text.
        /// </summary>
        private void bulkWriteFiles_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                bulkDone("Completed Bulk Write Successfully!");
            }
            else
            {
                bulkDone(e.Error.Message);
            }
            threadBusy = false;
            if (threadFinished != null)
            {
                threadFinished();
            }
        }

        private void bulkWriteFiles_DoWork(object sender, DoWorkEventArgs e)
        {
            bool tryagain = true;
            foreach (MessageItem mi in messageInfo)
            {
                // Entries whose path equals skipString are not written.
                if (!mi.Path.Equals(skipString))
                {
                    if (BulkReadItemUpdate != null)
                    {
                        BulkReadItemUpdate(mi.Index);
                    }
                    tryagain = true;
                    writeThread = null;
                    // Runs at most twice: the first failure clears tryagain, so the retry is the
                    // last attempt and its result stands.
                    while ((writeThread == null || writeThread.Failed) && tryagain)
                    {
                        // This handles a weird instance where the file fails to write on a single file upload.  
                        //  This logic should catch the sequence of fail then retry to look like a 
                        // success and not cause the bulk upload to fail.
                        if (writeThread != null && writeThread.Failed)
                        {
                            tryagain = false;
                        }
                        writeThread = new WriteThread(mi.Path, mi.Index, usb, mi.UpdateEvent, mi.ErrorEvent, mi.SuccessEvent, threadFinished, writeWait, eraseWait);
                        writeThread.Run();
                        while (writeThread.IsBusy())
                        {
                            // Polls once a second until the write worker stops.
                            usb.SleepEx(1000, true);
                        }
                        // This will kick in when there is a write failure and retry.  give it 5 extra seconds before
                        // file erases again.
                        if (writeThread.Failed)
                        {
                            usb.SleepEx(5000, true);
                        }

                        // Checked only after a write ends, so a cancel never leaves a write half
                        // started.
                        if (cancelOperation)
                        {
                            throw new Exception("Operation Cancelled");
                        }
                        
                        
                    }
                    // allow microcontroller to finish write op and jumpt to MAIN method
                    usb.SleepEx(5000, true);
                    // A cancel during this pause ends the batch before the next file starts.
                    if (cancelOperation)
                    {
                        throw new Exception("Operation Cancelled");
                    }

                }
            }
        }

    }
}
