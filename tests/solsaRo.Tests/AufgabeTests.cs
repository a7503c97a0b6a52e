/*
 * Drives the app end to end through the Umgebung fixture: each test sets up files and server data,
 * triggers printing, upload or export through TestDruckenForm or through server tasks picked up
 * once the main form is shown, and checks the outcome. Printed results are read back from the
 * first new PDF that appears in the PDF folder under the user profile. Server-side effects are
 * checked through the calls Umgebung records, such as ClientTaskDone, ClientAufgabeDruckerEval and
 * FileUpload.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace solsaRo.Tests
{
    public class AufgabeTests
    {
        /// <summary>
        /// The folder is listed before and after printing to find the file the print produced.
        /// </summary>
        private static readonly string Ausgabe = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");

        /// <summary>
        /// Writes one A4 page per string in 12 point Helvetica at (50, 700), so each page reads
        /// back as its string, such as "Seite zwei".
        /// </summary>
        private static void SchreibePdf(string dateiname, params string[] seiten)
        {
            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            foreach (var seite in seiten)
                builder.AddPage(PageSize.A4).AddText(seite, 12, new PdfPoint(50, 700), font);
            File.WriteAllBytes(dateiname, builder.Build());
        }

        /// <summary>
        /// The texts of the pages of the first PDF that the printer queue writes after the call.
        /// </summary>
        private static string[] Gedruckt(Action drucken)
        {
            Directory.CreateDirectory(Ausgabe);
            // Only files created after this snapshot count; a file that is overwritten in place
            // would not be seen as new.
            var vorher = Directory.GetFiles(Ausgabe);
            drucken();

            string neu = null;
            // The path is assigned inside the condition so the next wait and the read can use it.
            Umgebung.WarteBis(() => (neu = Directory.GetFiles(Ausgabe).Except(vorher).FirstOrDefault()) != null);
            // The file can appear before it is fully written, so opening is retried until it
            // parses and has a page; a parse error while it is partial counts as not ready.
            Umgebung.WarteBis(() =>
            {
                try
                {
                    using (var document = PdfDocument.Open(neu))
                        return document.NumberOfPages > 0;
                }
                catch (Exception)
                {
                    return false;
                }
            });
            using (var document = PdfDocument.Open(neu))
                return document.GetPages().Select(c => string.Join(" ", c.GetWords().Select(w => w.Text))).ToArray();
        }

        [Fact]
        public void Testdruck_Seiten_2_bis_3_zweimal_auf_PDF()
        {
            using (var umgebung = new Umgebung(test: true))
            {
                var dokument = Path.Combine(umgebung.Ordner, "drei.pdf");
                SchreibePdf(dokument, "Seite eins", "Seite zwei", "Seite drei");
                var form = umgebung.Get<TestDruckenForm>();
                form.Show();
                var btnDrucken = (Button)Umgebung.Feld(form, "btnDrucken");

                // The first click, with no document chosen, must only raise the prompt;
                // Assert.Single later checks that the real print adds no further message.
                btnDrucken.PerformClick();
                Umgebung.WarteBis(() => umgebung.Meldungen.Contains("Bitte ein Dokument auswählen"));

                ((ComboBox)Umgebung.Feld(form, "cbDrucker")).Text = "PDF";
                ((NumericUpDown)Umgebung.Feld(form, "nudSeiteVon")).Value = 2;
                ((NumericUpDown)Umgebung.Feld(form, "nudSeiteBis")).Value = 3;
                ((NumericUpDown)Umgebung.Feld(form, "nudKopien")).Value = 2;
                ((TextBox)Umgebung.Feld(form, "tbDokument")).Text = dokument;

                // Pages 2 to 3 in two copies must arrive as two whole sets, zwei drei zwei drei,
                // not as each page twice.
                var seiten = Gedruckt(() => btnDrucken.PerformClick());

                Assert.Equal(new[] { "Seite zwei", "Seite drei", "Seite zwei", "Seite drei" }, seiten);
                Assert.Single(umgebung.Meldungen);
            }
        }

        [Fact]
        public void Druckauftrag_vom_Server_wird_gedruckt_und_erledigt()
        {
            // The job names tray "Fach 9" and still expects a normal print, so an unknown tray
            // must fall back to the default; Downloads supplies eins.pdf for job 11.
            var daten = @"{ ""Codes"": [""abc""], ""Tasks"": { ""aufgabe"": [ { ""Id"": 11, ""ItemTyp"": 1, ""DruckerName"": ""PDF"", ""DruckerSchacht"": ""Fach 9"" } ] },
                ""Downloads"": { ""aufgabe"": { ""11"": ""eins.pdf"" } } }";
            using (var umgebung = new Umgebung(daten))
            {
                SchreibePdf(Path.Combine(umgebung.Ordner, "eins.pdf"), "Vom Server");

                var seiten = Gedruckt(() => umgebung.ZeigeMainForm());

                Assert.Equal(new[] { "Vom Server" }, seiten);
                // Done must be reported for job 11 and no error, which holds only if printing
                // threw nothing.
                Umgebung.WarteBis(() => umgebung.Aufrufe("ClientTaskDone").Any(c => c.Contains("\"IdTask\":11")));
                Assert.Empty(umgebung.Aufrufe("ClientTaskError"));
            }
        }

        [Fact]
        public void Druckerliste_meldet_Drucker_ohne_Schacht()
        {
            using (var umgebung = new Umgebung(@"{ ""Codes"": [""abc""], ""Tasks"": { ""aufgabe"": [ { ""Id"": 12, ""ItemTyp"": 2 } ] } }"))
            {
                umgebung.ZeigeMainForm();

                Umgebung.WarteBis(() => umgebung.Aufrufe("ClientTaskDone").Any());
                // Expects the PDF printer once with a null tray, the single entry DoDruckerEval
                // adds for a printer without paper sources.
                Assert.Contains("{\"DruckerName\":\"PDF\",\"DruckerSchacht\":null}", umgebung.Aufrufe("ClientAufgabeDruckerEval").Single());
            }
        }

        [Fact]
        public void Dateiimport_laedt_hoch_und_meldet_den_Link()
        {
            var daten = @"{ ""Codes"": [""abc""], ""Tasks"": { ""aufgabe"": [ { ""Id"": 13, ""ItemTyp"": 3, ""DateiAufgabe"": ""{Ordner}/import.txt"" } ] } }";
            using (var umgebung = new Umgebung(daten))
            {
                File.WriteAllText(Path.Combine(umgebung.Ordner, "import.txt"), "12345");
                umgebung.ZeigeMainForm();

                Umgebung.WarteBis(() => umgebung.Aufrufe("ClientTaskDone").Any());
                // The recorded upload is split on spaces: tokens 1 to 3 must be "file01", the file
                // name and its size, 5 bytes for "12345"; token 4 is the link the import call must
                // carry.
                var token = umgebung.Aufrufe("FileUpload").Single().Split(' ');
                Assert.Equal(new[] { "file01", "import.txt", "5" }, token.Skip(1).Take(3));
                Assert.Contains("\"IdClientAppAufgabe\":13,\"DMSLink\":\"" + token[4] + "\"", umgebung.Aufrufe("ClientAufgabeDateiImport").Single());
            }
        }

        [Fact]
        public void Dateiexport_schreibt_die_Datei_ins_Ziel()
        {
            var daten = @"{ ""Codes"": [""abc""], ""Tasks"": { ""aufgabe"": [ { ""Id"": 14, ""ItemTyp"": 4, ""DateiAufgabe"": ""{Ordner}/ziel/export.txt"" } ] },
                ""Exports"": { ""14"": ""quelle.txt"" } }";
            using (var umgebung = new Umgebung(daten))
            {
                File.WriteAllText(Path.Combine(umgebung.Ordner, "quelle.txt"), "Exportinhalt");
                umgebung.ZeigeMainForm();

                Umgebung.WarteBis(() => umgebung.Aufrufe("ClientTaskDone").Any());
                // The test never creates the ziel folder, so the export must create it and write
                // the content of quelle.txt, which Exports maps to job 14.
                Assert.Equal("Exportinhalt", File.ReadAllText(Path.Combine(umgebung.Ordner, "ziel", "export.txt")));
            }
        }
    }
}
