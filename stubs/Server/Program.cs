// Stand-in for the solsaRo server, which can't be had here. It serves the routes that the client
// library calls under api/Veldatro, answering from its data file (--data) and from what the
// client sent, and prints every call as one line on its standard output.
// POST /push?code=... with a text body (such as "aufgabe;7") pushes that message to the code's
// socket.
using System.Collections.Concurrent;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

// Loads the data file once at startup and keeps, in memory only, the known client codes, one open
// socket per code, uploaded bytes by token and the task keys marked done. A socket whose code is
// not listed gets the message "code" and is closed. FileUpload stores the part file01 and answers
// with its new token. ClientTask lists the data file's tasks of a type that are not yet marked
// done, and ClientInfo numbers new logins from 1 upward.
var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
var app = builder.Build();

var dataPath = Path.GetFullPath(builder.Configuration["data"] ?? "data.json");
var data = JsonNode.Parse(File.ReadAllText(dataPath));
var codes = data["Codes"]?.AsArray().Select(c => (string)c).ToHashSet() ?? new HashSet<string>();
var sockets = new ConcurrentDictionary<string, WebSocket>();
var uploads = new ConcurrentDictionary<string, byte[]>();
var done = new ConcurrentDictionary<string, bool>();
var nextLogin = 0;

void Print(string line)
{
    lock (sockets)
    {
        Console.WriteLine(line);
        Console.Out.Flush();
    }
}

// Paths in the data file are taken relative to its own folder.
IResult FileAnswer(JsonNode path)
{
    if (path == null)
        return Results.NotFound();
    return Results.Bytes(File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(dataPath), (string)path)), "application/octet-stream");
}

app.UseWebSockets();

app.Map("/api/Veldatro/ClientSocket", async (HttpContext context) =>
{
    var code = (string)context.Request.Query["code"];
    Print("ClientSocket code=" + code);
    if (!context.WebSockets.IsWebSocketRequest)
        return;

    using var socket = await context.WebSockets.AcceptWebSocketAsync();
    if (!codes.Contains(code))
    {
        await socket.SendAsync(Encoding.UTF8.GetBytes("code"), WebSocketMessageType.Text, true, CancellationToken.None);
        await socket.CloseAsync(WebSocketCloseStatus.PolicyViolation, "code", CancellationToken.None);
        return;
    }

    sockets[code] = socket;
    await socket.SendAsync(Encoding.UTF8.GetBytes("connected"), WebSocketMessageType.Text, true, CancellationToken.None);
    var buffer = new byte[1024];
    try
    {
        while (socket.State == WebSocketState.Open)
        {
            var result = await socket.ReceiveAsync(buffer, context.RequestAborted);
            if (result.MessageType == WebSocketMessageType.Close)
                await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
        }
    }
    catch (Exception ex) when (ex is WebSocketException || ex is OperationCanceledException)
    {
    }
    sockets.TryRemove(new KeyValuePair<string, WebSocket>(code, socket));
});

app.MapPost("/push", async (HttpContext context) =>
{
    var code = (string)context.Request.Query["code"];
    var message = await new StreamReader(context.Request.Body).ReadToEndAsync();
    Print("push code=" + code + " " + message);
    if (!sockets.TryGetValue(code ?? "", out var socket))
        return Results.NotFound();
    await socket.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, CancellationToken.None);
    return Results.Ok();
});

app.MapPost("/api/Veldatro/FileUpload", async (HttpContext context) =>
{
    var form = await context.Request.ReadFormAsync();
    var file = form.Files["file01"];
    if (file == null)
    {
        Print("FileUpload (no file01)");
        return Results.BadRequest();
    }

    using var stream = new MemoryStream();
    await file.CopyToAsync(stream);
    var token = Guid.NewGuid().ToString("N");
    uploads[token] = stream.ToArray();
    Print("FileUpload " + file.Name + " " + file.FileName + " " + file.Length + " " + token);
    return Results.Json(new[] { token });
});

app.MapPost("/api/Veldatro/{route}", async (string route, HttpContext context) =>
{
    var text = await new StreamReader(context.Request.Body).ReadToEndAsync();
    Print(route + " " + text);
    var body = string.IsNullOrEmpty(text) ? new JsonObject() : JsonNode.Parse(text);

    switch (route)
    {
        case "ClientInfo":
            var idClientLogin = (int?)body["IdClientLogin"] ?? 0;
            if (idClientLogin == 0)
                idClientLogin = Interlocked.Increment(ref nextLogin);
            return Results.Json(new { IdClientLogin = idClientLogin, CheckIpNetzwerkVorOutlookAktion = (string)data["CheckIpNetzwerkVorOutlookAktion"] },
                new JsonSerializerOptions());

        case "ClientTask":
            var taskTyp = (string)body["TaskTyp"];
            var idTask = (int?)body["IdTask"] ?? 0;
            var tasks = data["Tasks"]?[taskTyp ?? ""]?.AsArray().Where(c => !done.ContainsKey(taskTyp + ";" + (int)c["Id"]));
            var list = (tasks ?? Enumerable.Empty<JsonNode>()).Where(c => idTask == 0 || (int)c["Id"] == idTask).Select(c => c.DeepClone());
            return Results.Text(new JsonArray(list.ToArray()).ToJsonString(), "application/json");

        case "ClientTaskDone":
            done[(string)body["TaskTyp"] + ";" + (int?)body["IdTask"]] = true;
            return Results.Ok();

        case "ClientTaskDownload":
            return FileAnswer(data["Downloads"]?[(string)body["TaskTyp"] ?? ""]?[((int?)body["IdDownload"]).ToString()]);

        case "ClientAufgabeDateExport":
            return FileAnswer(data["Exports"]?[((int?)body["IdClientAppAufgabe"]).ToString()]);

        case "ClientPfadUeberwachung":
            return Results.Text((data["Folders"] ?? new JsonArray()).ToJsonString(), "application/json");

        case "ClientShutdown":
        case "ClientTaskError":
        case "ClientPfadUeberwachungDat":
        case "ClientAufgabeDruckerEval":
        case "ClientAufgabeDateiImport":
            return Results.Ok();

        default:
            return Results.NotFound();
    }
});

app.Run();
