/*
 * Main window of the tray client. The constructor wires the injected services, shows the version
 * and install mode, registers autostart for network-deployed installs and starts the connection,
 * whose status changes are marshalled back onto the UI thread into the status label. Once the form
 * is shown, a self-rescheduling one-minute loop runs the connection service's task check every
 * tenth tick, and a button runs the same check on demand. Minimizing hides the window to the
 * notify icon, from which it can be reopened. File drops on the panel are validated on drag-over
 * and handed to the drag-drop service on drop.
 */
using veldatroClientBase.Services;
using veldatroClientBase.Interfaces;
using solsaRo.Services;
using Microsoft.Extensions.Configuration;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace solsaRo
{
    public partial class MainForm : Form
    {
        private VerbindungService _VerbindungService;
        private RestService _RestService;
        private ExceptionService _ExceptionService;
        private DokumentDragDropService _DokumentDragDropService;
        private IEinstellungService _EinstellungService;
        private TempService _TempService;
        private bool _IsTest;

        public MainForm(
            VerbindungService verbindungService,
            RestService restService,
            ExceptionService exceptionService,
            DokumentDragDropService dokumentDragDropService,
            IEinstellungService einstellungService,
            TempService tempService,
            IExceptionDialogService exceptionDialogService,
            IConfiguration configuration)
        {
            InitializeComponent();

            // Read after InitializeComponent, because creating the first controls installs the
            // Windows Forms synchronization context on this thread, so the scheduler targets the
            // UI thread.
            TaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();

            _VerbindungService = verbindungService;
            _RestService = restService;
            _ExceptionService = exceptionService;
            _DokumentDragDropService = dokumentDragDropService;
            _EinstellungService = einstellungService;
            _TempService = tempService;

            _ExceptionService.LogInformation("Start solsaRo");

            _IsTest = configuration.IsTest();
            // Assigns this form as the dialog service's synchronization target.
            exceptionDialogService.SynchronizeInvoke = this;
            // The drop-target manager is bound to the panel's native handle, so it is registered
            // whenever a handle is created and unregistered when it is destroyed; a handle can be
            // recreated during the form's lifetime.
            pnDragDrop.HandleCreated += pnDragDrop_HandleCreated;
            pnDragDrop.HandleDestroyed += pnDragDrop_HandleDestroyed;

            // The test submenu (e-mail, appointment and print dialogs) is shown only when the
            // configuration reports a test setup.
            tsmiTest.Visible = _IsTest;

            // Both branches overwrite the designer's placeholder version text.
            if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
            {
                lbVersion.Text = $"Version: {System.Deployment.Application.ApplicationDeployment.CurrentDeployment.CurrentVersion}";
                lMode.Text = "ClickOnce Installation";
            }
            else
            {
                lbVersion.Text = $"Version: {Assembly.GetEntryAssembly().GetName().Version}";
                lMode.Text = "Manuelle Installation";
            }

            UpdateAutoStart();

            // Shows the current status once before the callback is hooked, so the label is correct
            // before the first change arrives.
            DoVerbindungStatusAnzeigen();

            // The callback may be raised off the UI thread; DoVerbindungStatusAnzeigen does the
            // marshalling itself.
            _VerbindungService.OnStatusChangedAction = () => DoVerbindungStatusAnzeigen();
            // The connection is started last, after the callback is set, so no status change it
            // causes is missed.
            _VerbindungService.DoVerbindungHerstellen();
        }

        public static TaskScheduler TaskScheduler { get; private set; }
        /// <summary>
        /// Tick counter for Timer, running from 1 to 10 and then reset to 0; after the first tick
        /// it is changed on thread-pool threads.
        /// </summary>
        private int _Timer = 0;

        /// <summary>
        /// Reverses the tray hiding done in MainForm_Resize; the notify icon stays visible.
        /// </summary>
        private void DoOeffnen()
        {
            Visible = true;
            ShowInTaskbar = true;
            WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// ShowDialog blocks until the dialog closes. Only OK triggers a reconnect so the new
        /// settings take effect, and Cancel leaves the connection as it is.
        /// </summary>
        private void OpenEinstellungForm()
        {
            using (EinstellungForm form = new EinstellungForm())
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    _VerbindungService.DoVerbindungHerstellen();
                }
            }
        }

        /// <summary>
        /// Off the UI thread it re-posts itself with BeginInvoke without waiting, so the caller is
        /// not blocked; the re-posted call then runs on the UI thread and takes the else branch.
        /// </summary>
        private void DoVerbindungStatusAnzeigen()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    DoVerbindungStatusAnzeigen();
                }), null);
            }
            else
            {
                lbStatus.Text = "Status: " + _VerbindungService.GetStatustext();
            }
        }

        /// <summary>
        /// Writes a per-user Run entry named solsaRo that points to the .appref-ms shortcut under
        /// the user's Start Menu Programs folder, so Windows starts the app at logon. Each start
        /// rewrites the same value, so no duplicates build up.
        /// </summary>
        private void UpdateAutoStart()
        {
            if (!System.Deployment.Application.ApplicationDeployment
                .IsNetworkDeployed) return;

            Microsoft.Win32.RegistryKey key = Microsoft.Win32
                .Registry.CurrentUser.OpenSubKey(
                    "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run",
                    true);

            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), "pellelix AG\\solsaRo.appref-ms");

            key.SetValue("solsaRo", path);
            key.Close();
        }

        /// <summary>
        /// The first call comes from MainForm_Shown and raises _Timer to 1. Calls 2 through 10
        /// follow one minute apart, so the first check runs about nine minutes after the form is
        /// shown.
        /// </summary>
        private void Timer()
        {
            _Timer++;

            // With one tick per minute, the tenth tick resets the counter and checks jobs, so
            // CheckTasks runs every 10 minutes.
            try
            {
                if (_Timer == 10)
                {
                    _Timer = 0;
                    _VerbindungService.CheckTasks();
                }
            }
            finally
            {
                // The timer re-arms itself, also when CheckTasks throws. Each run waits 60 seconds
                // and then calls Timer again on a thread-pool thread, not the UI thread. The second
                // continuation sees the first one's task, so an exception from CheckTasks is
                // logged and sent to the service there.
                Task.Delay(1000 * 60/*60 Sekunden*/)
                    .ContinueWith(t => Timer())
                    .ContinueWith(async t =>
                    {
                        if (t.Exception != null)
                        {
                            _ExceptionService.LogException(t.Exception);
                            await _RestService.OnErrorAsync(t.Exception);
                        }
                    });
            }
        }

        /// <summary>
        /// With a client code already set, the form minimizes, and MainForm_Resize then hides it to
        /// the tray; without one, the window stays open. Shown fires once per form, so the timer
        /// loop is started only once.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(_EinstellungService.GetEinstellung().ClientCode)) WindowState = FormWindowState.Minimized;
            Timer();
        }

        /// <summary>
        /// System shutdown, Task Manager and Application.Exit close without asking. Any other
        /// reason, such as the window's close button or the tray's Beenden item calling Close, asks
        /// first with No as the default. Only that confirmed path also clears the temp service.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            switch (e.CloseReason)
            {
                case CloseReason.WindowsShutDown:
                case CloseReason.TaskManagerClosing:
                case CloseReason.ApplicationExitCall:
                    _ExceptionService.LogInformation($"Beende solsaRo ({ e.CloseReason})");
                    _VerbindungService.DoVerbindungBeenden();
                    _RestService.ClientShutdown();
                    break;
                default:
                    if (MessageBox.Show("Wollen Sie den solsaRo wirklich schließen?", "solsaRo", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        _ExceptionService.LogInformation("Beende solsaRo");
                        _VerbindungService.DoVerbindungBeenden();
                        _RestService.ClientShutdown();
                        _TempService.Clear();
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the Minimized state is handled here; restoring is done through DoOeffnen.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                Visible = false;
                ShowInTaskbar = false;
                notifyIcon.Visible = true;
            }
        }

        private void notifyIcon_DoubleClick(object sender, EventArgs e)
        {
            DoOeffnen();
        }

        private void tsmiDoOeffnen_Click(object sender, EventArgs e)
        {
            DoOeffnen();
        }

        private void tsmiDoKonfigurieren_Click(object sender, EventArgs e)
        {
            OpenEinstellungForm();
        }

        private void tsmiDoBeenden_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Created in pnDragDrop_HandleCreated and stays null until the panel's handle exists.
        /// </summary>
        private Aspose.Email.Windows.Forms.FileDropTargetManager _FileDropTargetManager;

        private void pnDragDrop_HandleCreated(object sender, EventArgs e)
        {
            _FileDropTargetManager = new Aspose.Email.Windows.Forms.FileDropTargetManager(pnDragDrop);
            _FileDropTargetManager.EnsureRegistered(pnDragDrop);
        }

        private void pnDragDrop_HandleDestroyed(object sender, EventArgs e)
        {
            _FileDropTargetManager.EnsureUnRegistered(pnDragDrop);
        }


        /// <summary>
        /// An Effect of None shows the no-drop cursor, and Windows Forms then does not raise
        /// DragDrop for that drop.
        /// </summary>
        private void pnDragDrop_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = _DokumentDragDropService.HasValidDokumente(e) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void pnDragDrop_DragDrop(object sender, DragEventArgs e)
        {
            _DokumentDragDropService.DoDokumenteVerarbeiten(e);
        }

        /// <summary>
        /// Runs the same check as the timer loop, but on the UI thread and without touching the
        /// tick counter.
        /// </summary>
        private void btnCheckTasks_Click(object sender, EventArgs e)
        {
            _VerbindungService.CheckTasks();
        }

        /// <summary>
        /// If Explorer cannot be started, the log directory's path is shown in a message box
        /// instead.
        /// </summary>
        private void btnShowLogs_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("explorer.exe", _ExceptionService.GetLogDirectory());
            }
            catch (Exception)
            {
                MessageBox.Show("Die Logs liegen in " + _ExceptionService.GetLogDirectory(), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void btnEinstellungen_Click(object sender, EventArgs e)
        {
            OpenEinstellungForm();
        }

        /// <summary>
        /// Opens the imprint page with the system's default handler for web addresses.
        /// </summary>
        private void btnImpressum_Click(object sender, EventArgs e)
        {
            Process.Start("https://www.pellelix-concepts.com/impressum");
        }

        /// <summary>
        /// Test forms are resolved from the service container so their dependencies are injected,
        /// and each is disposed after its modal dialog closes.
        /// </summary>
        private void tsmiTestEMail_Click(object sender, EventArgs e)
        {
            using (var form = Initialize.GetService<TestEMailForm>())
            {
                form.ShowDialog();
            }
        }

        private void tsmiTerminErstellen_Click(object sender, EventArgs e)
        {
            using (var form = Initialize.GetService<TestTerminForm>())
            {
                form.ShowDialog();
            }
        }

        private void tsmiTestDrucken_Click(object sender, EventArgs e)
        {
            using (var form = Initialize.GetService<TestDruckenForm>())
            {
                form.ShowDialog();
            }
        }
    }
}
