/*
 * Checks Logger's file output by reading it back. Every line starts with " > " and a millisecond
 * timestamp, and the first two lines announce enabling and the version. Writing entries and
 * exceptions, disabling, re-enabling under a new or the same name, and deleting old .log files by
 * age are each verified.
 */
using System;
using System.IO;
using Xunit;

namespace PririVan
{
    public class LoggerTests : LogFolderTest
    {
        /// <summary>
        /// Matches a space, '&gt;', a space, a yyyy-MM-dd date, a time with three-digit
        /// milliseconds, then " | ".
        /// </summary>
        const String stamp = @"^ > \d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}\.\d{3} \| ";

        /// <summary>
        /// Setting strLogPath before enableLogging sends the file into the test folder instead of
        /// ApplicationData.
        /// </summary>
        Logger enableInFolder(String logFileName)
        {
            Logger logger = new Logger();
            logger.strLogPath = folder;
            logger.enableLogging(1, logFileName);
            return logger;
        }

        [Fact]
        public void enableCreatesStampedFileInApplicationData()
        {
            String logFileName = Guid.NewGuid() + ".log";
            Logger logger = new Logger(1, logFileName);
            logger.disableLogging();
            String path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PririVan", logFileName);
            String[] lines = File.ReadAllLines(path);
            File.Delete(path);
            // Exactly two lines, so enabling writes the two headers and disabling adds nothing.
            Assert.Equal(2, lines.Length);
            Assert.Matches(stamp + "Logging enabled.$", lines[0]);
            Assert.Matches(stamp + @"PririVan version: \d+\.\d+\.\d+\.\d+$", lines[1]);
        }

        [Fact]
        public void writesEntriesAndExceptions()
        {
            Logger logger = enableInFolder("robot.log");
            logger.writeLog("motor 1 speed 120");
            logger.writeException("readSensor", thrownException("sensor 3 lost"));
            logger.disableLogging();
            String[] lines = File.ReadAllLines(folder + "robot.log");
            Assert.Matches(stamp + "motor 1 speed 120$", lines[2]);
            Assert.Matches(stamp + "Error at: readSensor, error message: System.InvalidOperationException: sensor 3 lost$", lines[3]);
            Assert.Matches(stamp + @"Stack Trace +at PririVan\.LogFolderTest\.thrownException", lines[lines.Length - 1]);
        }

        [Fact]
        public void writesNothingAfterDisable()
        {
            Logger logger = enableInFolder("robot.log");
            logger.disableLogging();
            logger.writeLog("after disable");
            Assert.DoesNotContain("after disable", File.ReadAllText(folder + "robot.log"));
        }

        [Fact]
        public void enablingAgainClosesOldFileAndDeletesOldLogs()
        {
            String oldLog = makeFile("old.log", 9);
            String youngLog = makeFile("young.log", 7);
            // old.txt is as old as old.log but must survive, so cleanup is expected to remove only
            // .log files.
            String oldText = makeFile("old.txt", 9);
            Logger logger = enableInFolder("first.log");
            Assert.True(File.Exists(oldLog));
            logger.enableLogging(1, "second.log");
            logger.disableLogging();
            // Opening with FileShare.None throws if first.log is still held open, so this proves
            // that re-enabling closed it.
            File.Open(folder + "first.log", FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            Assert.False(File.Exists(oldLog));
            Assert.True(File.Exists(youngLog));
            Assert.True(File.Exists(oldText));
        }

        [Fact]
        public void enablingSameNameAgainAppends()
        {
            Logger logger = enableInFolder("robot.log");
            logger.writeLog("motor 1 speed 120");
            logger.disableLogging();
            String firstSession = File.ReadAllText(folder + "robot.log");
            logger.enableLogging(1, "robot.log");
            logger.writeLog("next day");
            logger.disableLogging();
            String[] lines = File.ReadAllLines(folder + "robot.log");
            Assert.StartsWith(firstSession, File.ReadAllText(folder + "robot.log"));
            // Six lines means two headers plus one entry for each session, with the second session
            // appended after the first.
            Assert.Equal(6, lines.Length);
            Assert.Matches(stamp + "next day$", lines[5]);
        }
    }
}
