// Stand-in for Aspose.Email, a paid library that no registry serves here. It holds only the
// members that solsaRo calls. The licence check stays in force: SetLicense always refuses.
using System;
using System.Windows.Forms;

namespace Aspose.Email
{
    public class License
    {
        public void SetLicense(string licenseName)
        {
            throw new InvalidOperationException("Aspose.Email: the licence '" + licenseName + "' is not accepted (stand-in, no licence available).");
        }
    }
}

namespace Aspose.Email.Windows.Forms
{
    /// <summary>
    /// Plain stand-in: the control takes ordinary file drops while it is registered.
    /// </summary>
    public class FileDropTargetManager
    {
        public FileDropTargetManager(Control control)
        {
        }

        public void EnsureRegistered(Control control)
        {
            control.AllowDrop = true;
        }

        public void EnsureUnRegistered(Control control)
        {
            control.AllowDrop = false;
        }
    }
}
