/*
 * Keeps the client's WebSocket link to the server and turns its messages into status changes and
 * task handler calls. DoVerbindungHerstellen closes any open socket, reads the client code and
 * builds a new socket on a worker thread. Messages of the form "type;id" go to HandleMessage:
 * "connected" marks the link up and triggers CheckTasks, "code" marks the code invalid, and other
 * types go to the matching handlers. A dropped link is retried after two seconds unless the code
 * was rejected or the socket has been replaced.
 */
using System;
using veldatroClientBase.Enumerations;
using veldatroClientBase.Interfaces;
using System.Linq;
using veldatroClientBase.Services.WebSockets;
using System.Threading;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;

namespace veldatroClientBase.Services
{
    public class VerbindungService
    {
        #region Fields ********************************

        private readonly IConfiguration _Configuration;
        private readonly IEinstellungService _EinstellungService;
        private readonly WebSocketService _WebSocketService;
        private readonly RestService _RestService;
        private readonly PfadUeberwachungService _PfadUeberwachungService;
        private readonly IEnumerable<ITaskHandler> _TaskHandlerList;

        private VerbindungStatusEnum _Status;
        private WebSocketEx _WebSocketEx;

        /// <summary>
        /// Never reset here, so client info and path watching start only once per instance, across
        /// reconnects.
        /// </summary>
        private bool _WasConnected;

        private CancellationTokenSource _CancellationTokenSource;
        private bool _IsCheckingTasks;
        private object _Sync = new Object();

        #endregion

        public VerbindungService(
            IConfiguration configuration,
            IEinstellungService einstellungService,
            WebSocketService webSocketService,
            RestService restService,
            PfadUeberwachungService pfadUeberwachungService,
            IEnumerable<ITaskHandler> taskHandlerList
            )
        {
            _Configuration = configuration;

            _CancellationTokenSource = new CancellationTokenSource();

            _EinstellungService = einstellungService;
            _WebSocketService = webSocketService;
            _RestService = restService;
            _PfadUeberwachungService = pfadUeberwachungService;
            _TaskHandlerList = taskHandlerList;
            // NichtInitialisiert is the enum's first, default value and _Status already holds it,
            // so no change callback fires here.
            Status = VerbindungStatusEnum.NichtInitialisiert;
        }


        #region Public ********************************

        public VerbindungStatusEnum Status
        {
            get { return _Status; }
            private set
            {
                // Repeated values are ignored, so OnStatusChangedAction runs only on real changes,
                // on whatever thread sets the status, such as socket callbacks or the delayed
                // reconnect.
                if (_Status == value)
                    return;

                _Status = value;

                OnStatusChangedAction?.Invoke();
            }
        }

        public Action OnStatusChangedAction { get; set; }

        /// <summary>
        /// Startet eine überprüfung, ob ältere Tasks vorliegen.
        /// </summary>
        public void CheckTasks()
        {
            if (Status != VerbindungStatusEnum.VerbindungHergestellt)
                return;

            bool doIt = false;

            if (!_IsCheckingTasks)
            {
                lock (_Sync)
                {
                    if (!_IsCheckingTasks)
                    {
                        _IsCheckingTasks = true;
                        doIt = true;
                    }
                }
            }

            if (!doIt)
                return;

            try
            {
                // Each handler gets id 0 and its task is not awaited, so the flag clears once all
                // have been started, not when they finish.
                _TaskHandlerList.ToList().ForEach(c => c.HandleTaskAsync(0));
            }
            finally
            {
                _IsCheckingTasks = false;
            }

        }

