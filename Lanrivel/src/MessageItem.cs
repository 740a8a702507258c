/*
 * Holds one batch entry that does not change after construction: a flash message index, a path,
 * and the success, error and progress callbacks. BulkWrite passes these to each WriteThread it
 * starts for the entry.
 */
using static Lanrivel.Lanrivel;
using System;
using System.Windows.Forms;

namespace Lanrivel
{
    public class MessageItem
    {
        private int index;
        private string path;
        private ReportSuccessEvent successEvent;
        private ReportErrorEvent errorEvent;
        private FileProgressChangedEvent updateEvent;

        public MessageItem(int idx, string msg, ReportSuccessEvent sEvent, ReportErrorEvent eEvent, FileProgressChangedEvent uEvent)
        {
            index = idx;
            // The msg argument becomes the path, which BulkWrite compares with its skip string.
            path = msg;
            successEvent = sEvent;
            errorEvent = eEvent;
            updateEvent = uEvent;
        }

        public int Index { get { return index; } }
        public string Path { get { return path; } }
        public ReportSuccessEvent SuccessEvent { get { return successEvent; } }
        public ReportErrorEvent ErrorEvent { get { return errorEvent; } }
        public FileProgressChangedEvent UpdateEvent { get { return updateEvent; } }
    }
}
