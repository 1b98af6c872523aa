/*
 * Passes each log call on to one Logger, taken from Logger.GetInstance when the service is
 * created. Error, Info and Warning forward their arguments as they are, and LogError logs under
 * the short name of a type. The Format methods only route to Info, Error or Warning with the same
 * format string and arguments.
 */
using System;
using VgrSoft.Logging;

namespace GaldeDex.Services
{
    internal sealed class LogService : ILogService
    {
        public const string ServiceName = "LogService";

        /// <summary>
        /// Assigned by the field initializer, so it is fetched once per LogService instance.
        /// </summary>
        private readonly Logger _logger = Logger.GetInstance();
        int _errorCount;
        int _warningCount;
        readonly object _syncObj = new object();

        public void Error(Exception ex)
        {
            try
            {
                _logger.Error(ex);
            }
            catch (Exception)
            {
                throw;
            }

        }

        public void Error(string message, Exception ex)
        {
            try
            {
                _logger.Error(message, ex);
            }
            catch (Exception)
            {
                throw;
            }

        }

        public void Error(string message, params object[] args)
        {
            try
            {
                _logger.Error(message, args);
            }
            catch (Exception)
            {
                throw;
            }

        }

        public void Info(string message, params object[] args)
        {
            try
            {
                _logger.Info(message, args);
            }
            catch (Exception)
            {
                throw;
            }

        }

        public void Warning(string message, params object[] args)
        {
            try
            {
                _logger.Warning(message, args);
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Only source.Name is logged, so a type in any namespace appears as its bare name, e.g.
        /// LogService. A null source throws NullReferenceException before anything is written.
        /// </summary>
        public void LogError(Type source, Exception ex)
        {
            try
            {
                _logger.Error(source.Name, ex);
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Same as InfoFormat; both go through Info.
        /// </summary>
        public void LogInfoFormat(string format, params object[] args)
        {
            Info(format, args);
        }

        /// <summary>
        /// args is passed as the array itself, so the call binds to Error(string, params object[])
        /// rather than Error(string, Exception).
        /// </summary>
        public void ErrorFormat(string format, params object[] args)
        {
            Error(format, args);
        }

        public void InfoFormat(string format, params object[] args)
        {
            Info(format, args);
        }

        public void WarnFormat(string format, params object[] args)
        {
            Warning(format, args);
        }

        string GetExceptionMessage(Exception ex)
        {
            try
            {
                var inner = ex.InnerException;
                return
                   inner != null
                       ? ex.Message + Environment.NewLine + GetExceptionMessage(inner)
                       : ex.Message;
            }
            catch (Exception)
            {
                throw;
            }

        }
    }
}
