/*
 * Wraps a ClientWebSocket whose whole lifetime runs in RunAsync, started by the constructor.
 * RunAsync connects and reports it, then reads frames into a 4096-byte buffer, joins them in a
 * MemoryStream and passes each complete text message on as UTF-8. An error is logged and reported,
 * and onDisconnected follows either way. Dispose sets _IsDisposed, cancels the token and disposes
 * the socket; every callback checks the flag first, so the failures that cancelling causes are
 * dropped without a report. Callbacks run on a pool thread and receive the socket itself, so the
 * caller can tell its sockets apart.
 */
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace veldatroClientBase.Services.WebSockets
{
    /// <summary>
    /// Text socket to the server. It connects at once on a task of its own and hands each whole
    /// message to onMessage; the end of the connection calls onDisconnected once. After Dispose no
    /// callback runs.
    /// </summary>
    public class WebSocketEx : IDisposable
    {
        private readonly ExceptionService _ExceptionService;
        private readonly RestService _RestService;
        /// <summary>
        /// Each callback may be null; they are invoked with ?. only.
        /// </summary>
        private readonly Action<WebSocketEx> _OnConnected;
        private readonly Action<WebSocketEx, string> _OnMessage;
        private readonly Action<WebSocketEx, Exception> _OnError;
        private readonly Action<WebSocketEx> _OnDisconnected;

        private readonly ClientWebSocket _ClientWebSocket;
        /// <summary>
        /// Cancelled only by Dispose; it aborts a pending connect or receive.
        /// </summary>
        private readonly CancellationTokenSource _CancellationTokenSource;
        private bool _IsDisposed;

        public WebSocketEx(
            string url,
            ExceptionService exceptionService,
            RestService restService,
            Action<WebSocketEx> onConnected,
            Action<WebSocketEx, string> onMessage,
            Action<WebSocketEx, Exception> onError,
            Action<WebSocketEx> onDisconnected)
        {
            _ExceptionService = exceptionService;
            _RestService = restService;
            _OnConnected = onConnected;
            _OnMessage = onMessage;
            _OnError = onError;
            _OnDisconnected = onDisconnected;

            _ClientWebSocket = new ClientWebSocket();
            _CancellationTokenSource = new CancellationTokenSource();

            // The constructor returns before the connection is made.
            Task.Run(() => RunAsync(new Uri(url)));
        }

        private async Task RunAsync(Uri uri)
        {
            var cancellationToken = _CancellationTokenSource.Token;
            try
            {
                await _ClientWebSocket.ConnectAsync(uri, cancellationToken);
                if (!_IsDisposed)
                    _OnConnected?.Invoke(this);

                var buffer = new byte[4096];
                using (var message = new MemoryStream())
                {
                    // The loop also ends once the socket leaves Open, for example after Dispose.
                    while (_ClientWebSocket.State == WebSocketState.Open)
                    {
                        var result = await _ClientWebSocket.ReceiveAsync(new ArraySegment<byte>(buffer), cancellationToken);
                        if (result.MessageType == WebSocketMessageType.Close)
                        {
                            // Answers the server's close handshake, then leaves the loop to report
                            // the disconnect.
                            await _ClientWebSocket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, cancellationToken);
                            break;
                        }

                        // A message may come in several frames; it is handed on only when whole.
                        message.Write(buffer, 0, result.Count);
                        if (!result.EndOfMessage)
                            continue;

                        // Decoding only the whole message keeps UTF-8 characters split across
                        // frames intact: 10000 bytes arrive as 4096, 4096 and 1808 and are decoded
                        // once.
                        var text = Encoding.UTF8.GetString(message.ToArray());
                        // Empties the stream so the next message starts fresh.
                        message.SetLength(0);

                        // Binary messages are joined too, but then dropped.
                        if (result.MessageType == WebSocketMessageType.Text && !_IsDisposed)
                            _OnMessage?.Invoke(this, text);
                    }
                }
            }
            catch (Exception ex)
            {
                // After Dispose, the cancellation or disposed-socket exception ends up here and is
                // silently ignored.
                if (!_IsDisposed)
                {
                    _ExceptionService.LogException(ex);
                    _OnError?.Invoke(this, ex);
                }
            }

            // Reached after a close, an error or a state change, so onDisconnected comes after
            // onError.
            if (!_IsDisposed)
                _OnDisconnected?.Invoke(this);
        }

        public void Dispose()
        {
            if (_IsDisposed)
                return;

            // The flag is set before cancelling so the exception thrown by the cancelled await
            // already sees it.
            _IsDisposed = true;
            _CancellationTokenSource.Cancel();
            _ClientWebSocket.Dispose();
        }
    }
}
