using veldatroClientBase.Services.WebSockets;
using System;

namespace veldatroClientBase.Services
{
    /// <summary>
    /// Builds WebSocketEx instances for the server's ClientSocket endpoint.
    /// </summary>
    public class WebSocketService
    {
        private readonly RestService _RestService;
        private readonly ExceptionService _ExceptionService;
        public WebSocketService(
            RestService restService,
             ExceptionService exceptionService)
        {
            _RestService = restService;
            _ExceptionService = exceptionService;
        }

        /// <summary>
        /// Erstellt einen neuen <see cref="WebSocketEx"/>.
        /// </summary>
        /// <param name="onConnected">Beim Verbindungsaufbau aufzurufende Action, kann <code>null</code> sein.</param>
        /// <param name="onMessage">Bei Empfang einer Nachricht aufzurufende Action, kann <code>null</code> sein.</param>
        /// <param name="onError">Bei Auftreten eines Fehlers aufzurufende Action, kann <code>null</code> sein.</param>
        /// <param name="onDisconnected">Beim Abbrechen der Verbindung aufzurufende Action, kann <code>null</code> sein.</param>
        public WebSocketEx CreateWebSocket(
            string code,
            Action<WebSocketEx> onConnected = null,
             Action<WebSocketEx, string> onMessage = null,
             Action<WebSocketEx, Exception> onError = null,
             Action<WebSocketEx> onDisconnected = null)
        {
            string url = _RestService.ServerUrl;

            if (url.ToLower().StartsWith("https"))
                url = "wss" + url.Substring(5);
            else
                url = "ws" + url.Substring(4);

            url = url + "/" + _RestService.BasePath + $"/ClientSocket?code={Uri.EscapeDataString(code)}";

            return new WebSocketEx(
                url,
                _ExceptionService,
                _RestService,
                onConnected,
                onMessage,
                onError,
                onDisconnected);
        }
    }
}
