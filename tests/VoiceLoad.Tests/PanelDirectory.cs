using System;
using System.IO;
using System.Threading;

namespace VoiceLoad.Tests
{
    /// <summary>
    /// A fresh HID_STUB_DIR for the stand-in, with the panel's device file in it.
    /// </summary>
    public sealed class PanelDirectory : IDisposable
    {
        public const string PanelName = "vid_1234&pid_abcd&mi_00";
        public readonly string Dir;
        private readonly string root;

        public PanelDirectory(bool plugged = true)
        {
            root = Path.Combine(Path.GetTempPath(), "hidstub-" + Guid.NewGuid().ToString("N"));
            Dir = Path.Combine(root, "devices");
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("HID_STUB_DIR", Dir);
            if (plugged)
            {
                Plug();
            }
        }

        public string Flash { get { return Path.Combine(Dir, PanelName); } }

        public void Plug() { File.WriteAllBytes(Flash, new byte[0]); }

        public void Unplug() { File.Delete(Flash); }

        public string TempFile(string name) { return Path.Combine(root, name); }

        /// <summary>
        /// A .ske1 file: its length in the first four bytes (big-endian), then a pattern.
        /// </summary>
        public string MessageFile(string name, int length, int seed)
        {
            byte[] bytes = new byte[length];
            for (int i = 4; i < length; i++)
            {
                bytes[i] = (byte)(i * seed + seed);
            }
            bytes[0] = (byte)(length >> 24);
            bytes[1] = (byte)(length >> 16);
            bytes[2] = (byte)(length >> 8);
            bytes[3] = (byte)length;
            string path = TempFile(name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        public byte[] Slot(int slot, int length)
        {
            byte[] flash = File.ReadAllBytes(Flash);
            byte[] bytes = new byte[length];
            for (int i = 0; i < length; i++)
            {
                int at = slot * 0x100000 + i;
                bytes[i] = at < flash.Length ? flash[at] : (byte)0xFF;
            }
            return bytes;
        }

        public static bool WaitFor(Func<bool> condition, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition() && DateTime.Now < end)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }
    }
}
