/*
 * Drives the main form's dialogs end to end through Umgebung: the settings dialog's save and
 * cancel paths, drag-and-drop upload, the exception dialog and the test menu's mail and
 * appointment dialogs. Each test shows the main form and sets BeiDialog to fill in and close
 * whatever modal dialog opens. It then clicks the control and waits, with Umgebung.WarteBis, on
 * the server's printed calls, the log files or the recorded message box texts.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using solsaRo.Services;
using veldatroClientBase.Interfaces;
using veldatroClientBase.Services;
using Xunit;

namespace solsaRo.Tests
{
    public class DialogTests
    {
        [Fact]
        public void Einstellungen_speichern_verbinden_und_Abbrechen_aendert_nichts()
        {
            using (var umgebung = new Umgebung(code: null))
            {
                var mainForm = umgebung.ZeigeMainForm();
                var btnEinstellungen = (Button)Umgebung.Feld(mainForm, "btnEinstellungen");
                string[] angezeigt = null;
                // Runs inside the dialog's own modal loop, where the Umgebung timer keeps ticking;
                // it records what the dialog showed before overwriting the fields with the
                // server's URL and a client code.
                umgebung.BeiDialog = form =>
                {
                    angezeigt = new[] { ((TextBox)Umgebung.Feld(form, "tbServerUrl")).Text, ((TextBox)Umgebung.Feld(form, "tbClientCode")).Text };
                    ((TextBox)Umgebung.Feld(form, "tbServerUrl")).Text = umgebung.Url;
                    ((TextBox)Umgebung.Feld(form, "tbClientCode")).Text = "abc";
                    ((Button)Umgebung.Feld(form, "btnOk")).PerformClick();
                };
                // PerformClick returns only once the modal dialog is closed, so by the next line
                // the OK handler has run.
                btnEinstellungen.PerformClick();

                Assert.Equal(new[] { "", "" }, angezeigt);
                // Saving with a reachable URL must also connect; the status label is polled
                // because connecting finishes after the dialog closes.
                Umgebung.WarteBis(() => ((Label)Umgebung.Feld(mainForm, "lbStatus")).Text == "Status: Verbunden");
                // A fresh EinstellungService reads what was written to disk, not anything held in
                // memory by the running form.
                var einstellung = new EinstellungService().GetEinstellung();
                Assert.Equal(new[] { umgebung.Url, "abc" }, new[] { einstellung.ServerUrl, einstellung.ClientCode });

                // The settings file lies under the appdata folder that Umgebung points
                // XDG_DATA_HOME at, so this test never touches a real user's settings.
                var datei = Path.Combine(umgebung.Ordner, "appdata", "solsaRo", "einstellung.json");
                var vorher = File.ReadAllText(datei);
                umgebung.BeiDialog = form =>
                {
                    angezeigt = new[] { ((TextBox)Umgebung.Feld(form, "tbServerUrl")).Text, ((TextBox)Umgebung.Feld(form, "tbClientCode")).Text };
                    ((TextBox)Umgebung.Feld(form, "tbClientCode")).Text = "anders";
                    ((Button)Umgebung.Feld(form, "btnAbbrechen")).PerformClick();
                };
                btnEinstellungen.PerformClick();

                // Reopening shows the values saved above, so the dialog loads the stored settings
                // each time it opens.
                Assert.Equal(new[] { umgebung.Url, "abc" }, angezeigt);
                // Cancel after an edit must leave the file byte for byte unchanged.
                Assert.Equal(vorher, File.ReadAllText(datei));
            }
        }

        [Fact]
        public void Abgelegte_Dateien_werden_hochgeladen_ein_Ordner_allein_nicht()
        {
            using (var umgebung = new Umgebung())
            {
                var mainForm = umgebung.ZeigeMainForm();
                // The drop target is the form's private panel, reached through Umgebung.Feld.
                var panel = (Panel)Umgebung.Feld(mainForm, "pnDragDrop");
                var eins = Path.Combine(umgebung.Ordner, "eins.txt");
                var zwei = Path.Combine(umgebung.Ordner, "zwei.pdf");
                File.WriteAllText(eins, "1");
                File.WriteAllText(zwei, "22");
                // Builds FileDrop data and calls the protected Control.OnDragOver or OnDragDrop by
                // reflection, which raises the panel's event as a real drag would; the same args
                // object is returned so the Effect chosen by the handler can be read.
                Func<string[], string, DragEventArgs> ziehe = (dateien, ereignis) =>
                {
                    var e = new DragEventArgs(new DataObject(DataFormats.FileDrop, dateien), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
                    typeof(Control).GetMethod(ereignis, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { e });
                    return e;
                };

                // A drag holding only a folder is refused with None.
                Assert.Equal(DragDropEffects.None, ziehe(new[] { umgebung.Ordner }, "OnDragOver").Effect);
                // One or more files alongside a folder is enough for Copy.
                Assert.Equal(DragDropEffects.Copy, ziehe(new[] { umgebung.Ordner, eins, zwei }, "OnDragOver").Effect);
                ziehe(new[] { umgebung.Ordner, eins, zwei }, "OnDragDrop");

                // Only two uploads may arrive: the folder in the same drop is skipped.
                Umgebung.WarteBis(() => umgebung.Aufrufe("FileUpload").Count == 2);
                var hochgeladen = umgebung.Aufrufe("FileUpload").Select(c => c.Split(' ')).ToList();
                // Fields 2 and 3 of each printed FileUpload line are the file name and a number
                // equal to the file length (1 and 2 bytes here); they are sorted because the two
                // uploads may finish in either order.
                Assert.Equal(new[] { "eins.txt 1", "zwei.pdf 2" }, hochgeladen.Select(c => c[2] + " " + c[3]).OrderBy(c => c));
                var log = Path.Combine(umgebung.Get<ExceptionService>().GetLogDirectory(), $"info_{DateTime.Today:yyyyMMdd}.txt");
                // Field 4 of each upload line must appear in today's info log; the log is reread
                // on each poll because it is written after the upload returns.
                Umgebung.WarteBis(() => hochgeladen.All(c => File.ReadAllText(log).Contains(c[4])));
                Assert.Contains("Dokument " + eins + " hochgeladen: ", File.ReadAllText(log));
            }
        }

        [Fact]
        public void Fehlerdialog_zeigt_Meldung_oder_ganze_Kette_auch_aus_anderem_Thread()
        {
            using (var umgebung = new Umgebung(test: true))
            {
                umgebung.ZeigeMainForm();
                var exceptionDialogService = umgebung.Get<IExceptionDialogService>();
                // A three-level chain, so the two display modes below give different texts.
                var exception = new InvalidOperationException("außen", new ArgumentException("mitte", new Exception("innen")));

                exceptionDialogService.ShowDialog(exception);
                exceptionDialogService.ShowDialog(exception, true);
                // Wait blocks this thread without pumping messages, so the box raised from the
                // pool thread is read only later, inside WarteBis.
                Task.Run(() => exceptionDialogService.ShowDialog(exception)).Wait();
                Umgebung.WarteBis(() => umgebung.Meldungen.Count == 3);

                Assert.Equal(new[] { "außen", "außen" + Environment.NewLine + "mitte" + Environment.NewLine + "innen", "außen" }, umgebung.Meldungen);
            }
        }

        [Fact]
        public void Testmenue_Mail_und_Termin_enden_ohne_Outlook_im_Fehlerdialog()
        {
            using (var umgebung = new Umgebung(test: true))
            {
                var mainForm = umgebung.ZeigeMainForm();
                var anlage = Path.Combine(umgebung.Ordner, "anlage.txt");
                File.WriteAllText(anlage, "Anlage");
                // The same handler serves both the mail and the appointment dialog, so it fills in
                // the fields that both use.
                umgebung.BeiDialog = form =>
                {
                    ((TextBox)Umgebung.Feld(form, "tbEmpfaenger")).Text = "a@example.org";
                    ((TextBox)Umgebung.Feld(form, "tbBetreff")).Text = "Betreff";
                    ((TextBox)Umgebung.Feld(form, "tbText")).Text = "Text";
                    ((TextBox)Umgebung.Feld(form, "tbAnlage")).Text = anlage;
                    ((Button)Umgebung.Feld(form, "btnErstellen")).PerformClick();
                    // Closing the dialog after creating lets the menu click return, so the second
                    // menu item can be clicked.
                    form.Close();
                };

                ((ToolStripMenuItem)Umgebung.Feld(mainForm, "tsmiTestEMail")).PerformClick();
                ((ToolStripMenuItem)Umgebung.Feld(mainForm, "tsmiTerminErstellen")).PerformClick();

                // Without Outlook both actions end in an error box, and both boxes must show the
                // same non-empty text.
                Umgebung.WarteBis(() => umgebung.Meldungen.Count == 2);
                Assert.Equal(umgebung.Meldungen[0], umgebung.Meldungen[1]);
                Assert.NotEmpty(umgebung.Meldungen[0]);
            }
        }
    }
}
