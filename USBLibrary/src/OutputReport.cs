/*
 * Sends an output report to an open HID handle with one synchronous WriteFile of the whole buffer
 * and reports success as a bool.
 */
namespace USBLibrary
{
    internal class OutputReport : HostReport
    {
        protected override bool ProtectedWrite(int hidHandle, byte[] outputReportBuffer)
        {
            int bytesWritten = 0;
            int intReturned;
            bool returnValue = false;

            try
            {
                intReturned = USBWINAPI.WriteFile(hidHandle, ref outputReportBuffer[0],
                    outputReportBuffer.Length, ref bytesWritten, 0);

                // WriteFile returns nonzero on success; an empty buffer throws at
                // outputReportBuffer[0] and ends as false.
                returnValue = intReturned != 0;
            }
            catch
            {
            }

            return returnValue;
        }
    }
}
