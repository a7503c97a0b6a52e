/*
 * Shows the stored server URL and client code for editing and, on OK, saves both values trimmed
 * and points the RestService obtained here at the new URL at once.
 */
using System;
using System.Windows.Forms;
using solsaRo.Managers.Einstellungen;
using solsaRo.Services;
using veldatroClientBase.Interfaces;
using veldatroClientBase.Services;

namespace solsaRo {
	/// <summary>
	/// Formular für die Server-URL und den Client-Code
	/// </summary>
	public partial class EinstellungForm : Form {
		private readonly EinstellungService _EinstellungService;
		private readonly RestService _RestService;

		public EinstellungForm() {
			this.InitializeComponent();

			// The service is resolved by its interface and then cast to EinstellungService, so
			// this throws if another implementation is registered.
			this._EinstellungService = (EinstellungService)Initialize.GetService<IEinstellungService>();
			this._RestService = Initialize.GetService<RestService>();

			var einstellung = this._EinstellungService.GetEinstellung();
			this.tbServerUrl.Text = einstellung.ServerUrl;
			this.tbClientCode.Text = einstellung.ClientCode;
		}

		private void btnOk_Click(object sender, EventArgs e) {
			var einstellung = new Einstellung() {
				ServerUrl = this.tbServerUrl.Text.Trim(),
				ClientCode = this.tbClientCode.Text.Trim()
			};

			this._EinstellungService.SetEinstellung(einstellung);
			// Setting the URL on the RestService as well means calls made after this use the new
			// value.
			this._RestService.ServerUrl = einstellung.ServerUrl;

			// Setting DialogResult closes the modal dialog with OK; Abbrechen returns Cancel
			// through its own DialogResult.
			this.DialogResult = DialogResult.OK;
		}
	}
}
