using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MoreLinq;
using System.Threading;

namespace CalvoMex.Debugging
{
    /// <summary>
    /// This class implements thread-safe logging functionality
    /// </summary>
    public static class UltimateSupremeOverlordLogger
    {
        /// <summary>
        /// Items in this list are written to the log files by a periodic timer.
        /// Key - FileName (name of the log file)
        /// Value - Message (Message to be written in the log file)
        /// </summary>
        public static List<KeyValuePair<string, string>> Queue = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Log and the timer callback both take this lock before touching Queue.
        /// </summary>
        private static readonly object QueueLock = new object();

        /// <summary>
        /// Calls the WriteQueueToFile method every 2 seconds after the first wait time.
        /// </summary>
        private static Timer FileWriteTimer = new Timer(WriteQueueToFile, null, 5000, 2000); // Waits 5 seconds before activiting. Runs every 2 seconds.

        /// <summary>
        /// Writes any logs in the queue to their respective log files.
        /// </summary>
        /// <param name="state"></param>
        private static void WriteQueueToFile(object state)
        {
            // The whole drain runs under the lock. Log callers wait while files are written, and
            // overlapping timer ticks run one after another.
            lock (QueueLock)
            {
                try
                {
                    // Each pass takes every entry for the first queued file name, then removes
                    // them, so the loop runs once per distinct name. Key "General" goes to
                    // "General_yy_MM_dd.log", for example "General_24_03_07.log".
                    while (Queue.Any())
                    {
                        // Ensure the log directory exists.
                        string directory = CalvoMex.Data.Settings.BaseFilePath + "Logging\\";
                        // CreateDirectory does nothing when the folder already exists.
                        Directory.CreateDirectory(directory);

                        // logFileKey is the log file name. We are working with only the first log of that file in a single loop.
                        string logFileKey = Queue.First().Key;

                        // Also, the filename needs to include the date, so append it.
                        string logFileName = logFileKey + "_" + DateTime.Now.Year.ToString().Substring(2) + "_" + DateTime.Now.Month.ToString().PadLeft(2, '0') + "_" + DateTime.Now.Day.ToString().PadLeft(2, '0') + ".log";

                        // This selects the Values from each KeyValue pair, and writes them into a string.
                        IEnumerable<string> queueStrings = Queue.Where(k => k.Key == logFileKey).Select(k => k.Value);

                        // This list holds strings that we actually write to the file.
                        // We need this list because what we write to the file doesn't exactly match what is sent to the logger.
                        List<string> ActuallyWritten = new List<string>();

                        // Append the time of the log to the string KvP's.
                        queueStrings.ForEach(s =>
                        {
                            // The stamp is the write time, not the Log time, so it can lag by up
                            // to 2 seconds, or 5 on the first run. For example, "Saved" becomes
                            // "Saved - 09:05:03".
                            s += " - " + DateTime.Now.Hour.ToString().PadLeft(2, '0') + ":" + DateTime.Now.Minute.ToString().PadLeft(2, '0') + ":" + DateTime.Now.Second.ToString().PadLeft(2, '0');
                            // queueStrings is a lazy query over Queue. It must be fully read here,
                            // before RemoveAll below empties those entries.
                            ActuallyWritten.Add(s);
                        });

                        // Remove the queued lines of that LogFile's name since we have already set it to be written.
                        Queue.RemoveAll(k => k.Key == logFileKey);

                        // And write the logs to the file.
                        try
                        {
                            // If this append fails, these lines are lost, because they were
                            // already removed from the queue.
                            File.AppendAllLines(directory + logFileName, ActuallyWritten);
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Adds a log to the queue to be written to the log file. log saved to "General.log" if no log name is provided.
        /// </summary>
        /// <param name="stringToLog">String to be written to log file.</param>
        /// <param name="logFile">Log file this will be written to.</param>
        public static void Log(string stringToLog, string logFile = "General")
        {
            KeyValuePair<string, string> sTL = new KeyValuePair<string, string>(logFile, stringToLog);
            // Holding the lock keeps Add from racing the drain loop.
            lock (QueueLock)
            {
                Queue.Add(sTL);
            }
        }
    }
}
