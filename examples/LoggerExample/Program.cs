/*
 * Sends each command-line argument to both a Logger and an EEpromLogger, switches both off, then
 * prints each logger's folder joined to its log file name.
 */
using System;

namespace PririVan
{
    public class Program
    {
        public static void Main(String[] args)
        {
            Logger logger = new Logger(1, "example.log");
            EEpromLogger eepromLogger = new EEpromLogger(1, "eeprom.log");
            // With no arguments, each log holds only the opening lines written when it is enabled.
            foreach (String entry in args)
            {
                logger.writeLog(entry);
                eepromLogger.writeEpromLog(entry);
            }
            logger.disableLogging();
            eepromLogger.disableLogging();
            Console.WriteLine(logger.strLogPath + "example.log");
            Console.WriteLine(eepromLogger.strLogPath + "eeprom.log");
        }
    }
}
