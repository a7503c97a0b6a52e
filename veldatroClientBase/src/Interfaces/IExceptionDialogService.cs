/*
 * Shows an exception in a dialog, optionally with all messages, and exposes a settable
 * ISynchronizeInvoke.
 */
using System;
using System.ComponentModel;

namespace veldatroClientBase.Interfaces
{
    public interface IExceptionDialogService
    {
        void ShowDialog(Exception exception, bool showAllMessages = false);

        ISynchronizeInvoke SynchronizeInvoke { get; set; }
    }
}
