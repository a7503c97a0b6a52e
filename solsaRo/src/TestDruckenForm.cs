/*
 * Test dialog where the user picks a PDF, a printer, a tray, a page range and a copy count, then
 * hands a file-print task to the AufgabeService found among the injected task handlers. Choosing a
 * printer refills the tray list from that printer's paper sources. Printing builds an item from
 * the current control values, awaits the service, and shows any exception through the exception
 * dialog service.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using veldatroClientBase.Interfaces;
using solsaRo.Services;

namespace solsaRo
{
    public partial class TestDruckenForm : Form
    {
        private readonly IExceptionDialogService _ExceptionDialogService;
        private readonly AufgabeService _AufgabeService;

        public TestDruckenForm(IExceptionDialogService exceptionDialogService, IEnumerable<ITaskHandler> taskHandlers)
        {
            this.InitializeComponent();

            // First() throws if no AufgabeService is among the handlers, so the form cannot be
            // built without one.
            this._AufgabeService = taskHandlers.OfType<AufgabeService>().First();
            this._ExceptionDialogService = exceptionDialogService;

            this.cbDrucker.Items.AddRange(PrinterSettings.InstalledPrinters.OfType<string>().ToArray());
        }

        private AufgabeService.AufgabeItem CreateAufgabeItem()
        {
            // A value of 0 in a page or copy field maps to null, leaving that setting unset; e.g.
            // pages 0 to 3 send only DruckenSeiteBis = 3.
            return new AufgabeService.AufgabeItem()
            {
                ItemTyp = AufgabeService.ClientAppAufgabeTyp.DateiDruck,

                DruckerName = cbDrucker.Text,
                DruckerSchacht = cbSchacht.Text,

                DruckenSeiteVon = nudSeiteVon.Value == 0 ? null : (int?) Convert.ToInt32(nudSeiteVon.Value),
                DruckenSeiteBis = nudSeiteBis.Value == 0 ? null : (int?) Convert.ToInt32(nudSeiteBis.Value),

                AnzahlKopien = nudKopien.Value == 0 ? null : (short?) Convert.ToInt16(nudKopien.Value),

                DateiAufgabe = tbDokument.Text,

                TestDateiname = tbDokument.Text
            };
        }

        private void btnDateiAuswaehlen_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.Filter = "PDF-Dateien|*.pdf";
                dialog.CheckFileExists = true;
                dialog.Multiselect = false;
                // On cancel the previously chosen document stays in place.
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                tbDokument.Text = dialog.FileName;
            }
        }

        private void btnDateiEntfernen_Click(object sender, EventArgs e)
        {
            tbDokument.Text = null;
        }

        private void cbDrucker_TextChanged(object sender, EventArgs e)
        {
            // Clearing first keeps trays of a previously chosen printer from lingering when the
            // new name is unknown.
            cbSchacht.Items.Clear();
            cbSchacht.Text = null;

            // Typed text counts only if it exactly matches an installed printer name; otherwise
            // the tray list stays empty.
            string drucker = PrinterSettings.InstalledPrinters.OfType<string>().FirstOrDefault(c => c == cbDrucker.Text);

            if (string.IsNullOrEmpty(drucker))
                return;

            var printer = new PrinterSettings()
            {
                PrinterName = drucker
            };
            cbSchacht.Items.AddRange(printer.PaperSources.Cast<PaperSource>().Select(c => c.SourceName).ToArray());

        }

        /// <summary>
        /// async void handler: nothing else awaits it, so failures from DoDateiDruck must be caught
        /// here.
        /// </summary>
        private async void btnDrucken_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(tbDokument.Text))
            {
                MessageBox.Show("Bitte ein Dokument auswählen", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            AufgabeService.AufgabeItem item = CreateAufgabeItem();
            if (item == null)
                return;
            try
            {
                await this._AufgabeService.DoDateiDruck(item);
            }
            catch (Exception ex)
            {
                _ExceptionDialogService.ShowDialog(ex, true);
            }
        }
    }
}
