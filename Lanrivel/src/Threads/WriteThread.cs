using static Lanrivel.Lanrivel;
using System;
using System.ComponentModel;
using System.Threading;
using USBLibrary;

namespace Lanrivel.Threads
{
    /// <summary>
    /// Writes one message file into its flash slot on a background worker: erases the blocks the
    /// file will cover, then writes it block by block.
    /// </summary>
    class WriteThread
    {
        private const int ERASE_BLOCK_SIZE = 0x10000;
        /// <summary>
        /// The most data bytes that fit one report beside the header, command, address and size.
        /// </summary>
        private const int WRITE_BLOCK_SIZE = 51;
        private BackgroundWorker writeFile = new BackgroundWorker();
        private string _fileLocation;
        private int _messageIndex;
        private ulong startingFlashAddress;
        private ulong maxFlashSize;
        private int writeWait = 500;
        private int eraseWait = 500;
        private FileProgressChangedEvent FileProgressChanged;
        private ReportErrorEvent ReportError;
        private ReportSuccessEvent ReportSuccess;
        private ThreadWorkProgressChangeEvent threadFinished;
        private USBDevices usb;
        private bool failed;
        public bool Failed { get { return failed; } }

        public WriteThread(string fileLoc, int messIdx, USBDevices usbDev, FileProgressChangedEvent fpChanged,
            ReportErrorEvent rError, ReportSuccessEvent rSuccess, ThreadWorkProgressChangeEvent ThreadDone, int writeMaxWait, int eraseMaxWait)
        {
            _messageIndex = messIdx;
            _fileLocation = fileLoc;
            usb = usbDev;

            writeFile.DoWork += new DoWorkEventHandler(writeFile_DoWork);
            writeFile.RunWorkerCompleted += new RunWorkerCompletedEventHandler(writeFile_RunWorkerCompleted);

            writeFile.WorkerSupportsCancellation = true;

            FileProgressChanged = fpChanged;
            ReportError = rError;
            ReportSuccess = rSuccess;
            threadFinished = ThreadDone;
            writeWait = writeMaxWait;
            eraseWait = eraseMaxWait;
        }

        public void Run()
        {
            writeFile.RunWorkerAsync();
        }

        public bool IsBusy()
        {
            return writeFile.IsBusy;
        }

        public void Cancel()
        {
            writeFile.CancelAsync();
        }

        /// <summary>
        /// Failed is set here, before the worker stops being busy, so a caller polling IsBusy sees
        /// it; the exception itself is reported through ReportError.
        /// </summary>
        private void writeFile_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                FileOperations.SetFileIndex(_messageIndex, ref startingFlashAddress, ref maxFlashSize);
                byte[] fileBytes = FileOperations.ConvertFileToBytes(_fileLocation);
                for (int offset = 0; offset < fileBytes.Length && !writeFile.CancellationPending; offset += ERASE_BLOCK_SIZE)
                {
                    SendBlock(Resource1.EraseBMPacketString, startingFlashAddress + (ulong)offset, fileBytes, offset, 0, eraseWait);
                }
                for (int offset = 0; offset < fileBytes.Length && !writeFile.CancellationPending; offset += WRITE_BLOCK_SIZE)
                {
                    int count = Math.Min(WRITE_BLOCK_SIZE, fileBytes.Length - offset);
                    SendBlock(Resource1.WriteBMPacketString, startingFlashAddress + (ulong)offset, fileBytes, offset, count, writeWait);
                    FileProgressChanged(fileBytes.Length, offset + count);
                }
                if (writeFile.CancellationPending)
                {
                    throw new Exception("Operation Cancelled");
                }
            }
            catch (Exception)
            {
                failed = true;
                throw;
            }
        }

        private void writeFile_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (threadFinished != null)
            {
                threadFinished();
            }
            if (e.Error != null && ReportError != null)
            {
                ReportError(e.Error.Message);
            }
            else if (e.Error == null && ReportSuccess != null)
            {
                ReportSuccess("Write File Completed successfully!");
            }
        }

        /// <summary>
        /// Sends one erase or write request with count data bytes from fileBytes[offset] and checks
        /// the checksum the panel answers with: the byte-wide sum of the address, size and data.
        /// </summary>
        private void SendBlock(string command, ulong address, byte[] fileBytes, int offset, int count, int waitMax)
        {
            NativeOverlapped usbOverlapped = new NativeOverlapped();
            byte[] byteTx = new byte[usb.GetOutputReportByteLength()];
            byte[] byteRx;
            byte[] commandBytes = System.Text.Encoding.UTF8.GetBytes(command);
            int txByteCtr = 2 + commandBytes.Length;
            byte checksum = 0;

            commandBytes.CopyTo(byteTx, 2);
            byteTx[txByteCtr] = (byte)((address & 0x00FF0000) >> 16);
            byteTx[txByteCtr + 1] = (byte)((address & 0x0000FF00) >> 8);
            byteTx[txByteCtr + 2] = (byte)(address & 0x000000FF);
            byteTx[txByteCtr + 3] = (byte)count;
            Array.Copy(fileBytes, offset, byteTx, txByteCtr + 4, count);
            for (int i = txByteCtr; i < txByteCtr + 4 + count; i++)
            {
                checksum += byteTx[i];
            }
            byteTx[1] = (byte)(txByteCtr + 4 + count - 2);

            if (!usb.Write(byteTx, usb.GetOutputReportByteLength(), ref usbOverlapped))
            {
                throw new Exception(string.Format(Resource1.ErrorWriteFailed, usb.GetLastError()));
            }
            for (int waitCtr = 0; waitCtr < waitMax && !usb.WriteComplete; waitCtr++)
            {
                usb.SleepEx(5, true);
            }
            if (!usb.WriteComplete)
            {
                throw new Exception(string.Format(Resource1.ErrorWriteTimeout, usb.GetLastError()));
            }
            if (!usb.Read(out byteRx, usb.GetOutputReportByteLength(), ref usbOverlapped))
            {
                throw new Exception(string.Format(Resource1.ErrorWriteFailed, usb.GetLastError()));
            }
            for (int waitCtr = 0; waitCtr < waitMax && !usb.ReadComplete; waitCtr++)
            {
                usb.SleepEx(50, true);
            }
            if (!usb.ReadComplete)
            {
                throw new Exception(string.Format(Resource1.ErrorReadTimeout, usb.GetLastError()));
            }
            if (byteRx[2] != checksum)
            {
                throw new Exception("Bad Checksum = " + checksum + " expecting " + byteRx[2]);
            }
        }
    }
}
