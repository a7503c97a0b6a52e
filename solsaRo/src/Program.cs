/*
 * Runs the Windows Forms application as a single instance: only the process that creates the named
 * mutex builds services, installs error handlers and shows the main form. UI-thread and app-domain
 * exceptions are logged, then reported through a REST service. The mutex is disposed in every
 * case.
 */
using veldatroClientBase.Services;
using System;
using System.Threading;
using System.Windows.Forms;

namespace solsaRo
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(params string[] args)
        {
            // A later instance gets createdNew false and exits without showing anything.
            Mutex mutex = new Mutex(true, "solsaRo", out var createdNew);

            try
            {
                if (createdNew)
                {
                    Initialize.CreateServiceProvider(args);

                    ExceptionService exceptionService = Initialize.GetService<ExceptionService>();

                    // Set before any form exists, so UI-thread exceptions reach ThreadException
                    // instead of ending the process.
                    Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

                    Application.ThreadException += new ThreadExceptionEventHandler(async (s, a) =>
                    {
                        exceptionService.LogException(a.Exception);

                        RestService restService = Initialize.GetService<RestService>();
                        // The handler returns to the message loop at this await, so the report
                        // runs while the application continues.
                        await restService.OnErrorAsync(a.Exception);
                    });

                    AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler((s, a) =>
                    {
                        // Thrown objects that are not Exceptions are neither logged nor reported.
                        if (!(a.ExceptionObject is Exception innerException)) return;
                        ApplicationException exception = new ApplicationException("Unbehandelter Fehler: Anwendung wird " + (a.IsTerminating ? "beendet" : "nicht beendet"), innerException);

                        exceptionService.LogException(exception);

                        // Waited for, because a terminating runtime ends the process as soon as
                        // this handler returns. The report runs on a pool thread, so it never waits
                        // for the blocked thread's synchronization context.
                        RestService restService = Initialize.GetService<RestService>();
                        System.Threading.Tasks.Task.Run(() => restService.OnErrorAsync(exception)).Wait();
                    });

                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    // Blocks until the main form closes, and the mutex stays held until then.
                    Application.Run(Initialize.GetService<MainForm>());
                }
            }
            finally
            {
                mutex?.Dispose();
            }
        }
    }
}
