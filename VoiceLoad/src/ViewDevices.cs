using System.Drawing;
using System.Windows.Forms;

namespace VoiceLoad
{
    /// <summary>
    /// Lists the device paths of the panel that the USB manager sees.
    /// </summary>
    public class ViewDevices : Form
    {
        private Lanrivel.Lanrivel usbManager;
        private string panelID;
        private ListBox listBoxDevices = new ListBox();
        private bool isShown;

        public ViewDevices(Lanrivel.Lanrivel manager, string vendorID, string productID)
        {
            usbManager = manager;
            panelID = vendorID + "&pid" + productID;
            listBoxDevices.Dock = DockStyle.Fill;
            Controls.Add(listBoxDevices);
            ClientSize = new Size(560, 120);
            StartPosition = FormStartPosition.CenterParent;
            Text = "USB Devices";
            Shown += (sender, e) => { isShown = true; UpdateDevices(); };
            FormClosed += (sender, e) => isShown = false;
        }

        public bool IsShown
        {
            get { return isShown; }
        }

        delegate void UpdateDevicesDelegate();
        /// <summary>
        /// Refreshes the list; may be called from any thread.
        /// </summary>
        public void UpdateDevices()
        {
            if (listBoxDevices.InvokeRequired)
            {
                listBoxDevices.Invoke(new UpdateDevicesDelegate(UpdateDevices));
            }
            else
            {
                listBoxDevices.Items.Clear();
                foreach (string device in usbManager.GetDevices())
                {
                    if (device.IndexOf(panelID) > 0)
                    {
                        listBoxDevices.Items.Add(device);
                    }
                }
            }
        }
    }
}
