using System;

namespace GaldeDex.Services
{
    /// <summary>
    /// Логгирует информацию
    /// </summary>
    public interface ILogService
    {
        /// <summary>
        /// Записать сообщение об ошибке в лог
        /// </summary>
        /// <param name="ex">Исключение для вывода</param>
        void Error(Exception ex);

        /// <summary>
        /// Записать сообщение об ошибке в лог
        /// </summary>
        /// <param name="message">Сообщение об ошибке</param>
        /// <param name="exception">Исключение, с которым должно быть записано сообщение</param>
        void Error(string message, Exception exception);

        /// <summary>
        /// Записать сообщение об ошибке в лог
        /// </summary>
        /// <param name="message">Сообщение об ошибке</param>
        /// <param name="args">Аргументы для сообщения об ошибке</param>
        void Error(string message, params object[] args);

        void Info(string message, params object[] args);

        void Warning(string message, params object[] args);

        /// <summary>
        /// Записать ошибку в лог с типом, в котором она возникла
        /// </summary>
        void LogError(Type source, Exception exception);

        void LogInfoFormat(string format, params object[] args);

        void ErrorFormat(string format, params object[] args);

        void InfoFormat(string format, params object[] args);

        void WarnFormat(string format, params object[] args);
    }
}
