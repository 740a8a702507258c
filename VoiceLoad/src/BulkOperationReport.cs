using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace VoiceLoad
{
    /// <summary>
    /// Shows the result of a bulk operation, one row per message: message, file and result.
    /// </summary>
    public class BulkOperationReport : Form
    {
        public BulkOperationReport(List<ListViewItem> items)
        {
            ListView listViewReport = new ListView();
            listViewReport.Dock = DockStyle.Fill;
            listViewReport.View = View.Details;
            listViewReport.FullRowSelect = true;
            listViewReport.Columns.Add("Message", 110);
            listViewReport.Columns.Add("File", 320);
            listViewReport.Columns.Add("Result", 220);
            listViewReport.Items.AddRange(items.ToArray());
            Controls.Add(listViewReport);
            ClientSize = new Size(670, 400);
            StartPosition = FormStartPosition.CenterParent;
            Text = "Bulk Operation Report";
        }
    }
}
