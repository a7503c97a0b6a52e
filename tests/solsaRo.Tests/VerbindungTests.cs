/*
 * Drives the client end to end through an Umgebung built from JSON data or a client code. Each
 * test shows the main form, then polls with WarteBis until the connection status text, RestService
 * values or the server calls recorded by Umgebung reach the expected state. Push sends messages
 * under a client code, and StoppeServer and StarteServer cut the server and bring it back. The
 * tests check the connection handshake, how pushed tasks are handled, refusal of a bad code,
 * automatic reconnection and a missing configuration.
 */
using System.Linq;
using veldatroClientBase.Services;
using Xunit;

namespace solsaRo.Tests
{
    public class VerbindungTests
    {
        /// <summary>
        /// The data gives the one accepted code "abc", the value "127." that RestService must later
        /// hold, and a task with Id 7 listed under "aufgabe".
        /// </summary>
        private const string Daten = @"{ ""Codes"": [""abc""], ""CheckIpNetzwerkVorOutlookAktion"": ""127."",
            ""Tasks"": { ""aufgabe"": [ { ""Id"": 7, ""ItemTyp"": 2 } ] } }";

        [Fact]
        public void Verbunden_sendet_ClientInfo_und_fuehrt_gepushte_Aufgabe_aus()
        {
            using (var umgebung = new Umgebung(Daten))
            {
                var verbindungService = umgebung.Get<VerbindungService>();
                var restService = umgebung.Get<RestService>();
                umgebung.ZeigeMainForm();

                Umgebung.WarteBis(() => verbindungService.GetStatustext() == "Verbunden");
                Umgebung.WarteBis(() => restService.CheckIpNetzwerkVorOutlookAktion == "127.");
                // Single also fails if ClientInfo was sent more than once; the payload must carry
                // the entry assembly's path.
                Assert.Contains("\"PfadSolsaRo\":\"" + System.Reflection.Assembly.GetEntryAssembly().Location + "\"", umgebung.Aufrufe("ClientInfo").Single());

                // The check after connecting ran task 7 once; a push runs it only while it is open.
                Umgebung.WarteBis(() => umgebung.Aufrufe("ClientTaskDone").Any());
                umgebung.Push("abc", "aufgabe;7");
                umgebung.Push("abc", "outlook;42");
                umgebung.Push("abc", "aufgabe");
                // Two "aufgabe" calls with IdTask 0 are expected, separate from the calls carrying
                // an id.
                Umgebung.WarteBis(() => umgebung.Aufrufe("ClientTask").Count(c => c.Contains("\"TaskTyp\":\"aufgabe\",\"IdTask\":0")) == 2);
                Umgebung.WarteBis(() => umgebung.Aufrufe("ClientTask").Any(c => c.Contains("\"TaskTyp\":\"outlook\",\"IdTask\":42")));
                Umgebung.WarteBis(() => umgebung.Aufrufe("ClientTask").Any(c => c.Contains("\"TaskTyp\":\"aufgabe\",\"IdTask\":7")));
                // Single proves that task 7's ClientAufgabeDruckerEval call happened exactly once,
                // even after the push naming it.
                Assert.Contains("\"IdClientAppAufgabe\":7", umgebung.Aufrufe("ClientAufgabeDruckerEval").Single());
            }
        }

        [Fact]
        public void Ungueltiger_Code_bleibt_ohne_neuen_Versuch()
        {
            using (var umgebung = new Umgebung(code: "xyz"))
            {
                var verbindungService = umgebung.Get<VerbindungService>();
                umgebung.ZeigeMainForm();

                Umgebung.WarteBis(() => verbindungService.GetStatustext() == "Ungültiger Code");
                // Gives any retry three seconds to show up; then the status must be unchanged and
                // ClientSocket called only once.
                System.Threading.Thread.Sleep(3000);
                Assert.Equal("Ungültiger Code", verbindungService.GetStatustext());
                Assert.Single(umgebung.Aufrufe("ClientSocket"));
            }
        }

        [Fact]
        public void Ohne_Server_keine_Verbindung_und_danach_von_selbst_verbunden()
        {
            using (var umgebung = new Umgebung())
            {
                var verbindungService = umgebung.Get<VerbindungService>();
                var mainForm = umgebung.ZeigeMainForm();
                Umgebung.WarteBis(() => verbindungService.GetStatustext() == "Verbunden");

                umgebung.StoppeServer();
                Umgebung.WarteBis(() => verbindungService.GetStatustext() == "Keine Verbindung zum Webserver");
                // Feld reads the form's lbStatus label by name; its text is the service status
                // with the prefix "Status: ".
                Umgebung.WarteBis(() => ((System.Windows.Forms.Label)Umgebung.Feld(mainForm, "lbStatus")).Text == "Status: Keine Verbindung zum Webserver");

                umgebung.StarteServer();
                // No call from the test reconnects; the client must do it on its own once the
                // server is back.
                Umgebung.WarteBis(() => verbindungService.GetStatustext() == "Verbunden");
            }
        }

        [Fact]
        public void Ohne_Client_Code_fehlende_Konfiguration()
        {
            using (var umgebung = new Umgebung(code: null))
            {
                umgebung.ZeigeMainForm();

                // Asserted with no wait, so without a code the status must already be set when
                // ZeigeMainForm returns.
                Assert.Equal("Fehlende Konfiguration", umgebung.Get<VerbindungService>().GetStatustext());
            }
        }
    }
}
