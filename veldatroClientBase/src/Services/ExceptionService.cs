/*
 * Turns exceptions into readable text and appends that text, or plain info text, to daily files in
 * a logs folder under the program's base directory. GetFormattedExceptionText walks the chain of
 * inner exceptions and expands aggregate, type-load, file-load and external exceptions.
 * LogException stamps this text with the current time. It and LogInformation get their folder from
 * GetLogDirectory, which creates the folder when it is missing. Both writers share one static
 * lock, so their appends never overlap.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace veldatroClientBase.Services
{
    public class ExceptionService
    {
        // File.AppendAllText refuses a file that another thread holds open, so the threads of
        // this program write the logs one after another.
        private static readonly object _LogSync = new object();

        public ExceptionService()
        {
        }

        /// <summary>
        /// Returns null for null input. Each exception in the chain gets a header, its message, its
        /// stack trace and an end marker, outermost first. For example, an IOException wrapping a
        /// FileNotFoundException yields two blocks.
        /// </summary>
        public string GetFormattedExceptionText(Exception exception)
        {
            if (exception == null)
                return null;

            var result = string.Empty;

            while (exception != null)
            {
                result += "*** " + exception.GetType().FullName + " ***\r\n\r\n";

                if (!string.IsNullOrEmpty(exception.Message))
                    result += "Message: " + exception.Message + "\r\n";

                if (!string.IsNullOrEmpty(exception.StackTrace))
                    result += "StackTrace: " + exception.StackTrace + "\r\n";

                // Flatten unwraps nested aggregates, and each inner exception is formatted
                // recursively. Setting exception to null then ends the loop, so no end marker is
                // written for the aggregate itself, and its InnerException is not walked a second
                // time.
                if (exception is AggregateException aggregateException)
                {
                    foreach (var innerException in aggregateException.Flatten().InnerExceptions)
                    {
                        result += GetFormattedExceptionText(innerException);
                    }

                    exception = null;
                }
                else
                {
                    // StackTrace des ReflectionTypeLoadException ausgeben
                    if (exception is ReflectionTypeLoadException reflectionTypeLoadException)
                    {
                        result += "Types:\r\n";
                        foreach (var type in reflectionTypeLoadException.Types)
                        {
                            // Types holds null for each type that failed to load, and these print
                            // as empty lines.
                            result += (type != null ? type.FullName : null) + "\r\n";
                        }

                        foreach (var loaderException in reflectionTypeLoadException.LoaderExceptions)
                        {
                            // Each loader exception is formatted with its own blocks, inside the
                            // outer exception's text and before its end marker.
                            result += GetFormattedExceptionText(loaderException);
                        }
                    }

                    // Filename und FusionLog des FileLoadException ausgeben
                    if (exception is FileLoadException fileLoadException)
                    {
                        result += "FileName: " + fileLoadException.FileName + "\r\n";
                        result += "FusionLog: " + fileLoadException.FusionLog + "\r\n";
                    }

                    // ErrorCode des ExternalException ausgeben
                    if (exception is ExternalException externalException)
                    {
                        result += string.Format("External-Exception-Error-Code: {0}\r\n", externalException.ErrorCode);
                    }

                    // Nächste Inner-Exception Prüfen
                    result += "\r\n*** Exception-End ***\r\n\r\n";
                    exception = exception.InnerException;
                }
            }

            return result;
        }

        /// <summary>
        /// Called before every write, so a deleted logs folder is created again on the next entry.
        /// </summary>
        public string GetLogDirectory()
        {
            var directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs");
            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);
            return directory;
        }

        public void LogException(Exception exception)
        {
            if (exception == null)
                return;

            var sb = new StringBuilder();
            sb.AppendLine(string.Format("{0:g}", DateTime.Now));
            sb.AppendLine(GetFormattedExceptionText(exception));
            sb.AppendLine("");
            sb.AppendLine("");

            // read and write the errorlog
            var errorLogFile = Path.Combine(GetLogDirectory(), string.Format("error_{0:yyyyMMdd}.txt", DateTime.Today));
            lock (_LogSync)
                File.AppendAllText(errorLogFile, sb.ToString());
        }

        /// <summary>
        /// Unlike LogException, this does not filter null. AppendLine(null) writes just a line
        /// break, so the entry holds only the timestamp.
        /// </summary>
        public void LogInformation(string text)
        {
            var infoLogFile = Path.Combine(GetLogDirectory(), string.Format("info_{0:yyyyMMdd}.txt", DateTime.Today));

            var sb = new StringBuilder();
            sb.AppendLine(string.Format("{0:g}", DateTime.Now));
            sb.AppendLine(text);
            sb.AppendLine("");
            sb.AppendLine("");

            lock (_LogSync)
                File.AppendAllText(infoLogFile, sb.ToString());
        }
    }
}
