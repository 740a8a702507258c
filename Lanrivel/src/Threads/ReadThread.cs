/*
 * Reads one stored message from the USB device into a file on a BackgroundWorker. The worker first
 * gets the message's flash start address and size limit from FileOperations. ReadMessage then
 * reads an 8-byte header to learn the length and fetches the data in chunks of at most 254 bytes
 * through ReadBMPacket, which sends a request report and gathers the reply into the shared byteRx
 * buffer. FileOperations.ConvertBytesToFile writes the result. On completion the finish callback
 * runs, then success or error is reported, and Failed records an error.
 */
using static Lanrivel.Lanrivel;
using Lanrivel;
using System;
using System.ComponentModel;
using System.Text;
using System.Threading;
using USBLibrary;

namespace Lanrivel.Threads
{
    class ReadThread
    {
        private BackgroundWorker readFile = new BackgroundWorker();
        private string _fileLocation;
        private int _messageIndex;
        private ulong startingFlashAddress ;
        private ulong maxFlashSize;
        /// <summary>
        /// Counts checksum retries. ReadMessage resets it for each chunk, and ReadBMPacket's repeat
        /// read increments it, giving up after five.
        /// </summary>
        private int numFailures;
        /// <summary>
        /// ReadBMPacket fills this buffer and ReadMessage copies from it. Each ReadBMPacket call
        /// replaces it with a new 512-byte array.
        /// </summary>
        private byte[] byteRx = new byte[512];
        private byte[] byteTx = new byte[512];
        /// <summary>
        /// The wait limit for repeated packet reads; the constructor's value replaces the default
        /// 500.
        /// </summary>
        private int readWait = 500;
        private FileProgressChangedEvent FileProgressChanged;
        private ReportErrorEvent ReportError;
        private ReportSuccessEvent ReportSuccess;
        private ThreadWorkProgressChangeEvent threadFinished;
        private USBDevices usb;
        private bool failed;
        public bool Failed { get { return failed; } }


        public ReadThread(string fileLoc, int messIdx, USBDevices usbDev, FileProgressChangedEvent fpChanged, 
            ReportErrorEvent rError, ReportSuccessEvent rSuccess, ThreadWorkProgressChangeEvent ThreadDone, int readMaxWait )
        {
            _messageIndex = messIdx;
            _fileLocation = fileLoc;
            usb = usbDev;

            readFile.DoWork += new DoWorkEventHandler(readFile_DoWork);
            readFile.RunWorkerCompleted+=new RunWorkerCompletedEventHandler(readFile_RunWorkerCompleted);

            // Needed so that setting Cancel, which calls CancelAsync, does not throw
            // InvalidOperationException.
            readFile.WorkerSupportsCancellation = true;

            FileProgressChanged = fpChanged;
            ReportError = rError;
            ReportSuccess = rSuccess;
            threadFinished = ThreadDone;
            readWait = readMaxWait;
        }

        public void  Run()
        {
	        readFile.RunWorkerAsync();	
        }

        public bool IsBusy()
        {
            return readFile.IsBusy;
        }

        /// <summary>
        /// Reading gives whether a cancel is pending; assigning any value, true or false, requests
        /// cancellation, which ReadMessage checks between chunks.
        /// </summary>
        public bool Cancel
        {
            get { return readFile.CancellationPending; }
            set { readFile.CancelAsync(); }
        }


        private void readFile_DoWork(object sender,DoWorkEventArgs e)
        {
            // Must run first, because it sets startingFlashAddress and maxFlashSize, which
            // ReadMessage uses as the read address and length cap.
            FileOperations.SetFileIndex(_messageIndex, ref startingFlashAddress, ref maxFlashSize);
            FileOperations.ConvertBytesToFile(ReadMessage(FileProgressChanged, usb, readWait), _fileLocation);
            
        }

        private void readFile_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The finish callback runs before success or error is reported, whatever the outcome.
            if (threadFinished != null)
            {
                threadFinished();
            }
            // An exception thrown in DoWork, including the cancel exception, arrives here as
            // e.Error.
            if (e.Error != null)
            {
                failed = true;
                if (ReportError != null)
                {
                    ReportError(e.Error.Message);
                }
            }
            else if (ReportSuccess != null)
            {
                ReportSuccess("Read File Completed successfully!");
            }
        }

