/*
 * Checks start-up and shutdown of the main form and the logging of ExceptionService. The form must
 * show its version, install mode and test status, and log files must be written and their folder
 * named. The tray menu may only close the program after a Yes, while Application.Exit logs off
 * with no question. Exception texts must cover inner, aggregated and loader exceptions, and
 * concurrent logging must lose no entries.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using veldatroClientBase.Services;
using Xunit;

namespace solsaRo.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainForm_zeigt_Version_Installation_und_Testmodus()
        {
            using (var umgebung = new Umgebung(test: true))
            {
                var mainForm = umgebung.ZeigeMainForm();

                Assert.StartsWith("Version: ", ((Label)Umgebung.Feld(mainForm, "lbVersion")).Text);
                Assert.Equal("Manuelle Installation", ((Label)Umgebung.Feld(mainForm, "lMode")).Text);
                Assert.Equal("Status: Testmodus", ((Label)Umgebung.Feld(mainForm, "lbStatus")).Text);
                Assert.Empty(umgebung.Aufrufe("ClientSocket"));
            }
        }

        [Fact]
        public void Logs_werden_geschrieben_und_ihr_Ordner_genannt()
        {
            using (var umgebung = new Umgebung(test: true))
            {
                var exceptionService = umgebung.Get<ExceptionService>();
                var mainForm = umgebung.ZeigeMainForm();
                var kennung = Guid.NewGuid().ToString();

                exceptionService.LogInformation("Info " + kennung);
                exceptionService.LogException(new InvalidOperationException("Fehler " + kennung));
                ((Button)Umgebung.Feld(mainForm, "btnShowLogs")).PerformClick();

                // Logs are written to a logs folder under the application's base directory, not
                // under the test folder.
                var ordner = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs");
                Assert.Contains("Info " + kennung, File.ReadAllText(Path.Combine(ordner, $"info_{DateTime.Today:yyyyMMdd}.txt")));
                Assert.Contains("Message: Fehler " + kennung, File.ReadAllText(Path.Combine(ordner, $"error_{DateTime.Today:yyyyMMdd}.txt")));
                // btnShowLogs answers with exactly one message box naming that folder.
                Assert.Equal("Die Logs liegen in " + ordner, umgebung.Meldungen.Single());
            }
        }

        [Fact]
        public void Application_Exit_meldet_ohne_Frage_ab()
        {
            // Application.Exit ends the message loop of its thread for good, so the test runs on a
            // thread of its own.
            ExceptionDispatchInfo fehler = null;
            var thread = new Thread(() =>
            {
                try
                {
                    using (var umgebung = new Umgebung())
                    {
                        umgebung.ZeigeMainForm();
                        // Exit is only checked once a connection stands, so that there is
                        // something to log off.
                        Umgebung.WarteBis(() => umgebung.Get<VerbindungService>().GetStatustext() == "Verbunden");

                        Application.Exit();

                        // Checked right after Exit with no wait, so the shutdown call must finish
                        // before Exit returns; no message box may have asked anything.
                        Assert.Single(umgebung.Aufrufe("ClientShutdown"));
                        Assert.Empty(umgebung.Meldungen);
                    }
                }
                catch (Exception ex)
                {
                    // Captured so that the failure can be rethrown on the xUnit thread with its
                    // original stack trace.
                    fehler = ExceptionDispatchInfo.Capture(ex);
                }
            });
            thread.Start();
            thread.Join();
            // Rethrows any assertion or exception from the worker thread, so the test fails as if
            // it had run here.
            fehler?.Throw();
        }

        [Fact]
        public void Tray_oeffnet_und_Beenden_schliesst_erst_nach_Ja()
        {
            using (var umgebung = new Umgebung())
            {
                var mainForm = umgebung.ZeigeMainForm();
                Umgebung.WarteBis(() => umgebung.Get<VerbindungService>().GetStatustext() == "Verbunden");
                // A temp file that must survive the No answer and be gone after the program
                // closes.
                var tempDatei = umgebung.Get<TempService>().GetTempFileName("beenden.txt");
                File.WriteAllText(tempDatei, "");
                var log = Path.Combine(umgebung.Get<ExceptionService>().GetLogDirectory(), $"info_{DateTime.Today:yyyyMMdd}.txt");
                // Counts the shutdown lines already in today's log, so that exactly one new line
                // can be required.
                Func<int> beendet = () => File.ReadAllLines(log).Count(c => c == "Beende solsaRo");
                var vorher = beendet();

                // Hiding the form first makes the tray's open item the only thing that can make it
                // visible again.
                mainForm.Visible = false;
                ((ToolStripMenuItem)Umgebung.Feld(mainForm, "tsmiDoOeffnen")).PerformClick();
                Assert.True(mainForm.Visible);

                // The next box is answered with its No button, so the form stays and the temp file
                // is kept.
                umgebung.Antwort = "No";
                ((ToolStripMenuItem)Umgebung.Feld(mainForm, "tsmiDoBeenden")).PerformClick();
                Assert.False(mainForm.IsDisposed);
                Assert.True(File.Exists(tempDatei));

                // With Yes the form is disposed, the question was asked twice in all, the web
                // socket field is cleared, one shutdown is sent and the temp file is removed.
                umgebung.Antwort = "Yes";
                ((ToolStripMenuItem)Umgebung.Feld(mainForm, "tsmiDoBeenden")).PerformClick();
                Assert.True(mainForm.IsDisposed);
                Assert.Equal(Enumerable.Repeat("Wollen Sie den solsaRo wirklich schließen?", 2), umgebung.Meldungen);
                Assert.Equal(vorher + 1, beendet());
                Assert.Null(Umgebung.Feld(umgebung.Get<VerbindungService>(), "_WebSocketEx"));
                Umgebung.WarteBis(() => umgebung.Aufrufe("ClientShutdown").Any());
                Assert.Single(umgebung.Aufrufe("ClientShutdown"));
                Assert.False(File.Exists(tempDatei));
            }
        }

        [Fact]
        public void Ausnahmetext_nennt_innere_gesammelte_und_Ladefehler()
        {
            var exceptionService = new ExceptionService();

            var text = exceptionService.GetFormattedExceptionText(new InvalidOperationException("außen", new ArgumentException("innen")));
            // Splitting on the end marker gives one more piece than markers, so minus one counts
            // them: one block for the outer and one for the inner exception.
            Assert.Equal(2, text.Split(new[] { "*** Exception-End ***" }, StringSplitOptions.None).Length - 1);
            // The outer message comes before the section of the inner ArgumentException.
            Assert.True(text.IndexOf("Message: außen") < text.IndexOf("*** System.ArgumentException ***"));

            // Nested AggregateExceptions are walked down, so both leaf messages appear.
            text = exceptionService.GetFormattedExceptionText(new AggregateException(new Exception("eins"), new AggregateException(new Exception("zwei"))));
            Assert.Contains("Message: eins", text);
            Assert.Contains("Message: zwei", text);

            text = exceptionService.GetFormattedExceptionText(new ReflectionTypeLoadException(new[] { typeof(string), null }, new Exception[] { new FileNotFoundException("fehlt") }));
            // Only the non-null entry is printed, followed by an empty line, and the message of
            // each loader exception appears after it.
            Assert.Contains("Types:\r\nSystem.String\r\n\r\n", text);
            Assert.Contains("Message: fehlt", text);

            Assert.Null(exceptionService.GetFormattedExceptionText(null));
        }

        [Fact]
        public void Gleichzeitige_Fehler_kommen_alle_ins_Log()
        {
            var exceptionService = new ExceptionService();
            var marke = Guid.NewGuid().ToString("N");

            // When the server goes away, several threads log their failures at the same moment.
            var start = new ManualResetEventSlim();
            var threads = Enumerable.Range(0, 4).Select(i => new Thread(() =>
            {
                start.Wait();
                for (var j = 0; j < 50; j++)
                    exceptionService.LogException(new Exception(marke));
            })).ToList();
            threads.ForEach(c => c.Start());
            start.Set();
            threads.ForEach(c => c.Join());

            var log = Path.Combine(exceptionService.GetLogDirectory(), $"error_{DateTime.Today:yyyyMMdd}.txt");
            // 4 threads times 50 calls gives 200 message lines; fewer would mean lost writes.
            Assert.Equal(200, File.ReadAllLines(log).Count(c => c == "Message: " + marke));
        }
    }
}
