/*
 * Runs a subclass's report write and turns any exception it throws into a false result, so callers
 * see only success or failure.
 */
namespace USBLibrary
{
    internal abstract class HostReport
    {
        protected abstract bool ProtectedWrite(int deviceHandle, byte[] reportBuffer);

        internal bool Write(byte[] reportBuffer, int deviceHandle)
        {
            bool success = false;

            try
            {
                success = ProtectedWrite(deviceHandle, reportBuffer);
            }
            catch
            {
            }

            return success;
        }
    }
}
