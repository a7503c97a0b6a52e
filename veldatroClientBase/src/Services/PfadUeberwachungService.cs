/*
 * Watches folders that the server lists, uploads new files found there, and deletes them locally
 * afterwards. CreateListCheckerTask is a loop that calls itself again after every pass. On the
 * first pass of each day it reloads the folder list through RefreshPfad, which keeps one
 * FileSystemWatcher per listed entry. Watcher events and the CheckMissingFiles rescan both feed
 * AddCreatedFile, which queues matching files. About every five seconds the loop uploads each
 * queued file that has been unchanged for ten seconds, registers the returned link with the server
 * and deletes the file. Watcher callbacks share the queue with the loop, so the queue is read and
 * changed only under its own lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace veldatroClientBase.Services
{
    public class PfadUeberwachungService
    {
        private readonly RestService _RestService;
        private readonly ExceptionService _ExceptionService;

        /// <summary>
        /// Starts at default(DateTime), whose date is never today, so the first pass always
        /// refreshes.
        /// </summary>
        private DateTime _LastPfadUeberwachungRefresh;
        /// <summary>
        /// The watched entries, each holding its own watcher. RefreshPfad changes this list, and
        /// CheckMissingFiles reads it.
        /// </summary>
        private List<RestService.PfadUeberwachungItem> _PfadList;
        /// <summary>
        /// Files waiting for upload. Watcher threads and the loop both fill it.
        /// </summary>
        private List<FileCreatedItem> _FileCreatedList;

        public PfadUeberwachungService(RestService restService, ExceptionService exceptionService)
        {
            _RestService = restService;
            _ExceptionService = exceptionService;

            _PfadList = new List<RestService.PfadUeberwachungItem>();
            _FileCreatedList = new List<FileCreatedItem>();
        }

        /// <summary>
        /// Call it once to start the loop. The finally block calls it again, so passes repeat until
        /// the token is cancelled; at that point ClientShutdown runs and the chain ends.
        /// Cancellation is checked only here, so it takes effect at the start of the next pass. The
        /// async void recursive call runs synchronously only until its first pending await, which
        /// comes at the latest at the five-second delay.
        /// </summary>
        public async void CreateListCheckerTask(CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                _RestService.ClientShutdown();
                return;
            }

            try
            {
                // Pfade refreshen
                if (_LastPfadUeberwachungRefresh.Date != DateTime.Today)
                {
                    await RefreshPfad();
                    _LastPfadUeberwachungRefresh = DateTime.Now;
                }
            }
            catch (Exception ex)
            {
                _ExceptionService.LogException(ex);
                await _RestService.OnErrorAsync(ex);
            }

            try
            {
                await Task.Delay(5000);

                // create copy to be able to remove entries in checkList
                List<FileCreatedItem> checkList;
                lock (_FileCreatedList)
                {
                    // The snapshot lets items be removed during the loop. It also keeps watcher
                    // threads that add items from breaking the enumeration.
                    checkList = _FileCreatedList.ToList();
                }

                foreach (var item in checkList)
                {
                    // Besides a successful upload, a vanished file is the only way out of the
                    // queue. It is also the only way out for an item whose retry budget is used
                    // up.
                    if (!File.Exists(item.FilePath))
                    {
                        lock (_FileCreatedList)
                        {
                            _FileCreatedList.Remove(item);
                        }

                        continue;
                    }

                    // A dropped item is skipped until its file is gone.
                    if (item.ErrorCount > 6)
                        continue;

                    try
                    {
                        // Write-Time checken
                        DateTime lastWriteTime = File.GetLastWriteTime(item.FilePath);
                        // A file written 3 s ago is left for a later pass, about five seconds on.
                        // Writes that are still running keep moving the time forward.
                        if ((DateTime.Now - lastWriteTime).TotalSeconds < 10)
                        {
                            continue;
                        }

                        // The order is upload, then register the link, then delete. If any step
                        // throws, the file stays queued and the whole sequence runs again on the
                        // next attempt, including any steps that had already succeeded.
                        var dmsLink = await _RestService.UploadAsync(item.FilePath);

                        await _RestService.AddPfadUeberwachungDataAsync(item.IdPfadUeberwachung, dmsLink, Path.GetFileName(item.FilePath));

                        File.Delete(item.FilePath);

                        lock (_FileCreatedList)
                        {
                            _FileCreatedList.Remove(item);
                        }
                    }
                    catch (Exception ex)
                    {
                        _ExceptionService.LogException(ex);
                        // Retry budget: six failures are retried; the seventh drops the item and
                        // reports it to the server. It stays listed, so the rescan does not queue
                        // the file again with a new budget.
                        item.ErrorCount++;
                        if (item.ErrorCount > 6)
                        {
                            await _RestService.OnErrorAsync(ex);
                        }
                    }
                }

                // Files already queued are skipped in AddCreatedFile, so this adds only the files
                // the watchers did not report.
                CheckMissingFiles();
            }
            catch (Exception ex)
            {
                _ExceptionService.LogException(ex);
                await _RestService.OnErrorAsync(ex);
            }
            finally
            {
                // Runs after both success and failure, which keeps the loop alive.
                CreateListCheckerTask(cancellationToken);
            }
        }

        private async Task RefreshPfad()
        {
            var pfadList = await _RestService.GetPfadUeberwachungListAsync();

            // Starts with every current entry. Each entry the new list matches is taken out, which
            // leaves exactly the entries to dispose of below.
            var disposeList = _PfadList.ToList();

            // neue bzw. geänderte Pfade anlegen bzw. updaten
            foreach (var pfad in pfadList)
            {
                // A missing folder is reported on every refresh. If it was watched before, it is
                // never matched, so its old watcher is disposed below.
                if (!Directory.Exists(pfad.PfadUeberwachung))
                {
                    var exception = new InvalidOperationException("Pfad " + pfad.PfadUeberwachung + " existiert nicht");
                    _ExceptionService.LogException(exception);
                    await _RestService.OnErrorAsync(exception);

                    continue;
                }

                // A match needs the Id, the extension text and the folder to be equal. Changing
                // any of them on the server replaces the watcher, and the new server object
                // becomes the entry.
                var item = disposeList.FirstOrDefault(c => c.Id == pfad.Id && c.DateiExtension == pfad.DateiExtension && c.PfadUeberwachung == pfad.PfadUeberwachung);

                if (item != null)
                {
                    disposeList.Remove(item);
                    continue;
                }

                if (string.IsNullOrEmpty(pfad.DateiExtension))
                {
                    pfad.ExtensionList = new List<string>();
                }
                else
                {
                    // For example, " PDF, tif,,pdf" is trimmed and lowered to pdf, tif, "", pdf.
                    // Distinct leaves pdf, tif, "", the empty one is dropped, and the result is
                    // .pdf and .tif. An empty list accepts every file.
                    pfad.ExtensionList = pfad.DateiExtension.Split(',').Select(c => c.Trim().ToLower()).Distinct().Where(c => !string.IsNullOrEmpty(c)).Select(c => "." + c).ToList();
                }

                // This watches only the folder itself; subdirectories are not included by default.
                pfad.Watcher = new FileSystemWatcher(pfad.PfadUeberwachung, "*.*");
                pfad.Watcher.Created += (s, a) =>
                {
                    // FileSystemWatcher raises this on a thread-pool thread, which is why
                    // AddCreatedFile takes the lock.
                    AddCreatedFile(pfad, a.FullPath);
                };
                pfad.Watcher.EnableRaisingEvents = true;

                _PfadList.Add(pfad);
            }

            // nicht mehr gelistete Pfade

            foreach (var item in disposeList)
            {
                item.Watcher.EnableRaisingEvents = false;
                item.Watcher.Dispose();
                _PfadList.Remove(item);
            }
        }

        /// <summary>
        /// Manche Watcher verlieren trotz Bufferdefinition Dateien, dieser letzte Check
        /// holt diese in regelmäßigen Abständen wieder rein.
        /// </summary>
        private void CheckMissingFiles()
        {
            foreach (var pfad in _PfadList)
            {
                // Scans only the top folder, like the watcher does. If a folder was removed since
                // the refresh, this throws, and the loop's outer catch logs the error.
                var filePathList = Directory.GetFiles(pfad.PfadUeberwachung, "*.*", SearchOption.TopDirectoryOnly);
                foreach (var filePath in filePathList)
                {
                    AddCreatedFile(pfad, filePath);
                }
            }
        }

        /// <summary>
        /// Duplicates are detected by entry Id and exact path string. Two entries watching the same
        /// folder therefore queue a file once each: the first one to succeed deletes the file, and
        /// the other drops it as vanished.
        /// </summary>
        private void AddCreatedFile(RestService.PfadUeberwachungItem pfad, string fullPath)
        {
            lock (_FileCreatedList)
            {
                var exists = _FileCreatedList.Any(c => c.IdPfadUeberwachung == pfad.Id && c.FilePath == fullPath);
                if (exists)
                    return;

                // Path.GetExtension keeps the dot, so "scan.PDF" becomes ".pdf" and matches the
                // list built in RefreshPfad.
                var validFileType = !pfad.ExtensionList.Any() || pfad.ExtensionList.Contains(Path.GetExtension(fullPath).ToLower());
                if (!validFileType)
                    return;

                _FileCreatedList.Add(new FileCreatedItem(pfad.Id, fullPath));
            }
        }

        /// <summary>
        /// A queue entry. ErrorCount counts its failed upload attempts.
        /// </summary>
        private class FileCreatedItem
        {
            public FileCreatedItem(int idPfadUeberwachung, string filePath)
            {
                IdPfadUeberwachung = idPfadUeberwachung;
                FilePath = filePath;
            }

            public int IdPfadUeberwachung { get; private set; }

            public string FilePath { get; private set; }

            public int ErrorCount { get; set; }
        }
    }
}
