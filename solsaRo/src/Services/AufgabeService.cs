/*
 * Runs the server's "aufgabe" jobs: HandleTaskAsync passes a callback to TaskRunService.Run, which
 * calls it with AufgabeItem values. The callback switches on ItemTyp to print a PDF, report
 * printers and trays, upload a file whose link is reported back, or let RestService export a file.
 * After each job, whether it worked or failed, the server is told it is done; a failure is also
 * logged, shown when a dialog service was given and sent as a task error. Errors outside the
 * per-job handling are logged and sent through OnErrorAsync.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Aspose.Pdf.Facades;
using veldatroClientBase.Interfaces;
using veldatroClientBase.Services;

namespace solsaRo.Services
{
    /// <summary>
    /// Handles the "aufgabe" tasks: printing a document, reporting the printers, importing and
    /// exporting a file.
    /// </summary>
    public class AufgabeService : ITaskHandler
    {
        private readonly RestService _RestService;
        private readonly ExceptionService _ExceptionService;
        private readonly TempService _TempService;
        private readonly TaskRunService _TaskRunService;
        /// <summary>
        /// Optional: when null, a failed job is still logged and reported but nothing is shown.
        /// </summary>
        private readonly IExceptionDialogService _ExceptionDialogService;

        #region Constructors
        public AufgabeService(RestService restService, ExceptionService exceptionService, TempService tempService,
            TaskRunService taskRunService, IExceptionDialogService exceptionDialogService = null)
        {
            _RestService = restService;
            _ExceptionService = exceptionService;
            _TempService = tempService;
            _TaskRunService = taskRunService;
            _ExceptionDialogService = exceptionDialogService;
        }
        #endregion

        /// <summary>
        /// The same string goes to TaskTyp-based calls on RestService and TaskRunService, so
        /// results are filed under this task type.
        /// </summary>
        public string TaskTyp => "aufgabe";

        public async Task HandleTaskAsync(int id)
        {
            try
            {
                // Job errors are caught inside the callback, so the outer catch only sees
                // exceptions that escape Run itself or the calls in the inner catch.
                await _TaskRunService.Run<AufgabeItem>(TaskTyp, id,
                    async item =>
                    {
                        // A failure in one job is logged, shown and reported to the server, and
                        // the job is still marked done, so it will not be delivered again.
                        try
                        {
                            // An ItemTyp outside 1 to 4 matches no case, does nothing and is still
                            // marked done below.
                            switch (item.ItemTyp)
                            {
                                case ClientAppAufgabeTyp.DateiDruck:
                                    await DoDateiDruck(item);
                                    break;
                                case ClientAppAufgabeTyp.DruckerEval:
                                    await DoDruckerEval(item);
                                    break;
                                case ClientAppAufgabeTyp.DateiImport:
                                    await DoDateiImport(item);
                                    break;
                                case ClientAppAufgabeTyp.DateiExport:
                                    // Export has no local step here: RestService is given the job
                                    // id and the DateiAufgabe path.
                                    await _RestService.AufgabeDateiExport(item.Id, item.DateiAufgabe);
                                    break;
                            }

                            // If this call throws, the catch below reports an error and calls
                            // OnTaskDoneAsync a second time.
                            await _RestService.OnTaskDoneAsync(TaskTyp, item.Id);
                        }
                        catch (Exception ex)
                        {
                            _ExceptionService.LogException(ex);
                            _ExceptionDialogService?.ShowDialog(ex, false);
                            await _RestService.OnTaskErrorAsync(TaskTyp, item.Id, ex);
                            // Exceptions from OnTaskErrorAsync or this call are not caught inside
                            // the callback.
                            await _RestService.OnTaskDoneAsync(TaskTyp, item.Id);
                        }
                    }
                );
            }
            catch (Exception ex)
            {
                _ExceptionService.LogException(ex);
                await _RestService.OnErrorAsync(ex);
            }
        }

        /// <summary>
        /// Prints the task's PDF on the named printer and tray; a tray the printer lacks leaves its
        /// default. An open page bound runs to the document's start or end.
        /// </summary>
        public async Task DoDateiDruck(AufgabeItem item)
        {
            // An empty download counts as a missing document and ends the job with an exception,
            // which the per-job catch reports.
            byte[] fileData = await _RestService.DownloadAsync(TaskTyp, item.Id, item.TestDateiname);
            if (fileData.Length == 0)
                throw new InvalidOperationException("Dokument der Aufgabe " + item.Id + " nicht gefunden");

            // For job 11 the name passed is "Aufgabe11.pdf"; the whole file is written before
            // printing and is not deleted here.
            string tempFile = _TempService.GetTempFileName("Aufgabe" + item.Id + ".pdf");
            File.WriteAllBytes(tempFile, fileData);

            var printerSettings = new PrinterSettings() { PrinterName = item.DruckerName };
            // Without a value the printer's default copy count stays.
            if (item.AnzahlKopien.HasValue)
                printerSettings.Copies = item.AnzahlKopien.Value;
            // Example: Von 2 and Bis null give pages 2 to int.MaxValue, that is, to the end; Von
            // null and Bis 3 give pages 1 to 3. With neither set, PrintRange keeps its default.
            if (item.DruckenSeiteVon.HasValue || item.DruckenSeiteBis.HasValue)
            {
                printerSettings.PrintRange = PrintRange.SomePages;
                printerSettings.FromPage = item.DruckenSeiteVon ?? 1;
                printerSettings.ToPage = item.DruckenSeiteBis ?? int.MaxValue;
            }

            var pageSettings = new PageSettings(printerSettings);
            // Tray names are compared with ==, exact and case-sensitive; a null DruckerSchacht
            // matches no tray.
            var paperSource = printerSettings.PaperSources.Cast<PaperSource>().FirstOrDefault(c => c.SourceName == item.DruckerSchacht);
            if (paperSource != null)
                pageSettings.PaperSource = paperSource;

            // Closing in finally releases the bound file even when binding or printing throws.
            var pdfViewer = new PdfViewer();
            try
            {
                pdfViewer.BindPdf(tempFile);
                pdfViewer.PrintDocumentWithSettings(pageSettings, printerSettings);
            }
            finally
            {
                pdfViewer.Close();
            }
        }

        /// <summary>
        /// Reports each installed printer with each of its trays, or once without a tray.
        /// </summary>
        private async Task DoDruckerEval(AufgabeItem item)
        {
            var druckerList = new List<RestService.DruckerItem>();
            foreach (string drucker in PrinterSettings.InstalledPrinters)
            {
                // A fresh PrinterSettings per printer name is used only to read that printer's
                // paper sources.
                var schachtList = new PrinterSettings() { PrinterName = drucker }.PaperSources.Cast<PaperSource>().Select(c => c.SourceName).ToList();
                // Example: a printer without trays gives one entry with a null DruckerSchacht; one
                // with trays "Fach 1" and "Fach 2" gives two entries and no trayless one.
                if (!schachtList.Any())
                    druckerList.Add(new RestService.DruckerItem() { DruckerName = drucker });

                druckerList.AddRange(schachtList.Select(c => new RestService.DruckerItem() { DruckerName = drucker, DruckerSchacht = c }));
            }

            await _RestService.AufgabeDruckerEval(item.Id, druckerList);
        }

        private async Task DoDateiImport(AufgabeItem item)
        {
            // The upload comes first, and its returned link is what the import call reports, so a
            // failed upload sends no import message.
            var dmsLink = await _RestService.UploadAsync(item.DateiAufgabe);
            await _RestService.AufgabeDateiImport(item.Id, dmsLink);
        }

        #region Nested
        /// <summary>
        /// The numbers are the ones the server sends in ItemTyp, so changing them breaks the
        /// dispatch in HandleTaskAsync.
        /// </summary>
        public enum ClientAppAufgabeTyp
        {
            DateiDruck = 1,
            DruckerEval = 2,
            DateiImport = 3,
            DateiExport = 4
        }

        /// <summary>
        /// Which fields matter depends on ItemTyp: printing reads the printer, tray, page, copy and
        /// TestDateiname fields; import and export read DateiAufgabe.
        /// </summary>
        public class AufgabeItem : ITaskItem
        {
            public int Id { get; set; }

            public ClientAppAufgabeTyp ItemTyp { get; set; }
            public string DruckerName { get; set; }
            public string DruckerSchacht { get; set; }
            public int? DruckenSeiteVon { get; set; }
            public int? DruckenSeiteBis { get; set; }
            public short? AnzahlKopien { get; set; }
            public string DateiAufgabe { get; set; }
            public string TestDateiname { get; set; }
        }
        #endregion
    }
}