        public byte[] ReadMessage(FileProgressChangedEvent ProgressChanged, USBDevices USBDev, int maxWait)
        {
	
	        ulong messageLength;
            ulong originalLength = 0;
            byte[] fileBytes;
            ulong blockAddress = startingFlashAddress;
	        bool firstPass = false;
	        // The header is read at the message's start address. Its first four bytes give the
	        // length, most significant first, so 00 00 01 2C gives 300.
	        bool retVal = ReadBMPacket(blockAddress, 8,USBDev, maxWait);
	        ulong bytesCopied = 0;

	        if (retVal)
	        {
		        messageLength = 0;
		        messageLength += Convert.ToUInt64(byteRx[0])<<24;
		        messageLength += Convert.ToUInt64(byteRx[1])<<16;
		        messageLength += Convert.ToUInt64(byteRx[2])<<8;
                messageLength += Convert.ToUInt64(byteRx[3]);

                if (messageLength == uint.MaxValue)
                {
                    // Corresponds to a empty page that shows up on the USB as F-F-F-F and (-1)
                    throw new Exception(Resource1.ErrorEmptyMessage);
                }
                else if (messageLength > maxFlashSize)
                {
                    // A length past the slot size is cut to maxFlashSize rather than rejected.
                    messageLength = maxFlashSize;
                }
	        }
            else
            {
                throw new Exception(Resource1.ErrorFailedUpload);
            }
	        //// read back next packet
	        byteTx = new byte[USBDev.GetOutputReportByteLength()];
	        byteRx = new byte[USBDev.GetOutputReportByteLength()];

	        originalLength = messageLength;
	        // Holds exactly messageLength bytes; bytesCopied indexes into it and never passes that
	        // size.
	        fileBytes = new byte[messageLength];

            // A 300-byte message is read as 254 then 46 bytes, with blockAddress advancing by each
            // chunk. The first chunk starts at the header's address, so the length bytes are part
            // of the returned data.
            while (messageLength > 0 && retVal && !readFile.CancellationPending)
	        {
		        numFailures = 0;
                uint dataSizeBytes = Math.Min(254, Convert.ToUInt32(messageLength));
                retVal = ReadBMPacket(blockAddress, dataSizeBytes, USBDev, maxWait);
		        // Before the first chunk is copied, the UTF-8 bytes of the stamp string overwrite
		        // the received bytes starting at FileOperations.STAMP_OFFSET.
		        if (!firstPass)
		        {
			        byte[] b = System.Text.Encoding.UTF8.GetBytes(Resource1.FileStampString);
                    for (int i = 0; i < Resource1.FileStampString.Length; i++)
                    {
                        byteRx[FileOperations.STAMP_OFFSET+i] = b[i];
                    }
			        firstPass = true;
		        }
		        for (int i = 0; i < dataSizeBytes; i++)
		        {
			        fileBytes[bytesCopied++] = byteRx[i];
		        }
		        blockAddress += dataSizeBytes;
		        messageLength -= dataSizeBytes;

                // Reports the total and the bytes done so far, for example 300 and 254 after the
                // first chunk.
                ProgressChanged(Convert.ToInt32(originalLength), Convert.ToInt32(originalLength - messageLength));
	        }
            // Throwing on cancel makes the worker report an error instead of writing a partial
            // file.
            if (readFile.CancellationPending)
            {
                throw new Exception("Operation Cancelled");
            }

	        return fileBytes;
        }


