/*
 * Appends lines to XSPService.log in the application's base directory, each tagged with a
 * timestamp and a level. Every Debug and Error overload passes its text to the one private Write,
 * which serializes the appends through a shared lock.
 */
using System;
using System.IO;

namespace Mono.WebServer.XSP
{
    /// <summary>
    /// Журнал службы: строки с отметкой времени в XSPService.log рядом со службой.
    /// </summary>
    static class Logger
    {
        private static readonly object locker = new object();
        private static readonly string logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XSPService.log");

        public static void Debug(string message)
        {
            Write("DEBUG", message);
        }

        public static void Error(string message)
        {
            Write("ERROR", message);
        }

        public static void Error(string message, Exception ex)
        {
            Write("ERROR", message + " " + ex);
        }

        public static void Error(Exception ex)
        {
            Write("ERROR", ex.ToString());
        }

        private static void Write(string level, string message)
        {
            // The lock stops two threads of this process from appending at the same time, so each
            // entry lands as one whole line ending in a newline.
            lock (locker)
            {
                File.AppendAllText(logFile, String.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}", DateTime.Now, level, message, Environment.NewLine));
            }
        }
    }
}
