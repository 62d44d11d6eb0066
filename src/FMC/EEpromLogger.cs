/*
 * Writes plain text lines to a log file in the per-user application data folder under "PririVan".
 * enableEpromLogging must run first: it opens the file and stores the writer in a static field
 * that every instance shares. writeEpromLog and writeException then append lines through that
 * writer. disableLogging closes it, after which writes are silently dropped.
 */
using System;
using System.IO;
using System.Reflection;

namespace PririVan
{
    public class EEpromLogger
    {
        /// <summary>
        /// Ends with a directory separator, so a file name can be joined to it by plain string
        /// concatenation.
        /// </summary>
        public String strLogPath;
        /// <summary>
        /// Static, so enabling logging on any instance replaces the writer used by all instances.
        /// </summary>
        static StreamWriter logFileStream;

        public EEpromLogger()
        {
            strLogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PririVan" + Path.DirectorySeparatorChar);
        }
        public EEpromLogger(int logLevel, String logFileName)
        {
            strLogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PririVan" + Path.DirectorySeparatorChar);
            enableEpromLogging(logLevel, logFileName);
        }
        /// <summary>
        /// Old-file cleanup runs only when a writer is already open, that is, on a second enable.
        /// It deletes ".log" files created more than eight days ago, and any failure silently ends
        /// the cleanup.
        /// </summary>
        public void enableEpromLogging(int logLevel, String logFileName)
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
            // FileMode.Create empties an existing file of the same name, so each enable starts a
            // fresh log, while FileShare.Read lets other readers open it meanwhile.
            logFileStream = new StreamWriter(file.Open(FileMode.Create, FileAccess.Write, FileShare.Read));

            logFileStream.AutoFlush = true;
            writeEpromLog("EEprom logging enabled.");
            // Logs the version of the assembly that contains Logger.
            Assembly assembly = typeof(Logger).Assembly;
            AssemblyName assemblyName = assembly.GetName();
            Version version = assemblyName.Version;
            writeEpromLog("PririVan app version: " + version);
        }

        /// <summary>
        /// Call only after enabling, because Close is called on the static writer without a null
        /// check.
        /// </summary>
        public void disableLogging()
        {
            logFileStream.Close();
            logFileStream = null;
        }
        
        /// <summary>
        /// E must not be null, because it is dereferenced before writeEpromLog's guard.
        /// </summary>
        public void writeException(String entry, Exception E)
        {
            writeEpromLog("Error at: " + entry + ", error message: " + E.ToString());
            writeEpromLog("Stack Trace " + E.StackTrace);
        }

        public void writeEpromLog(String entry)
        {
            // This method is used for everything, so we cannot have a log 
            // entry triggering an exception. Just ignore it.
            try
            {
                // With no open writer, entries are discarded without error.
                if (logFileStream != null)
                {
                    logFileStream.WriteLine(entry);
                }
            }
            catch { }
        }
    }
}