        /// <summary>
        /// Sends one request and collects BMSize reply bytes into byteRx, throwing on a failed or
        /// timed-out write or read.
        /// </summary>
        private bool ReadBMPacket(ulong BMStartAddress, uint BMSize, USBDevices USBDev, int waitMax)
        {
            int waitCtr = 0;
            UInt32 bytesRead  = 0;
	        Byte writeBytesChecksum = 0;
	        uint txByteCtr = 2; // Start with 2 for header

            byte[] inBuffer = new byte[USBDev.GetOutputReportByteLength()];

	        byte[] ReadBMPacketBytes = System.Text.Encoding.UTF8.GetBytes(Resource1.ReadBMPacketString);
            byteTx = new byte[512];
            byteRx = new byte[512];

            NativeOverlapped usbOverlapped = new NativeOverlapped();
            NativeOverlapped unusedOv = new NativeOverlapped();

            // Prepare write buffer
	        for (int i = 0; i < ReadBMPacketBytes.Length; i++)
	        {
                byteTx[i + txByteCtr] = ReadBMPacketBytes[bytesRead++];
	        }
	        // The command is followed by address bits 16 to 23, 8 to 15 and 0 to 7, then the low
	        // byte of BMSize, so address 0x012345 and size 254 send 01 23 45 FE. Each of these
	        // bytes is added to a byte-wide checksum that wraps on overflow.
	        txByteCtr += bytesRead; //txByteCtr = 10 now

	        // Setup Block Addresss
	        byteTx[txByteCtr] = (Byte)((BMStartAddress & 0x00FF0000) >> 16);
	        writeBytesChecksum   += byteTx[txByteCtr++];
	        byteTx[txByteCtr] = (Byte)((BMStartAddress & 0x0000FF00) >> 8);
	        writeBytesChecksum  += byteTx[txByteCtr++];
	        byteTx[txByteCtr] = (Byte)((BMStartAddress & 0x000000FF));
	        writeBytesChecksum  += byteTx[txByteCtr++];
	        byteTx[txByteCtr] = (Byte)(BMSize & 0xFF);
	        writeBytesChecksum  += byteTx[txByteCtr++];

            // Byte 1 carries the payload length after the two header bytes, and byte 0 stays 0.
            byteTx[1] = BitConverter.GetBytes(txByteCtr - 2)[0];
            if (!USBDev.Write(byteTx, USBDev.GetOutputReportByteLength(), ref usbOverlapped))
            {
                string errMessage = USBDev.GetLastError();
                throw new Exception(string.Format(Resource1.ErrorWriteFailed,errMessage));
            }
            // Polls in 5 ms steps, so a waitMax of 500 allows about 2.5 seconds.
            for (waitCtr = 0; waitCtr < waitMax && ! USBDev.WriteComplete; waitCtr++)
	        {
                USBDev.SleepEx(5,true);
	        }

            if (!USBDev.WriteComplete)
            {
                string errMessage = USBDev.GetLastError();
                throw new Exception(string.Format(Resource1.ErrorWriteTimeout,errMessage));
            }

	        bytesRead = 0;
            int j = 0;
	        // Each input report carries its payload count in byte 1 and data from byte 2. Reports
	        // are read until at least BMSize bytes have arrived.
	        while (bytesRead < BMSize)
	        {
                // parse the incoming data and calculate a checksum
                if (!USBDev.Read(out inBuffer, USBDev.GetOutputReportByteLength(), ref unusedOv))
                {
                    string errMessage = USBDev.GetLastError();
                    throw new Exception(string.Format(Resource1.ErrorWriteFailed, errMessage));
                }
                // Read waits poll in 50 ms steps, so a waitMax of 500 allows about 25 seconds per
                // report.
                for (waitCtr = 0; waitCtr < waitMax && ! USBDev.ReadComplete;waitCtr++)
		        {
			        USBDev.SleepEx(50,true);
		        }
                if (!USBDev.ReadComplete)
                {
                    string errMessage = USBDev.GetLastError();
                    throw new Exception(string.Format(Resource1.ErrorReadTimeout, errMessage));

                }
                for (j = 2; j < inBuffer[1] + 2; j++)
                {
                    byteRx[bytesRead] = inBuffer[j];
                    bytesRead++;
                }
	        }

            bytesRead = 0;
	        // The checksum continues from the request bytes over the first BMSize received bytes.
	        for (; bytesRead < BMSize; bytesRead++)
	        {
                writeBytesChecksum  += byteRx[bytesRead];
	        }
            // When the last report's payload ran to the end of inBuffer, the checksum is not
            // compared.
            if (inBuffer.Length <= j)
            {
                return true;
            }
	        // The expected checksum is the last byte copied from the final report.
	        if (writeBytesChecksum != inBuffer[j-1])
	        {
                // On a mismatch it waits 500 ms and reads the same block into byteRx again. After
                // five such retries for one chunk, it throws.
                if (numFailures < 5)
                {
                    USBDev.SleepEx(500, true);
                    numFailures++;
                    ReadBMPacket(BMStartAddress, BMSize, USBDev, readWait);
                }
                else
                {
                    throw new Exception("Bad Checksum = " + writeBytesChecksum + " expecting " + inBuffer[j-1]);
                }
	        }
            return true;
        }

    }
}
