/*
 * Builds an appointment item from the form's fields and hands it to the OutlookService taken from
 * the injected task handlers. Both action buttons build the item through CreateOutlookItem, set
 * one flag (DoAnzeigen to create, DoSpeichern to send) and await DoTerminErstellenAsync.
 * Exceptions from that call go to the exception dialog service. The attachment path in tbAnlage is
 * set by the file picker and cleared by the remove button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using veldatroClientBase.Interfaces;
using solsaRo.Services;

namespace solsaRo {
	/// <summary>
	/// Testformular für das Erstellen eines Termins
	/// </summary>
	public partial class TestTerminForm : Form {
		private readonly OutlookService _OutlookService;
		private readonly IExceptionDialogService _ExceptionDialogService;

		/// <summary>
		/// Erstellt eine Instanz von TestTerminForm
		/// </summary>
		/// <param name="taskHandlers">TaskHandler-Liste</param>
		/// <param name="exceptionDialogService">Exception Dialog</param>
		public TestTerminForm(IEnumerable<ITaskHandler> taskHandlers, IExceptionDialogService exceptionDialogService) {
			this.InitializeComponent();

			// First() throws if no OutlookService is among the handlers, so the form cannot be
			// built without one.
			this._OutlookService = taskHandlers.OfType<OutlookService>().First();
			this._ExceptionDialogService = exceptionDialogService;
		}

		private OutlookService.OutlookItem CreateOutlookItem() {
			OutlookService.OutlookItem retval = new OutlookService.OutlookItem() {
				ItemTyp = OutlookService.ClientAppOutlookItemTyp.Termin,
				FeldAn = this.tbEmpfaenger.Text,
				FeldBetreff = this.tbBetreff.Text,
				FeldText = this.tbText.Text,
				FeldOrt = this.tbOrt.Text,
				BeginnDat = (this.dtpBeginnDat.Checked) ? this.dtpBeginnDat.Value : (DateTime?)null,
				EndeDat = (this.dtpEndeDat.Checked) ? this.dtpEndeDat.Value : (DateTime?)null,
				IsGanztags = this.cbGanztags.Checked,
				DownloadList = new List<OutlookService.DownloadItem>()
			};

			// Only a non-empty path adds an attachment: its file name becomes the label and its
			// full path the file to use.
			if (!string.IsNullOrEmpty(tbAnlage.Text)) {
				retval.DownloadList.Add(new OutlookService.DownloadItem() {
					DateiBezeichnung = System.IO.Path.GetFileName(this.tbAnlage.Text),
					TestDateiname = this.tbAnlage.Text
				});
			}

			return retval;
		}

		private void btnDateiAuswaehlen_Click(object sender, EventArgs e) {
			using (var dialog = new OpenFileDialog()) {
				dialog.Filter = "Alle Dateien|*.*";
				// With CheckFileExists the dialog accepts only existing files, so tbAnlage gets a
				// path that existed when it was chosen.
				dialog.CheckFileExists = true;
				dialog.Multiselect = false;
				if (dialog.ShowDialog() != DialogResult.OK) {
					return;
				}

				this.tbAnlage.Text = dialog.FileName;
			}
		}

		private void btnDateiEntfernen_Click(object sender, EventArgs e) {
			// A null Text leaves the box empty, so CreateOutlookItem adds no attachment.
			this.tbAnlage.Text = null;
		}

		private async void btnErstellen_Click(object sender, EventArgs e) {
			var item = this.CreateOutlookItem();
			if (item == null) {
				return;
			}
			// Sets the display flag on the item before it goes to the service.
			item.DoAnzeigen = true;

			try {
				await this._OutlookService.DoTerminErstellenAsync(item);
			} catch (Exception ex) {
				_ExceptionDialogService.ShowDialog(ex, true);
			}
		}

		private async void btnSenden_Click(object sender, EventArgs e) {
			var item = this.CreateOutlookItem();
			if (item == null) {
				return;
			}
			// Same flow as the create button, but sets the save flag instead of the display flag.
			item.DoSpeichern = true;

			try {
				await this._OutlookService.DoTerminErstellenAsync(item);
			}
			catch (Exception ex) {
				_ExceptionDialogService.ShowDialog(ex, true);
			}
		}
	}
}
