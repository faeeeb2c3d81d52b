using System;
using System.IO;

namespace ZENTEVEL.Utilities
{
    /// <summary>
    /// This class writes the application's error messages to the log file named by the LogFile setting (relative to the application's folder)
    /// </summary>
    public static class SystemMessaging
    {
        private static object _lockingObject = new object();

        /// <summary>
        /// This method appends a message and its exception to the log file
        /// </summary>
        public static void WriteToLog(string message, Exception ex)
        {
            try
            {
                string logFile = Utility.GetWebConfigVar("LogFile");
                if (!string.IsNullOrEmpty(logFile))
                {
                    lock (_lockingObject)
                    {
                        File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, logFile), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine + ex + Environment.NewLine);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
