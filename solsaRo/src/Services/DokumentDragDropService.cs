using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using veldatroClientBase.Interfaces;
using veldatroClientBase.Services;

namespace solsaRo.Services
{
    /// <summary>
    /// Uploads documents dropped on the drag and drop area. Only existing files count as
    /// documents; folders are left out.
    /// </summary>
    public class DokumentDragDropService
    {
        private readonly RestService _RestService;
        private readonly ExceptionService _ExceptionService;
        private readonly IExceptionDialogService _ExceptionDialogService;

        public DokumentDragDropService(RestService restService, ExceptionService exceptionService, IExceptionDialogService exceptionDialogService)
        {
            _RestService = restService;
            _ExceptionService = exceptionService;
            _ExceptionDialogService = exceptionDialogService;
        }

        public bool HasValidDokumente(DragEventArgs e)
        {
            return e.Data.GetDataPresent(DataFormats.FileDrop)
                && ((string[])e.Data.GetData(DataFormats.FileDrop)).Any(File.Exists);
        }

        /// <summary>
        /// Runs off the UI thread. A file that fails is logged, shown and reported, and the others
        /// still go.
        /// </summary>
        public void DoDokumenteVerarbeiten(DragEventArgs e)
        {
            var dokumentList = ((string[])e.Data.GetData(DataFormats.FileDrop)).Where(File.Exists).ToList();

            Task.Run(async () =>
            {
                foreach (var dokument in dokumentList)
                {
                    try
                    {
                        var dmsLink = await _RestService.UploadAsync(dokument);
                        _ExceptionService.LogInformation("Dokument " + dokument + " hochgeladen: " + dmsLink);
                    }
                    catch (Exception ex)
                    {
                        _ExceptionService.LogException(ex);
                        _ExceptionDialogService.ShowDialog(ex);
                        await _RestService.OnErrorAsync(ex);
                    }
                }
            });
        }
    }
}
