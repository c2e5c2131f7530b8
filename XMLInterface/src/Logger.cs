/*
 * Routes the library's error messages to a log4net logger that the application can replace.
 */
using System;
using log4net;

namespace XMLInterface
{
    /// <summary>
    /// Журнал библиотеки; приложение передаёт ему свой логгер через Configure.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Defaults to a logger for this type, so errors raised before Configure are still logged.
        /// </summary>
        private static ILog _log = LogManager.GetLogger(typeof(Logger));

        public static void Configure(ILog log)
        {
            // A null argument keeps the current logger.
            if (log != null)
                _log = log;
        }

        public static void Error(string message)
        {
            _log.Error(message);
        }

        public static void Error(string message, Exception exception)
        {
            _log.Error(message, exception);
        }
    }
}
