/*
 * Supplies the helpers shared by the logger tests: back-dated files for checking cleanup, and an
 * exception that carries a real stack trace.
 */
using System;
using System.IO;

namespace PririVan
{
    // Gives each test a log folder of its own and removes it afterwards.
    public abstract class LogFolderTest : IDisposable
    {
        /// <summary>
        /// The folder ends with a directory separator, so tests can build paths by plain
        /// concatenation, as they also do after setting strLogPath.
        /// </summary>
        protected String folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + Path.DirectorySeparatorChar;

        protected LogFolderTest()
        {
            Directory.CreateDirectory(folder);
        }

        protected String makeFile(String name, int ageDays)
        {
            File.WriteAllText(folder + name, "");
            // This back-dates the creation time rather than the write time, since that is the age
            // the cleanup tests depend on.
            File.SetCreationTime(folder + name, DateTime.Now.AddDays(-ageDays));
            return folder + name;
        }

        protected static Exception thrownException(String message)
        {
            try
            {
                // Throwing and catching fills StackTrace, which a newly constructed exception
                // would leave null.
                throw new InvalidOperationException(message);
            }
            catch (Exception e)
            {
                return e;
            }
        }

        public void Dispose()
        {
            // The delete is recursive, so it also removes every log written into the folder.
            Directory.Delete(folder, true);
        }
    }
}
