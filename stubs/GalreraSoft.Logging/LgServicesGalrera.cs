// Stand-in for the GalreraSoft logging entry GaldeDex calls (LogManager.CreateLogger, CurrentLogger.WriteInfo): named loggers that write through VgrSoft.Logging's Logger to the same log file.
using VgrSoft.Logging;

namespace GalreraSoft.Logging
{
    /// <summary>Entry point of the logging services.</summary>
    public static class LgServicesGalrera
    {
        /// <summary>Creates named loggers; the one created last is the current one.</summary>
        public static class LogManager
        {
            private static volatile NamedLogger _current = new NamedLogger("GaldeDex");

            public static NamedLogger CurrentLogger
            {
                get { return _current; }
            }

            public static NamedLogger CreateLogger(string name)
            {
                var logger = new NamedLogger(name);
                _current = logger;
                return logger;
            }
        }
    }

    /// <summary>A logger whose entries carry its name.</summary>
    public sealed class NamedLogger
    {
        private readonly string name;

        public NamedLogger(string name)
        {
            this.name = name ?? string.Empty;
        }

        public void WriteInfo(string message)
        {
            Logger.GetInstance().Info("[" + name + "] " + message);
        }
    }
}
