// Stand-in for Microsoft.Office.Interop.Outlook, which no registry serves. Outlook is a host
// program that these machines lack: this holds only the interfaces and enums, with only the
// members that OutlookService uses, and nothing implements them.
using System;
using System.Collections;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Holds three values; the Outlook enum also has others, such as olContactItem = 2, which is
    /// why 2 is skipped here.
    /// </summary>
    public enum OlItemType
    {
        olMailItem = 0,
        olAppointmentItem = 1,
        olTaskItem = 3
    }

    public enum OlTaskStatus
    {
        olTaskNotStarted = 0
    }

    public enum OlMeetingStatus
    {
        olMeeting = 1
    }

    public interface Application
    {
        string Version { get; }
        NameSpace Session { get; }
        object CreateItem(OlItemType itemType);
        Inspector ActiveInspector();
    }

    public interface NameSpace
    {
        Accounts Accounts { get; }
    }

    public interface Accounts : IEnumerable
    {
    }

    public interface Account
    {
        string SmtpAddress { get; }
    }

    /// <summary>
    /// Has no members here, unlike Outlook's Attachment, which offers DisplayName, FileName and
    /// SaveAsFile.
    /// </summary>
    public interface Attachment
    {
    }

    public interface Attachments
    {
        Attachment Add(object Source, object Type, object Position, object DisplayName);
    }

    public interface Inspector
    {
        object WordEditor { get; }
        void Activate();
        bool IsWordMail();
    }

    public interface MailItem
    {
        Account SendUsingAccount { get; set; }
        string SentOnBehalfOfName { get; set; }
        string To { get; set; }
        string CC { get; set; }
        string BCC { get; set; }
        string Subject { get; set; }
        string Mileage { get; set; }
        bool OriginatorDeliveryReportRequested { get; set; }
        bool ReadReceiptRequested { get; set; }
        Attachments Attachments { get; }
        Inspector GetInspector { get; }
        string HTMLBody { get; set; }
        string Body { get; set; }
        void Send();
        void Display();
    }

    public interface TaskItem
    {
        string Subject { get; set; }
        string Mileage { get; set; }
        Attachments Attachments { get; }
        Inspector GetInspector { get; }
        string Body { get; set; }
        OlTaskStatus Status { get; set; }
        void Display();
    }

    public interface AppointmentItem
    {
        string Subject { get; set; }
        string Mileage { get; set; }
        string RequiredAttendees { get; set; }
        OlMeetingStatus MeetingStatus { get; set; }
        DateTime Start { get; set; }
        DateTime End { get; set; }
        bool AllDayEvent { get; set; }
        string Location { get; set; }
        Attachments Attachments { get; }
        Inspector GetInspector { get; }
        string Body { get; set; }
        void Send();
        void Save();
        void Display();
    }
}
