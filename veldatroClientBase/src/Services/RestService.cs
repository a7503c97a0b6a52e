/*
 * Wraps the server API that the watcher service and the rest of the client call. Every method
 * makes a new RestClient from ServerUrl and POSTs a JSON body that carries the ClientCode, read
 * fresh from the settings, and the login id held in _IdClientLogin. UpdateClientInfoAsync sets
 * that id and CheckIpNetzwerkVorOutlookAktion, so it should run before the other calls. Methods
 * that call ValidateResponse throw on a failed status. Others ignore the status or return an empty
 * result. Error reports all end in OnTaskErrorAsync, which swallows its own failures so error
 * handlers can call it.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using veldatroClientBase.Interfaces;
using Newtonsoft.Json;
using RestSharp;

namespace veldatroClientBase.Services
{
    /// <summary>
    /// Client for the server API. Each call builds a new RestClient from the current ServerUrl.
    /// </summary>
    public class RestService
    {
        /// <summary>
        /// Queried for the application path, which is sent only in the ClientInfo report.
        /// </summary>
        private readonly IApplicationInfoService _ApplicationInfoService;
        /// <summary>
        /// GetEinstellung is called on every request, so a changed ClientCode is used by the next
        /// call. ServerUrl is read only once, in the constructor.
        /// </summary>
        private readonly IEinstellungService _EinstellungService;
        /// <summary>
        /// Used to log failures in UpdateClientInfoAsync and to format exceptions into text for the
        /// error reports.
        /// </summary>
        private readonly ExceptionService _ExceptionService;

        /// <summary>
        /// Login id from the first ClientInfo answer. Before that, some requests send 0 and others
        /// send null.
        /// </summary>
        private int? _IdClientLogin;
        

        public RestService(IApplicationInfoService applicationInfoService, IEinstellungService einstellungService, ExceptionService exceptionService)
        {
            _ApplicationInfoService = applicationInfoService;
            _EinstellungService = einstellungService;
            _ExceptionService = exceptionService;

            // Taken once at construction; a later change to the stored setting needs an explicit
            // ServerUrl assignment to take effect.
            ServerUrl = _EinstellungService.GetEinstellung().ServerUrl;
        }

        #region Properties
        private string _ServerUrl;

        /// <summary>
        /// An empty value gives the built-in address.
        /// </summary>
        public string ServerUrl
        {
            get { return _ServerUrl; }
            // Null or empty is replaced; any other string is stored unchanged and not validated,
            // so a malformed address only fails once a request is made.
            set { _ServerUrl = string.IsNullOrEmpty(value) ? "https://backend.example" : value; }
        }

        /// <summary>
        /// Relative to ServerUrl; each endpoint appends its own route segment, e.g. BasePath +
        /// "/ClientTask".
        /// </summary>
        public string BasePath => "api/Veldatro";

        /// <summary>
        /// Written out in full rather than built from BasePath, so changing BasePath alone does not
        /// move uploads.
        /// </summary>
        public string FileUploadPath => "api/Veldatro/FileUpload";

        /// <summary>
        /// Null until a ClientInfo answer with content arrives; unlike the login id, it is
        /// overwritten by every such answer.
        /// </summary>
        public string CheckIpNetzwerkVorOutlookAktion { get; private set; }
        #endregion Properties

        #region ClientInfo
        /// <summary>
        /// Reports machine, version and default printer details. Errors are logged and reported,
        /// never thrown.
        /// </summary>
        public async Task UpdateClientInfoAsync(string versionOutlook = "N/A")
        {
            var client = new RestClient(ServerUrl);

            // The body is built outside the try below, so a failure while collecting these values,
            // such as reading the default printer, reaches the caller instead of being logged.
            var request = new RestRequest(BasePath + "/ClientInfo", Method.POST)
                .AddJsonBody(new ClientInfoModel()
                {
                    Code = _EinstellungService.GetEinstellung().ClientCode,
                    VersionClient = Assembly.GetEntryAssembly().GetName().Version.ToString(),
                    VersionOutlook = versionOutlook,
                    VersionBetriebssystem = Environment.OSVersion.Version.ToString(),
                    Computername = Environment.MachineName,
                    WindowsBenutzername = Environment.UserName,
                    PfadSolsaRo = _ApplicationInfoService.GetApplicationPath(),
                    PfadLokalAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    DruckerNameStandard = new PrinterSettings().PrinterName,
                    IdClientLogin = _IdClientLogin ?? 0,
                });

            // Both a failed status, through ValidateResponse, and a deserialization error land in
            // the catch below.
            try
            {
                var response = await client.ExecuteAsync(request);
                ValidateResponse(response);

                // An empty body leaves both the login id and CheckIpNetzwerkVorOutlookAktion as
                // they were.
                if (!string.IsNullOrEmpty(response.Content))
                {
                    // The answer must be a JSON object with IdClientLogin and
                    // CheckIpNetzwerkVorOutlookAktion.
                    var clientInfoResult = JsonConvert.DeserializeObject<ClientInfoResultModel>(response.Content);
                    CheckIpNetzwerkVorOutlookAktion = clientInfoResult.CheckIpNetzwerkVorOutlookAktion;
                    // Only the first id received is kept; later answers cannot replace it.
                    if (!_IdClientLogin.HasValue)
                        _IdClientLogin = clientInfoResult.IdClientLogin;
                }
            }
            catch (Exception ex)
            {
                _ExceptionService.LogException(ex);
                await OnErrorAsync(ex);
            }
        }

        /// <summary>
        /// Synchronous, so it completes before the process goes on; the response is not checked.
        /// </summary>
        public void ClientShutdown()
        {
            // Called by the watcher loop once its token is cancelled; any exception from building
            // or sending goes to that caller.
            var client = new RestClient(ServerUrl);
            var request = new RestRequest(BasePath + "/ClientShutdown", Method.POST)
                .AddJsonBody(new ClientShutdownModel()
                {
                    Code = _EinstellungService.GetEinstellung().ClientCode,
                    IdClientLogin = _IdClientLogin ?? 0,
                });

            // The response is discarded, so a server that rejects the notice goes unnoticed.
            client.Execute(request);
        }
        #endregion ClientInfo

        #region Aufgaben
        /// <summary>
        /// The server gets the printer list as the caller built it; the result is neither checked
        /// nor returned.
        /// </summary>
        public async Task AufgabeDruckerEval(int idClientAppAufgabe, List<DruckerItem> druckerList)
        {
            var client = new RestClient(ServerUrl);

            var request = new RestRequest(BasePath + "/ClientAufgabeDruckerEval", Method.POST)
                .AddJsonBody(new ClientAufgabeDruckerModel()
                {
                    Code = _EinstellungService.GetEinstellung().ClientCode,
                    IdClientLogin = _IdClientLogin ?? 0,
                    IdClientAppAufgabe = idClientAppAufgabe,
                    DruckerList = druckerList,
                });

            // Status ignored; only transport exceptions, if the library raises them, reach the
            // caller.
            await client.ExecuteAsync(request);
        }

        /// <summary>
        /// Sends the link for a stored file, for example a token returned by UploadAsync, with the
        /// task id; the response is ignored.
        /// </summary>
        public async Task AufgabeDateiImport(int idClientAppAufgabe, string dmsLink)
        {
            var client = new RestClient(ServerUrl);

            var request = new RestRequest(BasePath + "/ClientAufgabeDateiImport", Method.POST)
                .AddJsonBody(new ClientAufgabeDateiImportModel()
                {
                    Code = _EinstellungService.GetEinstellung().ClientCode,
                    IdClientLogin = _IdClientLogin,
                    IdClientAppAufgabe = idClientAppAufgabe,
                    DMSLink = dmsLink,
                });

            await client.ExecuteAsync(request);
        }

        /// <summary>
        /// The body names only the task; the server picks the file and the client writes its bytes
        /// to zielPfad.
        /// </summary>
        public async Task AufgabeDateiExport(int idClientAppAufgabe, string zielPfad)
        {
            var client = new RestClient(ServerUrl);

            // Route spelling must match the server's route exactly.
            var request = new RestRequest(BasePath + "/ClientAufgabeDateExport", Method.POST)
                .AddJsonBody(new ClientAufgabeDateiExportModel()
                {
                    Code = _EinstellungService.GetEinstellung().ClientCode,
                    IdClientLogin = _IdClientLogin,
                    IdClientAppAufgabe = idClientAppAufgabe,
                });

            // Unlike most calls here, the status is checked by hand and must be exactly 200.
            var response = await client.ExecuteAsync(request);

            // A non-OK status leaves the target untouched and throws nothing, so the caller cannot
            // tell the call failed.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }

            // Creates the target folder first. zielPfad must include a directory part.
            var path = Path.GetDirectoryName(zielPfad);
            // CreateDirectory builds every missing level, e.g. for C:\a\b\c.txt it creates both a
            // and b.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            // Replaces any existing file at zielPfad with the downloaded bytes.
            File.WriteAllBytes(zielPfad, response.RawBytes);
        }


        #endregion Aufgaben

        /// <summary>
        /// Throws on a non-2xx status, so the caller handles failures.
        /// </summary>
        public async Task<List<T>> GetTaskListAsync<T>(string taskTyp, int idTask)
        {
            // T must match the JSON item shape the server returns for the given taskTyp; the list
            // is deserialized without further checks.
            var client = new RestClient(ServerUrl);

            var request = new RestRequest(BasePath + "/ClientTask", Method.POST)
                .AddJsonBody(new ClientTaskModel()
                {
                    Code = _EinstellungService.GetEinstellung().ClientCode,
                    TaskTyp = taskTyp,
                    IdTask = idTask,
                    IdClientLogin = _IdClientLogin,
                });

            var response = await client.ExecuteAsync(request);
            ValidateResponse(response);

            return JsonConvert.DeserializeObject<List<T>>(response.Content);
        }

        #region Überwachungspfade
        /// <summary>
        /// Feeds RefreshPfad in PfadUeberwachungService. Only Id, DateiExtension and
        /// PfadUeberwachung come from the server; the caller fills ExtensionList and Watcher.
        /// </summary>
        public async Task<List<PfadUeberwachungItem>> GetPfadUeberwachungListAsync()
        {
            var client = new RestClient(ServerUrl);

            var request = new RestRequest(BasePath + "/ClientPfadUeberwachung", Method.POST)
                .AddJsonBody(new ClientPfadUeberwachungModel()
                {
                    Code = _EinstellungService.GetEinstellung().ClientCode,
                    IdClientLogin = _IdClientLogin,
                });

            var response = await client.ExecuteAsync(request);
            ValidateResponse(response);

            return JsonConvert.DeserializeObject<List<PfadUeberwachungItem>>(response.Content);
        }

        /// <summary>
        /// Throws on a failed status, which makes the watcher loop keep the local file and count an
        /// error instead of deleting it.
        /// </summary>
        public async Task AddPfadUeberwachungDataAsync(int idPfadUeberwachung, string dmsLink, string dateiname)
        {
            var client = new RestClient(ServerUrl);

            var request = new RestRequest(BasePath + "/ClientPfadUeberwachungDat", Method.POST)
                .AddJsonBody(new ClientPfadUeberwachungDatModel()
                {
                    Code = _EinstellungService.GetEinstellung().ClientCode,
                    IdClientPfadUeberwachung = idPfadUeberwachung,
                    DMSLink = dmsLink,
                    Dateiname = dateiname,
                    IdClientLogin = _IdClientLogin,
                });

            var response = await client.ExecuteAsync(request);
            ValidateResponse(response);
        }

        #endregion Überwachungspfade

        /// <summary>
        /// A non-empty testDateiname reads that local file and skips the server. A non-OK status
        /// returns an empty array.
        /// </summary>
        public async Task<byte[]> DownloadAsync(string taskTyp, int idDownload, string testDateiname = null)
        {

            // The server request is skipped completely, so taskTyp and idDownload are ignored in
            // this case.
            if (!string.IsNullOrEmpty(testDateiname))
                return File.ReadAllBytes(testDateiname);

            var client = new RestClient(ServerUrl);

            var request = new RestRequest(BasePath + "/ClientTaskDownload", Method.POST)
                .AddJsonBody(new ClientTaskDownloadModel()
                {
                    Code = _EinstellungService.GetEinstellung().ClientCode,
                    TaskTyp = taskTyp,
                    IdDownload = idDownload,
                    IdClientLogin = _IdClientLogin,
                });

            var response = await client.ExecuteAsync(request);

            // Only exactly 200 counts here, whereas ValidateResponse accepts any 2xx; e.g. a 204
            // returns an empty array.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new byte[0];
            }

            return response.RawBytes;
        }

        /// <summary>
        /// Returns the first token of the server's JSON string array, or null if the array is
        /// empty.
        /// </summary>
        public async Task<string> UploadAsync(string filePath)
        {
            var client = new RestClient(ServerUrl);

            // Sent as multipart, not JSON, and without ClientCode or login id.
            var request = new RestRequest(FileUploadPath, Method.POST);
            request.AddHeader("Content-Type", "multipart/form-data");
            request.AddHeader("Content-Disposition", "form-data");
            // The form field name "file01" must match what the server's upload route reads; the
            // file is streamed from disk, so filePath must still exist when the request is sent.
            request.AddFile("file01", filePath, null);

            var response = await client.ExecutePostAsync(request);

            // Error sollte eigentlich nicht vorkommen
            ValidateResponse(response);

            // Example: a body of ["t1","t2"] returns "t1"; any further tokens are dropped.
            var downloadTokenArray = JsonConvert.DeserializeObject<List<string>>(response.Content);
            return downloadTokenArray.FirstOrDefault();
        }

        /// <summary>
        /// Reuses ClientTaskModel from GetTaskListAsync; the answer is not checked.
        /// </summary>
        public async Task OnTaskDoneAsync(string taskTyp, int idTask)
        {
            var client = new RestClient(ServerUrl);

            var request = new RestRequest(BasePath + "/ClientTaskDone", Method.POST)
                .AddJsonBody(new ClientTaskModel()
                {
                    Code = _EinstellungService.GetEinstellung().ClientCode,
                    TaskTyp = taskTyp,
                    IdTask = idTask,
                    IdClientLogin = _IdClientLogin,
                });

            await client.ExecuteAsync(request);
        }

        /// <summary>
        /// Generic errors are sent as task errors with a null type and id 0.
        /// </summary>
        public async Task OnErrorAsync(Exception exception)
        {
            // The exception is first turned into the text layout of ExceptionService, including
            // inner and aggregate exceptions.
            await OnTaskErrorAsync(null, 0, _ExceptionService.GetFormattedExceptionText(exception));
        }

        public async Task OnTaskErrorAsync(string taskTyp, int idTask, Exception exception)
        {
            await OnTaskErrorAsync(taskTyp, idTask, _ExceptionService.GetFormattedExceptionText(exception));
        }

        /// <summary>
        /// All failures are swallowed, because this is called from error handlers where a throw
        /// would escape.
        /// </summary>
        public async Task OnTaskErrorAsync(string taskTyp, int idTask, string error)
        {
            // Client creation and the settings read are inside the try as well, so nothing from
            // this method can reach an error handler.
            try
            {
                var client = new RestClient(ServerUrl);

                var request = new RestRequest(BasePath + "/ClientTaskError", Method.POST)
                    .AddJsonBody(new ClientTaskErrorModel()
                    {
                        Code = _EinstellungService.GetEinstellung().ClientCode,
                        TaskTyp = taskTyp,
                        IdTask = idTask,
                        Error = error,
                        IdClientLogin = _IdClientLogin,
                    });

                await client.ExecuteAsync(request);
            }
            catch (Exception)
            {
                // nicht handeln
            }
        }

        /// <summary>
        /// Accepts any status from 200 to 299. Anything else throws with status, content and error
        /// message. A status of 0 from a network failure also throws.
        /// </summary>
        private void ValidateResponse(IRestResponse response)
        {
            // The check works on the decimal text of the status: 204 gives "204" and passes, 404
            // gives "404" and fails, and 0 gives "0" and fails.
            var statusCodeAsString = ((int)response.StatusCode).ToString();
            if (statusCodeAsString.StartsWith("2"))
            {
                return;
            }


            // Fehler
            var sb = new StringBuilder();

            sb.Append("Status: ");
            // Enum name, not the number, e.g. "NotFound"; the numeric form appears only when the
            // value has no named member.
            sb.Append(response.StatusCode.ToString());
            sb.Append(" ");
            sb.AppendLine(response.StatusDescription);

            if (!string.IsNullOrEmpty(response.Content))
            {
                sb.Append("Content:");
                sb.AppendLine(response.Content);
                sb.AppendLine();
            }

            if (!string.IsNullOrEmpty(response.ErrorMessage))
            {
                sb.Append("Error:");
                sb.AppendLine(response.ErrorMessage);
                sb.AppendLine();
            }

            // Callers such as the watcher loop catch this, log it and report it through
            // OnErrorAsync.
            throw new InvalidOperationException(sb.ToString());
        }

        /// <summary>
        /// Shared by GetTaskListAsync and OnTaskDoneAsync, so a field added here is sent by both.
        /// </summary>
        private class ClientTaskModel
        {
            public string Code { get; set; }
            public string TaskTyp { get; set; }
            public int IdTask { get; set; }
            public int? IdClientLogin { get; set; }
        }

        private class ClientTaskDownloadModel
        {
            public string Code { get; set; }
            public string TaskTyp { get; set; }
            public int IdDownload { get; set; }
            public int? IdClientLogin { get; set; }
        }

        /// <summary>
        /// JSON property names are these property names, so renaming one changes what the server
        /// receives.
        /// </summary>
        private class ClientInfoModel
        {
            public string Code { get; set; }
            public string VersionClient { get; set; }
            public string VersionOutlook { get; set; }
            public string VersionBetriebssystem { get; set; }
            public string Computername { get; set; }
            public string WindowsBenutzername { get; set; }
            public string PfadSolsaRo { get; set; }
            public string PfadLokalAppData { get; set; }
            public string DruckerNameStandard { get; set; }
            public int? IdClientLogin { get; set; }
        }

        /// <summary>
        /// Deserialized from the ClientInfo answer; a null IdClientLogin sets nothing, because the
        /// caller copies it only while its own id is still unset.
        /// </summary>
        public class ClientInfoResultModel
        {
            public int? IdClientLogin { get; set; }
            public string CheckIpNetzwerkVorOutlookAktion { get; set; }
        }

        public class ClientShutdownModel
        {
            public string Code { get; set; }
            public int? IdClientLogin { get; set; }
        }

        public class ClientTaskErrorModel
        {
            public string Code { get; set; }
            public string TaskTyp { get; set; }
            public int IdTask { get; set; }
            public string Error { get; set; }
            public int? IdClientLogin { get; set; }
        }

        public class ClientPfadUeberwachungModel
        {
            public string Code { get; set; }
            public int? IdClientLogin { get; set; }
        }

        /// <summary>
        /// Returned by GetPfadUeberwachungListAsync and then kept by PfadUeberwachungService, which
        /// also owns the watcher's lifetime and disposes it when the path drops off the server
        /// list.
        /// </summary>
        public class PfadUeberwachungItem
        {
            public int Id { get; set; }
            public string DateiExtension { get; set; }
            public string PfadUeberwachung { get; set; }

            /// <summary>
            /// Normalised entries such as ".pdf"; an empty list means every file is accepted.
            /// </summary>
            public List<string> ExtensionList { get; set; }
            /// <summary>
            /// Only filled for items that are actively watched; items that matched an existing
            /// entry keep the older instance's watcher.
            /// </summary>
            public FileSystemWatcher Watcher { get; set; }
        }

        public class ClientPfadUeberwachungDatModel
        {
            public string Code { get; set; }
            public int IdClientPfadUeberwachung { get; set; }
            public string DMSLink { get; set; }
            public string Dateiname { get; set; }
            public int? IdClientLogin { get; set; }
        }

        /// <summary>
        /// Built in AufgabeDruckerEval, where the caller's list replaces this default, so a null
        /// argument is sent as null.
        /// </summary>
        public class ClientAufgabeDruckerModel
        {
            public ClientAufgabeDruckerModel()
            {
                DruckerList = new List<DruckerItem>();
            }

            public string Code { get; set; }
            public int? IdClientLogin { get; set; }
            public int IdClientAppAufgabe { get; set; }
            public List<DruckerItem> DruckerList { get; set; }
        }

        public class ClientAufgabeDateiImportModel
        {
            public string Code { get; set; }
            public int? IdClientLogin { get; set; }
            public int IdClientAppAufgabe { get; set; }
            public string DMSLink { get; set; }
        }

        public class ClientAufgabeDateiExportModel
        {
            public string Code { get; set; }
            public int? IdClientLogin { get; set; }
            public int IdClientAppAufgabe { get; set; }
        }

        /// <summary>
        /// Entries of the list sent in AufgabeDruckerEval; the caller fills both values.
        /// </summary>
        public class DruckerItem
        {
            public string DruckerName { get; set; }
            public string DruckerSchacht { get; set; }
        }
    }
}
