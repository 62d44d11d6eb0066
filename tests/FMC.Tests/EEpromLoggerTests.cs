/*
 * Checks EEpromLogger against real files read back line by line. The first test uses the
 * two-argument constructor, whose file lands in the PririVan folder under the user's
 * ApplicationData, so it deletes that file itself. The second test points strLogPath at the
 * temporary folder from LogFolderTest, and checks both re-enabling and the age-based removal of
 * old logs.
 */
using System;
using System.IO;
using Xunit;

namespace PririVan
{
    public class EEpromLoggerTests : LogFolderTest
    {
        [Fact]
        public void writesLinesAsGivenInApplicationData()
        {
            String logFileName = Guid.NewGuid() + ".log";
            EEpromLogger logger = new EEpromLogger(1, logFileName);
            logger.writeEpromLog("0x00: FF 01");
            logger.writeException("readEeprom", thrownException("read failed"));
            logger.disableLogging();
            // This entry is written after disableLogging, so it must not appear; the last line is
            // still expected to be the stack trace.
            logger.writeEpromLog("after disable");
            String path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PririVan", logFileName);
            String[] lines = File.ReadAllLines(path);
            File.Delete(path);
            // EEprom lines carry no timestamp prefix, unlike Logger's, so exact equality is used.
            Assert.Equal("EEprom logging enabled.", lines[0]);
            Assert.Matches(@"^PririVan app version: \d+\.\d+\.\d+\.\d+$", lines[1]);
            Assert.Equal("0x00: FF 01", lines[2]);
            Assert.Equal("Error at: readEeprom, error message: System.InvalidOperationException: read failed", lines[3]);
            // An exception caught where it is thrown has a single frame, thrownException, so the
            // trace's last line ends with it.
            Assert.Matches(@"^Stack Trace +at PririVan\.LogFolderTest\.thrownException", lines[lines.Length - 1]);
        }

        [Fact]
        public void enablingAgainStartsAfreshAndDeletesOldLogs()
        {
            // The logs are 9 and 7 days old, and enabling is expected to delete only the older
            // one, so the age cutoff lies between them.
            String oldLog = makeFile("old.log", 9);
            String youngLog = makeFile("young.log", 7);
            EEpromLogger logger = new EEpromLogger();
            logger.strLogPath = folder;
            logger.enableEpromLogging(1, "eeprom.log");
            logger.writeEpromLog("first dump");
            logger.enableEpromLogging(1, "eeprom.log");
            logger.writeEpromLog("second dump");
            logger.disableLogging();
            String[] lines = File.ReadAllLines(folder + "eeprom.log");
            // Three lines (two headers and the second dump) show that the second enable started
            // the file over instead of appending to it.
            Assert.Equal(3, lines.Length);
            Assert.Equal("second dump", lines[2]);
            Assert.False(File.Exists(oldLog));
            Assert.True(File.Exists(youngLog));
        }
    }
}
