// Test helper: builds the program's services as Program.Main does, behind the licence (the list of
// RegisterBaseServices without its licence lines, then Initialize.RegisterServices), with the
// settings in a folder of its own and the server stand-in on a loopback port.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using solsaRo.Managers.Einstellungen;
using solsaRo.Services;
using veldatroClientBase.Services;
using Xunit;

namespace solsaRo.Tests
{
    /// <summary>
    /// Each instance owns its own temp folder, server process and service provider; it must be
    /// disposed on the thread that created it, since its Windows Forms timer ticks only on that
    /// thread's message loop.
    /// </summary>
    public sealed class Umgebung : IDisposable
    {
        /// <summary>
        /// Every line the server prints, in arrival order; written from the output reader's thread,
        /// so every access locks it.
        /// </summary>
        private readonly List<string> _Aufrufe = new List<string>();
        private readonly System.Windows.Forms.Timer _MeldungTimer = new System.Windows.Forms.Timer() { Interval = 100 };
        /// <summary>
        /// Forms already handed to BeiDialog; the timer ticks many times while a dialog is open,
        /// and this set makes the handler run only once per form.
        /// </summary>
        private readonly HashSet<Form> _Dialoge = new HashSet<Form>();
        private Process _Server;

        public Umgebung(string daten = "{ \"Codes\": [\"abc\"] }", string code = "abc", bool test = false)
        {
            // A new GUID folder per instance keeps parallel or repeated tests apart.
            Ordner = Path.Combine(Path.GetTempPath(), "solsaRo.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Ordner);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Ordner, "appdata"));
            // Every {Ordner} in the test data is replaced by the real folder, so the server sees
            // absolute paths.
            File.WriteAllText(Path.Combine(Ordner, "daten.json"), daten.Replace("{Ordner}", Ordner));

            // Binding to port 0 lets the system pick a free loopback port; the listener is stopped
            // at once so that the server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            StarteServer();

            // With code null no settings file is written, so the program starts unconfigured.
            if (code != null)
                new EinstellungService().SetEinstellung(new Einstellung() { ServerUrl = Url, ClientCode = code });

            // --Test=true turns on the program's test mode; without it the configuration is empty.
            var configuration = new ConfigurationBuilder().AddCommandLine(test ? new[] { "--Test=true" } : new string[0]).Build();
            var services = new ServiceCollection();
            services.AddSingleton<IConfiguration>(configuration);
            services.AddSingleton<ExceptionService>()
                    .AddSingleton<PfadUeberwachungService>()
                    .AddSingleton<RestService>()
                    .AddSingleton<TempService>()
                    .AddSingleton<VerbindungService>()
                    .AddSingleton<WebSocketService>()
                    .AddTransient<TaskRunService>();
            Initialize.RegisterServices(services);
            Provider = services.BuildServiceProvider();
            // Sets Initialize's private static provider, so code that reads it resolves the same
            // singletons as Get.
            typeof(Initialize).GetField("_Provider", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Provider);

            // Every message box is read, then answered with the button named Antwort or closed;
            // BeiDialog gets every other modal dialog once.
            _MeldungTimer.Tick += (s, a) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Message boxes are recognised by their type name, and their text is read from
                    // a private field.
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        lock (Meldungen)
                            Meldungen.Add((string)Feld(form, "msgbox_text"));
                        // When Antwort is null or matches no button, the box is closed instead.
                        var knopf = form.Controls.OfType<Button>().FirstOrDefault(c => c.Text == Antwort);
                        if (knopf != null)
                            knopf.PerformClick();
                        else
                            form.Close();
                    }
                    else if (form.Modal && BeiDialog != null && _Dialoge.Add(form))
                    {
                        // Copied so that a later change to BeiDialog does not change the handler
                        // this form gets; BeginInvoke runs it after the tick, inside the dialog's
                        // loop.
                        var beiDialog = BeiDialog;
                        form.BeginInvoke(new Action(() => beiDialog(form)));
                    }
                }
            };
            _MeldungTimer.Start();
        }

        public string Ordner { get; }
        public string Url { get; }
        public ServiceProvider Provider { get; }
        public List<string> Meldungen { get; } = new List<string>();
        public Action<Form> BeiDialog { get; set; }
        public string Antwort { get; set; }

        public T Get<T>() => Provider.GetRequiredService<T>();

        public MainForm ZeigeMainForm()
        {
            var mainForm = Get<MainForm>();
            mainForm.Show();
            return mainForm;
        }

        public void StarteServer()
        {
            // The server's path comes from the test assembly's Server metadata; First throws if
            // that entry is missing.
            var server = typeof(Umgebung).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(c => c.Key == "Server").Value;
            _Server = new Process()
            {
                StartInfo = new ProcessStartInfo("dotnet", $"\"{server}\" --data \"{Path.Combine(Ordner, "daten.json")}\" --urls {Url}")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                }
            };
            _Server.OutputDataReceived += (s, a) =>
            {
                if (a.Data != null)
                    lock (_Aufrufe)
                        _Aufrufe.Add(a.Data);
            };
            _Server.Start();
            _Server.BeginOutputReadLine();

            // Start returns before the server listens, so this polls a TCP connect until one
            // succeeds.
            WarteBis(() =>
            {
                try
                {
                    using (var client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, new Uri(Url).Port);
                        return true;
                    }
                }
                catch (SocketException)
                {
                    return false;
                }
            });
        }

        public void StoppeServer()
        {
            _Server.Kill();
            _Server.WaitForExit();
        }

        /// <summary>
        /// The calls of the server stand-in to a route, each as its printed line.
        /// </summary>
        public List<string> Aufrufe(string route)
        {
            // The route is matched with a trailing space, so asking for ClientTask does not also
            // return ClientTaskDone lines; a copy is returned, so callers need no lock.
            lock (_Aufrufe)
                return _Aufrufe.Where(c => c.StartsWith(route + " ")).ToList();
        }

        public void Push(string code, string nachricht)
        {
            using (var client = new HttpClient())
                client.PostAsync(Url + "/push?code=" + code, new StringContent(nachricht)).Result.EnsureSuccessStatusCode();
        }

        /// <summary>
        /// Keeps the message loop of the test's thread running until the condition holds.
        /// </summary>
        public static void WarteBis(Func<bool> bedingung, int sekunden = 30)
        {
            var ende = DateTime.Now.AddSeconds(sekunden);
            while (!bedingung())
            {
                // Default limit 30 seconds; each 50 ms pass pumps messages, so timer ticks and
                // BeginInvoke callbacks run while waiting.
                Assert.True(DateTime.Now < ende, "Zeit abgelaufen");
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        public static object Feld(object objekt, string name)
        {
            // Walks up the base types, because GetField on a derived type does not return a base
            // class's private fields; a field holding null returns null.
            for (var typ = objekt.GetType(); typ != null; typ = typ.BaseType)
            {
                var feld = typ.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (feld != null)
                    return feld.GetValue(objekt);
            }

            throw new MissingFieldException(objekt.GetType().Name, name);
        }

        public void Dispose()
        {
            // The timer is stopped first; the connection is ended while the server still runs, and
            // the server is killed only if still running.
            _MeldungTimer.Dispose();
            Get<VerbindungService>().DoVerbindungBeenden();
            if (!_Server.HasExited)
                StoppeServer();
            Provider.Dispose();
        }
    }
}
