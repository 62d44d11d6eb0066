/*
 * Appends timestamped lines to a log file in the per-user application data folder under
 * "PririVan". enableLogging opens the file and stores the writer in a static field shared by all
 * Logger instances. writeLog and writeException write through that writer until disableLogging
 * closes it and sets it to null.
 */
using System;
using System.IO;
using System.Reflection;

namespace PririVan
{
    public class Logger
    {
        public String strLogPath;
        /// <summary>
        /// Static, so every Logger instance writes to whichever file was enabled last.
        /// </summary>
        static StreamWriter logFileStream;

        public Logger()
        {
            strLogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PririVan" + Path.DirectorySeparatorChar);
        }
        public Logger(int logLevel, String logFileName)
        {
            strLogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PririVan" + Path.DirectorySeparatorChar);
            enableLogging(logLevel, logFileName);
        }
        /// <summary>
        /// Only re-enabling triggers cleanup: the open writer is closed and ".log" files created
        /// over eight days ago are deleted. Errors are swallowed so the new file still opens.
        /// </summary>
        public void enableLogging(int logLevel, String logFileName)
        {
            // close existing log file, clean directory
            if (logFileStream != null)
            {
                try
                {
                    logFileStream.Close();
                    String[] files = System.IO.Directory.GetFiles(strLogPath);
                    foreach (String filePath in files)
                    {
                        FileInfo fileInfo = new FileInfo(filePath);
                        if (fileInfo.CreationTime < DateTime.Now.AddDays(-8) && fileInfo.Extension.Equals(".log"))
                            fileInfo.Delete();
                    }
                }
                catch { }
            }

            DirectoryInfo directory = new DirectoryInfo(strLogPath);
            if (!directory.Exists)
            {
                directory.Create();
            }
            
            FileInfo file = new FileInfo(strLogPath + logFileName);
            // FileMode.Append keeps earlier entries across runs. AutoFlush below pushes each line
            // to disk as soon as it is written.
            logFileStream = new StreamWriter(file.Open(FileMode.Append, FileAccess.Write, FileShare.Read));

            logFileStream.AutoFlush = true;
            writeLog("Logging enabled.");
            Assembly assembly = typeof(Logger).Assembly;
            AssemblyName assemblyName = assembly.GetName();
            Version version = assemblyName.Version;
            writeLog("PririVan version: " + version);
        }

        /// <summary>
        /// Precondition: enableLogging has run, since Close is called without a null check.
        /// </summary>
        public void disableLogging()
        {
            logFileStream.Close();
            logFileStream = null;
        }
        

        /// <summary>
        /// E is dereferenced outside writeLog's try block, so a null E throws.
        /// </summary>
        public void writeException(String entry, Exception E)
        {
            writeLog("Error at: " + entry + ", error message: " + E.ToString());
            writeLog("Stack Trace " + E.StackTrace);
        }
        public void writeLog(String entry)
        {
            // This method is used for everything, so we cannot have a log 
            // entry triggering an exception. Just ignore it.
            try
            {
                // The time is captured once per entry, so the date and milliseconds in one line
                // come from the same instant.
                DateTime oDate = DateTime.Now;
                if (logFileStream != null)
                {
                    // Milliseconds are padded to three digits, so 7 becomes "007" after the
                    // seconds' trailing dot.
                    logFileStream.WriteLine(" > " + oDate.ToString("yyyy-MM-dd HH:mm:ss.") + oDate.Millisecond.ToString().PadLeft(3, '0') + " | " + entry);
                }
            }
            catch { }
        }
    }
}
