/*
 * Carries out Outlook jobs fetched through TaskRunService by turning each OutlookItem into a mail,
 * appointment or task in a local Outlook instance, after downloading its attachments from
 * RestService into temp files. Every item builder obtains the COM application through
 * GetApplication, which caches it in _Application, retries after COM failures and first applies
 * the network-prefix rule in CanConnectToOutlook. A builder that returns false because no
 * application is available leaves the item without a done report, while an exception marks it as
 * errored and then done. Body text goes through the Word editor when the inspector uses one,
 * otherwise through the Body or HTMLBody properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using veldatroClientBase.Interfaces;
using veldatroClientBase.Services;
using Microsoft.Office.Interop.Outlook;
using Action = System.Action;
using Exception = System.Exception;

namespace solsaRo.Services
{
	public class OutlookService : ITaskHandler
    {
	    private readonly RestService _RestService;
	    private readonly ExceptionService _ExceptionService;
	    private readonly TempService _TempService;
        private readonly TaskRunService _TaskRunService;
		private readonly IExceptionDialogService _ExceptionDialogService;
		private Application _Application;

		#region Constructors
        public OutlookService(RestService restService, ExceptionService exceptionService, TempService tempService,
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
		/// The same string selects the jobs in TaskRunService.Run and is passed to every
		/// RestService callback and download.
		/// </summary>
		public string TaskTyp => "outlook";

		/// <summary>
		/// Calls GetApplication with counter 10, so a COMException is not retried (the retry filter
		/// needs counter &lt; 10) and no client info is sent (that needs counter 0). A missing
		/// application or any exception yields "N/A".
		/// </summary>
		public string GetOutlookVersion()
		{
			try
			{
				var outlookApplication = GetApplication(10);
				if (outlookApplication == null)
					return "N/A";
				return outlookApplication.Version;
			}
			catch (Exception)
			{
				return "N/A";
			}
		}

		/// <summary>
		/// Failures of a single item are caught inside the lambda and never reach the outer catch,
		/// which only handles errors of the run itself and reports them through OnErrorAsync.
		/// </summary>
		public async Task HandleTaskAsync(int id)
		{
		    try
		    {
                await _TaskRunService.Run<OutlookItem>(TaskTyp, id,
                    async item =>
                    {
                        try     // einzelner Task
                        {
                            bool result = false;
                            // An ItemTyp outside the three cases leaves result false, so the item
                            // is not reported as done.
                            switch (item.ItemTyp)
                            {
                                case ClientAppOutlookItemTyp.Email:
                                    result = await DoMailErstellenAsync(item);
                                    break;
                                case ClientAppOutlookItemTyp.Termin:
                                    result = await DoTerminErstellenAsync(item);
                                    break;
                                case ClientAppOutlookItemTyp.Aufgabe:
                                    result = await DoAufgabeErstellenAsync(item);
                                    break;
                            }

                            if(result)
                                await _RestService.OnTaskDoneAsync(TaskTyp, item.Id);

                        }
                        catch (Exception ex)
                        {
                            _ExceptionService.LogException(ex);
                            _ExceptionDialogService?.ShowDialog(ex, false);
                            await _RestService.OnTaskErrorAsync(TaskTyp, item.Id, ex);
                            // A failed item is first reported as an error and then also marked
                            // done.
                            await _RestService.OnTaskDoneAsync(TaskTyp, item.Id);
                        }
                    }
                );


            }
            catch (Exception ex)    // allgemeiner Fehler
            {
                _ExceptionService.LogException(ex);
                await _RestService.OnErrorAsync(ex);
            }
        }

		/// <summary>
		/// Fills sender account, recipients, subject and flags, then attachments, then body, and
		/// finally sends or displays. Returns false only when GetApplication yields null.
		/// </summary>
		public async Task<bool> DoMailErstellenAsync(OutlookItem item)
		{
			Application application = GetApplication(0);
			if (application == null)
				return false;

			MailItem mailItem = application.CreateItem(OlItemType.olMailItem) as MailItem;

			if (!string.IsNullOrEmpty(item.Postfach))
			{
				Account account =
					(from Account c in application.Session.Accounts
						where ((Func<bool>)(() =>
						{
							try
							{
								if (c.SmtpAddress == null)
									return false;
								return c.SmtpAddress.ToLower() == item.Postfach.ToLower();
							}
							catch (System.Runtime.InteropServices.COMException)
							{
								return false;
							}
						}))()
						select c).FirstOrDefault();

				// The exception reaches HandleTaskAsync, which reports the item as errored and
				// done.
				if (account == null)
					throw new InvalidOperationException("Benutzer hat keinen Zugriff auf Account " + item.Postfach);

				mailItem.SendUsingAccount = account;
			}

			if (!string.IsNullOrEmpty(item.FeldVon))
				mailItem.SentOnBehalfOfName = item.FeldVon;

			mailItem.To = item.FeldAn;
			if (!string.IsNullOrEmpty(item.FeldCc))
				mailItem.CC = item.FeldCc;
			if (!string.IsNullOrEmpty(item.FeldBcc))
				mailItem.BCC = item.FeldBcc;
			mailItem.Subject = item.FeldBetreff;
			mailItem.Mileage = item.FeldReisekilometer;
			mailItem.OriginatorDeliveryReportRequested = item.DoUebermittlungsbestaetigungAnfordern;
			mailItem.ReadReceiptRequested = item.DoLesebestaetigungAnfordern;

			// The Add method is passed as a delegate so AppendDownloadsAsync works the same for
			// mails, tasks and appointments.
			await AppendDownloadsAsync(item.DownloadList, mailItem.Attachments.Add);

			// die Textzeile wird nach dem hinzufügen des ersten Anhangs platziert, da ansonsten die MailBody gelöscht wird

			Func<bool> isWordMail = delegate {
				if (item.DoDirektAusfuehren)
                    return false;

                Inspector inspector = mailItem.GetInspector;
                
                inspector.Activate();
                
                return inspector.IsWordMail();
			};

			if (isWordMail())
			{

                dynamic wordEditor = mailItem.GetInspector.WordEditor;
                wordEditor.Activate();
                // Range(0, 0) is an empty range at the very start of the document, so plain text
                // is inserted ahead of any existing content.
                dynamic range = wordEditor.Range(0, 0);
                if (item.IsHtml)
                {
                    // HTML is wrapped in html and body tags, written to a temp file and inserted
                    // with Selection.InsertFile. The finally block deletes the file even when
                    // every insert attempt fails.
                    string tempFile = System.IO.Path.GetTempFileName();
                    System.IO.File.WriteAllText(tempFile, "<html><body>" + item.FeldText + "</body></html>");
                    // Window.Selection.InsertFile saves the files with an extension .html
                    // if the filename does not end with HTML.
                    string tempFileHtml = tempFile + ".html";
                    System.IO.File.Move(tempFile, tempFileHtml);

	                try
	                {
		                // With retries 3 and delay 300, InsertFile runs at most three times with a
		                // 300 ms pause after the first and second failures. The third failure is
		                // rethrown.
		                await RetryOnExceptionAsync(delegate
		                {
			                wordEditor.Application.Selection.InsertFile(tempFileHtml, Attachment: false);
		                }, 3, 300);
	                }
	                finally
	                {
		                System.IO.File.Delete(tempFileHtml);
	                }
                }
                else
                {
                    range.Text = item.FeldText;
                }
            }
			else
            {
                if(item.IsHtml)
                    mailItem.HTMLBody = item.FeldText;
                else
                    mailItem.Body = item.FeldText;
            }
		    

            // If sending throws a COMException, the mail is displayed so it can be finished by
            // hand. The wrapping InvalidOperationException then makes HandleTaskAsync report the
            // item as errored and done.
            if (item.DoDirektAusfuehren)
            {
                try
                {
                    mailItem.Send();
                }
                catch (System.Runtime.InteropServices.COMException exception)
                {
                    mailItem.Display();
                    throw new InvalidOperationException("Versand nicht möglich. Vorschau wurde geöffnet", exception);
                }
            }
            else
            {
                mailItem.Display();
            }

            // Releases the COM reference once the mail has been sent or displayed.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(mailItem);

            return true;
        }

		/// <summary>
		/// Always ends by displaying the task with status not started. The DoDirektAusfuehren,
		/// DoAnzeigen and DoSpeichern flags are not read here.
		/// </summary>
		public async Task<bool> DoAufgabeErstellenAsync(OutlookItem item)
		{
			Application application = GetApplication(0);
			if (application == null)
				return false;

			TaskItem taskItem = application.CreateItem(OlItemType.olTaskItem) as TaskItem;
			taskItem.Subject = item.FeldBetreff;
			taskItem.Mileage = item.FeldReisekilometer;

			await AppendDownloadsAsync(item.DownloadList, taskItem.Attachments.Add);

			taskItem.GetInspector.Activate();

            // The Word check and editor come from ActiveInspector(), so they rely on the task's
            // inspector having just been activated.
            bool isWordMail = application.ActiveInspector().IsWordMail();
            
            if (isWordMail)
            {
                dynamic wordEditor = application.ActiveInspector().WordEditor;
                dynamic range = wordEditor.Range(0, 0);
                range.Text = item.FeldText;
            }
            else
            {
                taskItem.Body = item.FeldText;
            }

            taskItem.Status = OlTaskStatus.olTaskNotStarted;
			taskItem.Display();
			return true;
		}

		public async Task<bool> DoTerminErstellenAsync(OutlookItem item)
		{
			Application application = GetApplication(0);
			if (application == null)
				return false;

			AppointmentItem appointmentItem = application.CreateItem(OlItemType.olAppointmentItem) as AppointmentItem;
			appointmentItem.Subject = item.FeldBetreff;
			appointmentItem.Mileage = item.FeldReisekilometer;

			if (!string.IsNullOrEmpty(item.FeldAn))
			{
				appointmentItem.RequiredAttendees = item.FeldAn;
				appointmentItem.MeetingStatus = OlMeetingStatus.olMeeting;
			}

			// Begin and end are set only when present, so a null value keeps the time Outlook
			// assigned to the new item.
			if (item.BeginnDat.HasValue)
				appointmentItem.Start = item.BeginnDat.Value;
			if (item.EndeDat.HasValue)
				appointmentItem.End = item.EndeDat.Value;
			appointmentItem.AllDayEvent = item.IsGanztags;
			appointmentItem.Location = item.FeldOrt;

			await AppendDownloadsAsync(item.DownloadList, appointmentItem.Attachments.Add);

			appointmentItem.GetInspector.Activate();

            bool isWordMail = application.ActiveInspector().IsWordMail();
            
            if (isWordMail)
            {
                dynamic wordEditor = application.ActiveInspector().WordEditor;
                dynamic range = wordEditor.Range(0, 0);
                range.Text = item.FeldText;
            }
            else
            {
                appointmentItem.Body = item.FeldText;
            }

            // DoAnzeigen has priority over DoSpeichern, which sends a meeting and saves a plain
            // appointment. If neither is set, the appointment is neither shown nor stored.
            if (item.DoAnzeigen)
			{
				appointmentItem.Display();
			}
			else if (item.DoSpeichern)
			{
				// If Save or Send throws a COMException, the appointment is displayed and the
				// error is rethrown wrapped, as with mails.
				try
				{
				    if (string.IsNullOrEmpty(item.FeldAn))
				        appointmentItem.Save();
				    else
				        appointmentItem.Send();
				}
				catch (System.Runtime.InteropServices.COMException exception)
				{
                    appointmentItem.Display();
				    throw new InvalidOperationException("Versand nicht möglich. Vorschau wurde geöffnet", exception);
				}
			}

			return true;
		}

	    /// <summary>
	    /// Downloads each entry in list order, writes the bytes to a temp file named by TempService
	    /// from DateiBezeichnung, and attaches it at positions 1, 2, 3… with DateiBezeichnung as
	    /// the display name. An empty download result aborts the whole item with an exception, and
	    /// attachments added before it stay on the item.
	    /// </summary>
	    private async Task AppendDownloadsAsync(List<DownloadItem> downloadList, Func<object, object, object, object, Attachment> add)
	    {
		    int anhangIndex = 1;
		    foreach (var download in downloadList)
		    {
			    string tempFile = _TempService.GetTempFileName(download.DateiBezeichnung);
			    byte[] fileData = await _RestService.DownloadAsync(TaskTyp, download.Id, download.TestDateiname);

			    if (fileData.Length == 0)
				    throw new InvalidOperationException("Anhang " + download.DateiBezeichnung + " nicht gefunden");

			    System.IO.File.WriteAllBytes(tempFile, fileData);
			    add(tempFile, 0, anhangIndex++, download.DateiBezeichnung);
		    }
	    }

		/// <summary>
		/// Returns null when the network check fails. Otherwise it creates the instance from the
		/// COM class id if none is cached and reads Version to verify that the cached object still
		/// responds.
		/// </summary>
		private Application GetApplication(int counter = 0)
		{
			if (!CanConnectToOutlook())
				return null;
			bool isNewApplication = _Application == null;

			try
			{
				if (_Application == null)
					_Application = (Microsoft.Office.Interop.Outlook.Application)Activator.CreateInstance(System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
				string version = _Application.Version;
			}
			catch (InvalidCastException)
			{
				_Application = (Microsoft.Office.Interop.Outlook.Application)Activator.CreateInstance(System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
			}
			catch (System.Runtime.InteropServices.COMException) when (counter < 10)
			{
				_Application = null;
				System.Threading.Thread.Sleep(5000);
				return GetApplication(counter + 1);
			}

			// Client info is sent only when a counter-0 call created the instance without needing
			// a retry. Instances created inside retries never trigger it.
			if (counter == 0 && isNewApplication && _Application != null)
			{
				try
				{
					_RestService.UpdateClientInfoAsync(_Application.Version);
				}
				catch (Exception)
				{
				}
			}

			return _Application;
		}

		private bool CanConnectToOutlook()
		{
			if (string.IsNullOrEmpty(_RestService.CheckIpNetzwerkVorOutlookAktion))
				return true;

			var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
			foreach (var networkInterface in networkInterfaces)
			{
                var properties = networkInterface.GetIPProperties();
                foreach (var unicastAddress in properties.UnicastAddresses)
				{
					if (unicastAddress.Address.ToString().StartsWith(_RestService.CheckIpNetzwerkVorOutlookAktion))
						return true;
				}
			}

			return false;
		}

        /// <summary>
        /// retries counts total attempts, and the delay is awaited only between attempts. With the
        /// defaults (2, 0) the action runs at most twice with no pause, and with retries 0 it never
        /// runs.
        /// </summary>
        private async Task RetryOnExceptionAsync(Action action, int retries = 2, int delay = 0)
        {
	        int i = 0;
	        while (i < retries)
	        {
		        try
		        {
			        action();
			        break;
		        }
		        catch (Exception)
		        {
			        if (i + 1 == retries)
				        throw;

			        if (delay > 0)
				        await Task.Delay(delay);
		        }

		        i++;
	        }
        }

		#region Nested
		/// <summary>
		/// The numeric values are what ItemTyp carries. Any other value falls through the switch in
		/// HandleTaskAsync.
		/// </summary>
		public enum ClientAppOutlookItemTyp
        {
            Email = 1,
            Termin = 2,
            Aufgabe = 3
        }

        /// <summary>
        /// Job data for one Outlook item. FeldVon, FeldCc, FeldBcc, IsHtml, DoDirektAusfuehren and
        /// the two receipt flags are used only for mails. FeldOrt, the dates, IsGanztags,
        /// DoAnzeigen and DoSpeichern are used only for appointments.
        /// </summary>
        public class OutlookItem : ITaskItem
        {
            public int Id { get; set; }

            public ClientAppOutlookItemTyp ItemTyp { get; set; }
            public string Postfach { get; set; }
            public string FeldVon { get; set; }
            public string FeldAn { get; set; }
            public string FeldCc { get; set; }
            public string FeldBcc { get; set; }
            public string FeldBetreff { get; set; }
            public string FeldText { get; set; }
            public string FeldOrt { get; set; }
            public string FeldReisekilometer { get; set; }
            public DateTime? BeginnDat { get; set; }
            public DateTime? EndeDat { get; set; }
            public bool IsGanztags { get; set; }
            public int AnzAnhaenge { get; set; }
            public bool IsHtml { get; set; }

            public bool DoSpeichern { get; set; }
            public bool DoAnzeigen { get; set; }
            public bool DoDirektAusfuehren { get; set; }
            public bool DoUebermittlungsbestaetigungAnfordern { get; set; }
            public bool DoLesebestaetigungAnfordern { get; set; }

            public List<DownloadItem> DownloadList { get; set; }
        }

        /// <summary>
        /// Id and TestDateiname are passed to RestService.DownloadAsync. DateiBezeichnung names
        /// both the temp file and the attachment.
        /// </summary>
        public class DownloadItem
        {
            public int Id { get; set; }
            public string DateiBezeichnung { get; set; }
            public int SortNr { get; set; }
            public string TestDateiname { get; set; }
        }
        #endregion

    }
}
