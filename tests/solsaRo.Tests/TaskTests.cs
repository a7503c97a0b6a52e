/*
 * Checks how tasks from the server are run: each open task must run once even when checking is
 * started twice, a list run started while another is running must fetch the list exactly once
 * more, and an Outlook task without Outlook must report an error and still be marked done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using solsaRo.Services;
using veldatroClientBase.Services;
using Xunit;

namespace solsaRo.Tests
{
    public class TaskTests
    {
        [Fact]
        public void Offene_Arbeiten_laufen_je_einmal_auch_bei_mehrfacher_Pruefung()
        {
            // Two export tasks of ItemTyp 4, each with an export data file named by its Id.
            var daten = @"{ ""Codes"": [""abc""], ""Tasks"": { ""aufgabe"": [
                { ""Id"": 21, ""ItemTyp"": 4, ""DateiAufgabe"": ""{Ordner}/a.txt"" }, { ""Id"": 22, ""ItemTyp"": 4, ""DateiAufgabe"": ""{Ordner}/b.txt"" } ] },
                ""Exports"": { ""21"": ""daten.json"", ""22"": ""daten.json"" } }";
            using (var umgebung = new Umgebung(daten))
            {
                var mainForm = umgebung.ZeigeMainForm();
                Umgebung.WarteBis(() => umgebung.Get<VerbindungService>().GetStatustext() == "Verbunden");
                var btnCheckTasks = (Button)Umgebung.Feld(mainForm, "btnCheckTasks");
                btnCheckTasks.PerformClick();
                // The second click comes while the first check is still running.
                btnCheckTasks.PerformClick();

                Umgebung.WarteBis(() => umgebung.Aufrufe("ClientTaskDone").Count == 2);
                // Waits a while longer so that a late duplicate run would be caught by the
                // assertions below.
                Thread.Sleep(1000);
                Assert.Single(umgebung.Aufrufe("ClientTaskDone"), c => c.Contains("\"IdTask\":21"));
                Assert.Single(umgebung.Aufrufe("ClientTaskDone"), c => c.Contains("\"IdTask\":22"));
                Assert.Equal(2, umgebung.Aufrufe("ClientAufgabeDateExport").Count);
            }
        }

        [Fact]
        public void Listenlauf_waehrend_eines_Laufs_holt_die_Liste_genau_einmal_neu()
        {
            var daten = @"{ ""Codes"": [""abc""], ""Tasks"": { ""aufgabe"": [ { ""Id"": 31 }, { ""Id"": 32 } ] } }";
            using (var umgebung = new Umgebung(daten))
            {
                // TaskRunService is transient, so this one instance is used for all three Run
                // calls below.
                var taskRunService = umgebung.Get<TaskRunService>();
                var sperre = new ManualResetEventSlim();
                var gelaufen = new List<int>();
                // Records each item and then blocks until sperre is set, holding the first run
                // open.
                Func<AufgabeService.AufgabeItem, Task> aktion = async item =>
                {
                    lock (gelaufen)
                        gelaufen.Add(item.Id);
                    await Task.Run(() => sperre.Wait());
                };

                var erster = Task.Run(() => taskRunService.Run("aufgabe", 0, aktion));
                Umgebung.WarteBis(() => gelaufen.Count == 1);
                // While a run is active, further calls return an already completed task instead of
                // starting a second run.
                Assert.True(taskRunService.Run("aufgabe", 0, aktion).IsCompleted);
                Assert.True(taskRunService.Run("aufgabe", 0, aktion).IsCompleted);
                sperre.Set();
                erster.Wait();

                // Two list fetches (IdTask 0) in all: the first run and exactly one repeat for the
                // calls made during it.
                Umgebung.WarteBis(() => umgebung.Aufrufe("ClientTask").Count(c => c.Contains("\"IdTask\":0")) == 2);
                Umgebung.WarteBis(() => gelaufen.Count == 4);
                Thread.Sleep(500);
                // The repeat runs after the first pass, giving 31, 32, 31, 32 and not an
                // interleaving.
                Assert.Equal(new[] { 31, 32, 31, 32 }, gelaufen);
                Assert.Equal(2, umgebung.Aufrufe("ClientTask").Count(c => c.Contains("\"IdTask\":0")));
            }
        }

        [Fact]
        public void Outlook_Auftrag_endet_ohne_Outlook_mit_Fehler_und_erledigt()
        {
            // An Outlook mail task (ItemTyp 1) with a recipient and no downloads.
            var daten = @"{ ""Codes"": [""abc""], ""Tasks"": { ""outlook"": [ { ""Id"": 41, ""ItemTyp"": 1, ""FeldAn"": ""a@example.org"", ""DownloadList"": [] } ] } }";
            using (var umgebung = new Umgebung(daten))
            {
                umgebung.ZeigeMainForm();

                Umgebung.WarteBis(() => umgebung.Aufrufe("ClientTaskDone").Any());
                // Both the error and the done report name the same task, each sent once, and one
                // message box is shown.
                Assert.Contains("\"TaskTyp\":\"outlook\",\"IdTask\":41", umgebung.Aufrufe("ClientTaskError").Single());
                Assert.Contains("\"TaskTyp\":\"outlook\",\"IdTask\":41", umgebung.Aufrufe("ClientTaskDone").Single());
                Umgebung.WarteBis(() => umgebung.Meldungen.Count == 1);
            }
        }
    }
}
