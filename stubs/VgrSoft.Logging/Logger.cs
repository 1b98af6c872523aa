// Stand-in for the VgrSoft logger GaldeDex calls (Logger, LogClient): a small working logger that appends one line per entry to the program's log file.
using System;
using System.Globalization;
using System.IO;

namespace VgrSoft.Logging
{
    /// <summary>The shared logger; each entry is one line "time level message" appended to the program's log file.</summary>
    public sealed class Logger
    {
        private static readonly Logger _instance = new Logger();
        private static readonly object _sync = new object();
        // Beside the program's own data, not in the temp folder that opening a document empties.
        private static readonly string _logFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GaldeDex", "GaldeDex.log");

        private Logger()
        {
        }

        public static Logger GetInstance()
        {
            return _instance;
        }

        public void Error(Exception ex)
        {
            Write("ERROR", ex == null ? string.Empty : ex.ToString());
        }

        public void Error(string message, Exception ex)
        {
            Write("ERROR", ex == null ? message : message + Environment.NewLine + ex);
        }

        public void Error(string message, params object[] args)
        {
            Write("ERROR", Format(message, args));
        }

        public void Info(string message, params object[] args)
        {
            Write("INFO", Format(message, args));
        }

        public void Warning(string message, params object[] args)
        {
            Write("WARN", Format(message, args));
        }

        /// <summary>Fills the placeholders when arguments are given; a message that does not fit them is kept with the arguments appended.</summary>
        private static string Format(string message, object[] args)
        {
            if (message == null)
                message = string.Empty;
            if (args == null || args.Length == 0)
                return message;
            try
            {
                return string.Format(CultureInfo.CurrentCulture, message, args);
            }
            catch (FormatException)
            {
                return message + " " + string.Join(", ", args);
            }
        }

        /// <summary>Appends one entry; a log file that cannot be written does not stop the program.</summary>
        private static void Write(string level, string message)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)
                + " " + level + " " + message + Environment.NewLine;
            lock (_sync)
            {
                try
                {
                    string folder = Path.GetDirectoryName(Path.GetFullPath(_logFile));
                    if (!string.IsNullOrEmpty(folder))
                        Directory.CreateDirectory(folder);
                    File.AppendAllText(_logFile, line);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }

    /// <summary>Short static form used by the data layer; forwards to <see cref="Logger"/>.</summary>
    public static class LogClient
    {
        public static void Error(Exception ex)
        {
            Logger.GetInstance().Error(ex);
        }

        public static void Warn(string message)
        {
            Logger.GetInstance().Warning(message);
        }
    }

}
