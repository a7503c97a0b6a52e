using System;
using System.ComponentModel;
using System.Windows.Forms;
using veldatroClientBase.Interfaces;

namespace solsaRo.Services
{
    /// <summary>
    /// Shows an exception in an error box, always on the thread of SynchronizeInvoke where one is
    /// set, so worker threads do not wait for the box.
    /// </summary>
    public class ExceptionDialogService : IExceptionDialogService
    {
        public ISynchronizeInvoke SynchronizeInvoke { get; set; }

        /// <summary>
        /// With showAllMessages the messages of the whole InnerException chain are shown, one per
        /// line; otherwise only the exception's own message.
        /// </summary>
        public void ShowDialog(Exception exception, bool showAllMessages = false)
        {
            if (SynchronizeInvoke != null && SynchronizeInvoke.InvokeRequired)
            {
                SynchronizeInvoke.BeginInvoke(new Action(() => ShowDialog(exception, showAllMessages)), null);
                return;
            }

            var text = exception.Message;
            if (showAllMessages)
            {
                for (var innerException = exception.InnerException; innerException != null; innerException = innerException.InnerException)
                    text += Environment.NewLine + innerException.Message;
            }

            MessageBox.Show(text, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