        public void DoVerbindungHerstellen()
        {
            // In test mode no socket is created and the status stays unchanged.
            if (_Configuration.IsTest())
                return;

            // Clearing _WebSocketEx first makes a pending reconnect of the old socket see a
            // mismatch and stop.
            DoVerbindungBeenden();

            var einstellung = _EinstellungService.GetEinstellung();
            Status = VerbindungStatusEnum.Verbindungsaufbau;

            if (string.IsNullOrEmpty(einstellung.ClientCode))
            {
                // Without a client code no socket is built and no retry is scheduled.
                Status = VerbindungStatusEnum.FehlendeKonfiguration;
            }
            else
            {
                // The socket is created on a worker thread so the caller does not wait for it. A
                // socket stored meanwhile by an earlier call is disposed when this one replaces it.
                System.Threading.Tasks.Task.Run(() =>
                {
                    Interlocked.Exchange(ref _WebSocketEx, _WebSocketService.CreateWebSocket(
                        einstellung.ClientCode,
                         onConnected: w => { },
                         onMessage: async (WebSocketEx w, string message) =>
                         {
                             // Example: "auftrag;42" gives type "auftrag" and id 42, and
                             // "connected" gives id 0. A leading ";" counts as no separator, and a
                             // non-integer after the semicolon makes Convert.ToInt32 throw.
                             int indexOf = message.IndexOf(";");

                             string task = indexOf > 0 ? message.Substring(0, indexOf) : message;
                             int id = indexOf > 0 ? Convert.ToInt32( message.Substring(indexOf + 1)): 0;

                             await HandleMessage(task, id);
                         },
                         onError: (w, ex) => { },
                        onDisconnected:
                        w =>
                        {
                            if(Status != VerbindungStatusEnum.UngueltigerCode)
                            Status = VerbindungStatusEnum.VerbindungNichtHergestellt;

                            // A rejected code keeps its status and ends retries; any other drop
                            // reconnects after 2000 ms.
                            if (Status == VerbindungStatusEnum.UngueltigerCode)
                                return;

                            System.Threading.Tasks.Task.Delay(2000).ContinueWith((t) =>
                            {
                                // Only the socket still stored may reconnect; one replaced or
                                // closed by DoVerbindungBeenden stops here.
                                if (w != _WebSocketEx)
                                    return;

                                DoVerbindungHerstellen();
                            });
                        }
                        ))?.Dispose();
                });
            }
        }

        public void DoVerbindungBeenden()
        {
            if (_WebSocketEx == null)
                return;

            _WebSocketEx.Dispose();
            _WebSocketEx = null;
        }

        public string GetStatustext()
        {
            if (_Configuration.IsTest())
                return "Testmodus";

            switch (Status)
            {
                case VerbindungStatusEnum.FehlendeKonfiguration:
                    return "Fehlende Konfiguration";
                case VerbindungStatusEnum.Verbindungsaufbau:
                    return "Verbindung wird hergestellt ...";
                case VerbindungStatusEnum.VerbindungHergestellt:
                    return "Verbunden";
                case VerbindungStatusEnum.VerbindungNichtHergestellt:
                    return "Keine Verbindung zum Webserver";
                case VerbindungStatusEnum.UngueltigerCode:
                    return "Ungültiger Code";
                default:
                    // NichtInitialisiert has no case and so shows "Unbekannt".
                    return "Unbekannt";
            }
        }

        #endregion

        private async System.Threading.Tasks.Task HandleMessage(string taskTyp, int id)
        {
            switch (taskTyp)
            {
                case "connected":
                    Status = VerbindungStatusEnum.VerbindungHergestellt;

                    if (!_WasConnected)
                    {
                        _WasConnected = true;

                        // _WasConnected is already true, so if this call throws, path watching
                        // never starts on later connections either.
                        await _RestService.UpdateClientInfoAsync("N/A");

                        _PfadUeberwachungService.CreateListCheckerTask(_CancellationTokenSource.Token);
                    }
                    // Runs on every "connected" message, so handlers check for pending tasks after
                    // each reconnect too.
                    CheckTasks();

                    break;

                case "code":
                    Status = VerbindungStatusEnum.UngueltigerCode;
                    break;

                default:
                    // Matching is by exact TaskTyp; no match ignores the message, and every match
                    // gets the id without being awaited.
                    _TaskHandlerList.Where(c => c.TaskTyp == taskTyp).ToList().ForEach(c => c.HandleTaskAsync(id));
                    break;
            }
        }

    }
}
