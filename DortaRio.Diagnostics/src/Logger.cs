/*
 * Writes timestamped text lines to a per-day log file, and writes exception reports to one file
 * per exception, in a directory held as static state. The static constructor picks a default
 * directory. LoggingEnabled gates only LogInfo, while LogException, DebugLog and Log write
 * unconditionally. All writes funnel through Log(message, filePath, methodName), which creates the
 * directory and appends.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace DortaRio.Diagnostics
{
    public class Logger
    {
        #region private members...
        /// <summary>
        /// Ends with a backslash when set by the static constructor, but the setter does not
        /// enforce this; file names are concatenated directly onto this value.
        /// </summary>
        private static string _LogDirectory;
        private static bool _LoggingEnabled;
        #endregion

        static Logger()
        {
            _LogDirectory = String.Empty;
            _LoggingEnabled = false;

            string appPath = System.Environment.CurrentDirectory;
            // GetDirectoryName of the working directory yields its parent. For example, C:\App\bin
            // becomes C:\App, and then C:\App\ after the separator check.
            _LogDirectory = Path.GetDirectoryName(appPath);
            if (!_LogDirectory.EndsWith("\\"))
                _LogDirectory += "\\";
        }

        #region public members...
        private Logger()
        { }

        #region public properties

        public static string LogDirectory
        {
            set { _LogDirectory = value; }
            get { return _LogDirectory; }
        }

        public static bool LoggingEnabled
        {
            set { _LoggingEnabled = value; }
            get { return _LoggingEnabled; }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Gets the fully qualified path of the current log file.
        /// </summary>
        /// <returns></returns>
        public static string GetLogFileName()
        {
            // Month and day are not zero-padded; the name changes each calendar day, so all
            // messages of one day share one file.
            string retVal = string.Format("{0}SayItSafe_{1}_{2}_{3}.log",
                                            _LogDirectory,
                                            DateTime.Now.Year.ToString(),
                                            DateTime.Now.Month.ToString(),
                                            DateTime.Now.Day.ToString());

            return retVal;
        }

        /// <summary>
        /// Logs the specified message if logging is enabled through the LoggingEnabled property.
        /// </summary>
        /// <param name="message"></param>
        public static void LogInfo(string message)
        {
            try
            {
                string filePath = GetLogFileName();
                // Frame 1 is the method that called LogInfo, so its name, not LogInfo, is written
                // into the entry.
                StackFrame stackFrame = new StackFrame(1, false);

                if (LoggingEnabled)
                    Log(message, filePath, stackFrame.GetMethod().Name);
            }
            catch (Exception ex)
            {
                // Failures while logging are shown to the user rather than thrown back to the
                // caller.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        public static void LogException(Exception ex)
        {
            // A new GUID per call gives each exception its own file; this path ignores
            // LoggingEnabled.
            string filePath = LogDirectory + "EX_" + Guid.NewGuid().ToString() + ".AppException";
            string errorSummary = string.Format("{0}{1}{2}{1}{3}{1}",
                                    ex.Message,
                                    Environment.NewLine,
                                    ex.Source,
                                    ex.StackTrace);

            Log(errorSummary, filePath, "");
        }

        /// <summary>
        /// Calls to this method are removed at compile time unless the SUPPORT symbol is defined
        /// where they are made.
        /// </summary>
        [Conditional("SUPPORT")]
        public static void DebugLog(string message)
        {
            Log(message);
        }
        #endregion
        #endregion

        #region private methods

        /// <summary>
        /// Logs the message to the specified file path.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="filePath"></param>
        /// <param name="methodName"></param>
        public static void Log(string message, string filePath,  string methodName)
        {
            // if the directory doesn't exist - create it.
            string directoryName = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(directoryName))
                Directory.CreateDirectory(directoryName);
        
            // The true argument appends to an existing file or creates it; each entry reads
            // timestamp|method::message.
            using (StreamWriter writer = new StreamWriter(filePath, true))
            {
                writer.WriteLine(string.Format("{0}|{1}::{2}", DateTime.Now.ToString(), methodName, message));
                writer.Flush();
                writer.Close();
            }
        }

        public static void Log(string message)
        {
            string filePath = GetLogFileName();
            // Entries written this way have an empty method name, so they read
            // timestamp|::message.
            Log(message, filePath, "");
        }
        #endregion
    }
}
