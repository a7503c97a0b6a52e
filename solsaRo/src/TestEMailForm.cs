/*
 * Lets a user compose a test email with at most one attachment and hands it to the OutlookService
 * found among the registered task handlers. Both action buttons build the same OutlookItem from
 * the text boxes and differ only in DoDirektAusfuehren: false for Erstellen, true for Senden.
 * Errors from the service are shown in the exception dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using veldatroClientBase.Interfaces;
using solsaRo.Services;

namespace solsaRo {
	/// <summary>
	/// Testformular für das Erstellen einer E-Mail
	/// </summary>
	public partial class TestEMailForm : Form {
		private readonly OutlookService _OutlookService;
		private readonly IExceptionDialogService _ExceptionDialogService;

		/// <summary>
		/// Erstellt eine Instanz von TestEMailForm
		/// </summary>
		/// <param name="taskHandlers">TaskHandler-Liste</param>
		/// <param name="exceptionDialogService">Exception Dialog</param>
		public TestEMailForm(IEnumerable<ITaskHandler> taskHandlers, IExceptionDialogService exceptionDialogService) {
			this.InitializeComponent();

			// First throws if no OutlookService is among the handlers, so the form cannot be built
			// without one.
			this._OutlookService = taskHandlers.OfType<OutlookService>().First();
			this._ExceptionDialogService = exceptionDialogService;
		}

		private OutlookService.OutlookItem CreateOutlookItem() {
			OutlookService.OutlookItem retval = new OutlookService.OutlookItem() {
				ItemTyp = OutlookService.ClientAppOutlookItemTyp.Email,
				FeldAn = this.tbEmpfaenger.Text,
				FeldBetreff = this.tbBetreff.Text,
				FeldText = this.tbText.Text,
				DownloadList = new List<OutlookService.DownloadItem>()
			};

			// The attachment is listed under its bare file name, but the full path is kept for
			// loading.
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
				// CheckFileExists keeps the dialog from returning a name that does not exist; the
				// file is not checked again when the mail is built.
				dialog.CheckFileExists = true;
				dialog.Multiselect = false;
				if (dialog.ShowDialog() != DialogResult.OK) {
					return;
				}

				this.tbAnlage.Text = dialog.FileName;
			}
		}

		private void btnDateiEntfernen_Click(object sender, EventArgs e) {
			// Clearing the box makes CreateOutlookItem add no attachment.
			this.tbAnlage.Text = null;
		}

		private async void btnErstellen_Click(object sender, EventArgs e) {
			var item = this.CreateOutlookItem();
			item.DoDirektAusfuehren = false;

			try {
				await this._OutlookService.DoMailErstellenAsync(item);
			} catch (Exception ex) {
				// The handler is async void, so an exception not caught here would be raised on
				// the UI thread's synchronization context instead of being shown.
				_ExceptionDialogService.ShowDialog(ex, true);
			}
		}

		private async void btnSenden_Click(object sender, EventArgs e) {
			var item = this.CreateOutlookItem();
			item.DoDirektAusfuehren = true;

			try {
				await this._OutlookService.DoMailErstellenAsync(item);
			}
			catch (Exception ex) {
				_ExceptionDialogService.ShowDialog(ex, true);
			}
		}
	}
}
