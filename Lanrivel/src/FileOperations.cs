using System.IO;

namespace Lanrivel
{
    /// <summary>
    /// The flash layout of the message slots, and the message files read from and written to them.
    /// </summary>
    static class FileOperations
    {
        /// <summary>
        /// Where ReadThread writes Resource1.FileStampString over a file read back from the panel.
        /// </summary>
        public const int STAMP_OFFSET = 8;

        /// <summary>
        /// Each of the 15 slots is 1 MiB long, slot i starting at i * 0x100000.
        /// </summary>
        private const ulong SLOT_SIZE = 0x100000;

        public static void SetFileIndex(int messageIndex, ref ulong startingFlashAddress, ref ulong maxFlashSize)
        {
            startingFlashAddress = (ulong)messageIndex * SLOT_SIZE;
            maxFlashSize = SLOT_SIZE;
        }

        public static void ConvertBytesToFile(byte[] fileBytes, string fileLocation)
        {
            File.WriteAllBytes(fileLocation, fileBytes);
        }

        public static byte[] ConvertFileToBytes(string fileLocation)
        {
            return File.ReadAllBytes(fileLocation);
        }
    }
}
